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
        [SerializeField] float m_FillAmount = 1;
        // Clamped to 0..1 as in Unity; NaN passes.
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = value < 0 ? 0 : value > 1 ? 1 : value; }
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

    // Horizontal only, no inertia: a drag moves horizontalNormalizedPosition by its delta over the
    // content's overhang (content width minus the view's), and the content is placed for it.
    public class ScrollRect : MonoBehaviour, EventSystems.IDragHandler
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public float decelerationRate = 0.135f;

        float Overhang => content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;
        public void OnDrag(EventSystems.PointerEventData e) => horizontalNormalizedPosition -= e.delta.x / Overhang;
        void LateUpdate() => content.anchoredPosition = new Vector2(-horizontalNormalizedPosition * Overhang, content.anchoredPosition.y);
    }

    // The active children in a row `spacing` apart, the first at the origin; the content is as wide
    // as its parent plus the row (as if padded by half the parent's width at both ends).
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
        public Color effectColor = new Color(0, 0, 0, 0.5f);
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
        // Screen point in pixels, (0,0) bottom-left; world (0,0) is the screen centre; the rect is sizeDelta around the world position (pivot = centre).
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 c = rect.position;
            float dx = screenPoint.x - Screen.width / 2f - c.x, dy = screenPoint.y - Screen.height / 2f - c.y;
            Vector2 s = rect.sizeDelta;
            return dx * 2 >= -s.x && dx * 2 <= s.x && dy * 2 >= -s.y && dy * 2 <= s.y;
        }
    }
}
