namespace CNBGame
{
    /// <summary>
    /// Names of the pooled prefabs inside the CNBTrashMan prefab: TrashMan finds a bin by its
    /// prefab's name.
    /// </summary>
    public static class CNBGameViewConst
    {
        public const string Brick = "Brick";
        public const string Popodino = "Popodino";
        public const string GameTool = "GameTool";
        public const string BrickFallEffect = "BrickFallEffect";
        public const string BrickSplitEffect = "BrickSplitEffect";
        public const string Bullet = "Bullet";
        public const string BulletHitEffect = "BulletHitEffect";
        public const string CoinCollection = "CoinCollection";
    }
}
