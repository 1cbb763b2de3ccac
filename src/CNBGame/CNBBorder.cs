namespace CNBGame
{
    /// <summary>
    /// A screen-edge collider. Bricks bounce off the bottom one, and pickups count their bounces
    /// on it.
    /// </summary>
    public class CNBBorder : CNBGameBaseObject
    {
        public CNBBorderType BorderType;

        private void Awake()
        {
            GameObjectType = CNBGameObjectType.Border;
            gameObject.layer = CNBGameController.CNBBorderLayer;
        }
    }

    public enum CNBBorderType
    {
        Bottom
    }
}
