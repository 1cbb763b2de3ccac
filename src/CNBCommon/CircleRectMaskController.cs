using UnityEngine;
using UnityEngine.UI;

namespace CNBCommon
{
    /// <summary>
    /// Guide mask with a circular hole over Target; taps inside the hole pass through the
    /// GuidanceEventPenetrate on the same object.
    /// </summary>
    public class CircleRectMaskController : MonoBehaviour
    {
        public Image Target
        {
            set { GetComponent<GuidanceEventPenetrate>().SetTargetImage(value); }
        }
    }
}
