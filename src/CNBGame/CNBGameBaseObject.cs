using UnityEngine;

namespace CNBGame
{
    /// <summary>
    /// Tags every physics participant, so a collision handler can tell what it hit.
    /// </summary>
    public class CNBGameBaseObject : MonoBehaviour
    {
        public CNBGameObjectType GameObjectType;
    }

    /// <summary>
    /// None comes first: an object that never sets its type (the cart's move controller) stays
    /// neutral.
    /// </summary>
    public enum CNBGameObjectType
    {
        None,
        Brick,
        Bullet,
        GunCarriage,
        Collection,
        Border
    }
}
