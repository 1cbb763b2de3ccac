// Stand-in for UnityEngine.UI (engine): graphics, button, scroll rect; plus canvas helpers. Renders nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1;
        // Clamped to 0..1 as in Unity; NaN passes.
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    // Horizontal, no inertia: a drag moves the normalized position by its delta over the content's overhang.
    public class ScrollRect : MonoBehaviour, EventSystems.IDragHandler
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public float decelerationRate = 0.135f;

        float Overhang => content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;
        public void OnDrag(EventSystems.PointerEventData e) => horizontalNormalizedPosition -= e.delta.x / Overhang;
        void LateUpdate() => content.anchoredPosition = new Vector2(-horizontalNormalizedPosition * Overhang, content.anchoredPosition.y);
    }

    // Active children in a row `spacing` apart from the origin; the content is its parent's width plus the row.
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        void LateUpdate()
        {
            RectTransform r = (RectTransform)transform;
            int n = 0;
            for (int i = 0; i < r.childCount; i++)
                if (r.GetChild(i).gameObject.activeSelf) r.GetChild(i).localPosition = new Vector3(spacing * n++, 0, 0);
            r.sizeDelta = new Vector2(((RectTransform)r.parent).sizeDelta.x + spacing * (n - 1), r.sizeDelta.y);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour { }

    public class Outline : BaseMeshEffect
    {
        public Color effectColor;
    }
}

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        // Screen pixels, (0,0) bottom-left; world (0,0) is the screen centre; the rect is sizeDelta centred on its world position.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 c = rect.position;
            return Mathf.Abs(screenPoint.x - Screen.width / 2f - c.x) * 2 <= rect.sizeDelta.x && Mathf.Abs(screenPoint.y - Screen.height / 2f - c.y) * 2 <= rect.sizeDelta.y;
        }
    }
}
