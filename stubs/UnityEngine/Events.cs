// Stand-in for UnityEngine (engine): UnityEvent and the EventSystems handler interfaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A call wired in a prefab: a script's method (no arguments) by name.
    [Serializable]
    internal class PersistentCall
    {
        public MonoBehaviour target;
        public string method;
    }

    [Serializable]
    public class UnityEvent
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);

        // Persistent calls first, then runtime listeners, as Unity does.
        public void Invoke()
        {
            foreach (PersistentCall p in persistentCalls.ToArray()) if (p.target) p.target.Call(p.method);
            if (calls != null) foreach (UnityAction a in calls.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
