namespace CNBGame
{
    /// <summary>
    /// Picks the mode component that CNBBrickLauncher adds. It must stay in namespace CNBGame: the
    /// global namespace has a namespace of the same name.
    /// </summary>
    public enum CNBGameMode
    {
        Normal,
        Popodino
    }
}
