// Stand-in for UnityEngine (engine): UnityEvent and the EventSystems handler interfaces.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A call wired in a prefab: method (no arguments) by name on target.
    [Serializable]
    internal class PersistentCall
    {
        public UnityEngine.Object target;
        public string method;
    }

    [Serializable]
    public class UnityEvent
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);

        // Persistent calls first, then runtime listeners, as Unity does.
        public void Invoke()
        {
            foreach (PersistentCall p in persistentCalls.ToArray())
            {
                if (p.target == null) continue;
                for (Type t = p.target.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) { m.Invoke(p.target, null); break; }
                }
            }
            if (calls != null) foreach (UnityAction a in calls.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
