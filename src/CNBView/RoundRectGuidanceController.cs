using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Guide mask with a rounded-rect hole over Target; taps inside the hole pass through the
    /// GuidanceEventPenetrate on the same object.
    /// </summary>
    public class RoundRectGuidanceController : MonoBehaviour
    {
        public Image Target
        {
            set { GetComponent<GuidanceEventPenetrate>().SetTargetImage(value); }
        }
    }
}
