/*
 * UI raycast filter that makes this element ignore hits inside the target image's rectangle, so
 * they reach what lies beneath; with no target set, every point counts as a hit.
 */
using UnityEngine;
using UnityEngine.UI;
public class GuidanceEventPenetrate : MonoBehaviour,ICanvasRaycastFilter
{
    public GuidanceEventPenetrate() { }
    private Image _targetImage;
    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if(_targetImage==null)
        {
            return true;
        }
        else
        {
            return !RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera);
        }
    }
}
