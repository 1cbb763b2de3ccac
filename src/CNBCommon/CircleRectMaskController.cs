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
        private Image _target;

        public Image Target
        {
            get { return _target; }
            set
            {
                _target = value;
                GetComponent<GuidanceEventPenetrate>().SetTargetImage(value);
            }
        }
    }
}
