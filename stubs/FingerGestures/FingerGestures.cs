// Stand-in for FingerGestures: finger down/up detectors and the drag recognizer, fed by UnityEngine.Input (mouse = finger 0).
using UnityEngine;

public class Finger
{
    public Vector2 Position;
}

public class FingerDownEvent
{
    public Finger Finger;
}

public class FingerUpEvent { }

public class DragGesture
{
    public Vector2 Position;
}

public class FingerDownDetector : MonoBehaviour
{
    public GameObject MessageTarget;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            MessageTarget.SendMessage("OnFingerDown", new FingerDownEvent { Finger = new Finger { Position = Input.mousePosition } });
    }
}

public class FingerUpDetector : MonoBehaviour
{
    public GameObject MessageTarget;

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
            MessageTarget.SendMessage("OnFingerUp", new FingerUpEvent());
    }
}

// OnDrag each frame the held finger has moved, once it is more than MoveTolerance pixels from where it went down.
public class DragRecognizer : MonoBehaviour
{
    public GameObject EventMessageTarget;
    const float MoveTolerance = 5f;
    Vector2 start, last;
    bool down, dragging;

    void Update()
    {
        Vector2 p = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            down = true;
            dragging = false;
            start = p;
        }
        else if (down && Input.GetMouseButton(0))
        {
            bool moved = p.x != last.x || p.y != last.y;
            if (!dragging && Mathf.Abs(p.x - start.x) + Mathf.Abs(p.y - start.y) > MoveTolerance) dragging = moved = true;
            if (dragging && moved)
                EventMessageTarget.SendMessage("OnDrag", new DragGesture { Position = p });
        }
        if (Input.GetMouseButtonUp(0)) down = false;
        last = p;
    }
}
