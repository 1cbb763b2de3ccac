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

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public float decelerationRate = 0.135f;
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
