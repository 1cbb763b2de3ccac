// Stand-in for UnityEngine (engine): object model, transforms, behaviours, coroutines and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<Object> doomed = new List<Object>();
        static readonly object Skip = new object();
        internal string n;
        internal bool destroyed, dying;

        public string name
        {
            get => this is Component c ? c.go.n : n;
            set { if (this is Component c) c.go.n = value; else n = value; }
        }

        // Unity's rule: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Deferred to the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj && !obj.dying) { obj.dying = true; doomed.Add(obj); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Walks up and marks the root in this stub, so a child keeps its whole hierarchy;
            // Unity only accepts root objects or components on them, and warns otherwise.
            GameObject g = target as GameObject ?? ((Component)target).go;
            while (!(g.rt.p is null)) g = g.rt.p.go;
            g.keep = true;
        }

        /// <summary>
        /// Only MonoBehaviours are searched in this stub, so a Camera or other engine component is
        /// never found; Unity searches every loaded object of the type.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (MonoBehaviour b in MonoBehaviour.all)
                if (b is T t && !b.destroyed && b.go.activeInHierarchy) return t;
            return null;
        }

        internal static void ApplyDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] a = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in a) DestroyNow(o);
            }
            MonoBehaviour.all.RemoveAll(b => b.destroyed);
        }

        // OnDisable, OnDestroy, detach.
        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) { g.act = false; g.Propagate(false); }
                g.Kill();
                g.rt.Detach();
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) { b.Sleep(); if (b.awoken) b.Call("OnDestroy"); }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        // Deep copy of the hierarchy; references into it are remapped to the copy. Every caller keeps the local position.
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is ignored here; Unity, given true, keeps the original's world
            // position under the new parent.
            GameObject s = original as GameObject ?? (original as Component).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject d;
            GameObject.building++;
            try { d = Copy(s, map); }
            finally { GameObject.building--; }
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
            d.n = s.n + "(Clone)";
            d.rt.SetParent(parent, false);
            if (parent is null || parent.go.live)
            {
                d.MakeLive();
                if (parent is null) GameObject.roots.Add(d);
                if (d.activeInHierarchy) d.Propagate(true);
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
        {
            GameObject d = new GameObject(s.n) { act = s.act, layer = s.layer };
            RectTransform a = s.rt, b = d.rt;
            map[s] = d;
            map[a] = b;
            // Only these four values are copied, so anchorMin and anchorMax start at zero on the
            // copy; Unity copies the whole RectTransform.
            b.localPosition = a.localPosition;
            b.localScale = a.localScale;
            b.localEulerAngles = a.localEulerAngles;
            b.sizeDelta = a.sizeDelta;
            foreach (Component c in s.comps)
            {
                if (c is Transform) continue;
                Component k = d.AddComponent(c.GetType());
                map[c] = k;
                if (c is Behaviour x) ((Behaviour)k).en = x.en;
            }
            foreach (Transform t in s.rt.kids) Copy(t.go, map).rt.SetParent(b, false);
            return d;
        }

        // Unity's serialization rule: public or [SerializeField], not [NonSerialized]; all fields of engine types.
        static void CopyFields(object s, object d, Type t, Dictionary<Object, Object> map)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || Eng(t)))
                    {
                        object v = Clone(f.GetValue(s), map);
                        if (v != Skip) f.SetValue(d, v);
                    }
        }

        static bool Eng(Type t) => (t.Namespace ?? "").StartsWith("UnityEngine");

        static object Clone(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = Clone(a.GetValue(i), map); r.SetValue(e == Skip ? null : e, i); }
                return r;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in l) { object x = Clone(e, map); r.Add(x == Skip ? null : x); }
                return r;
            }
            if (Eng(t) || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object r = Activator.CreateInstance(t, true);
                CopyFields(v, r, t, map);
                return r;
            }
            return Skip;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int building;
        internal readonly List<Component> comps = new List<Component>();
        internal readonly RectTransform rt;
        // live: in the scene (not a prefab template); keep: DontDestroyOnLoad.
        internal bool act = true, live, keep;

        public GameObject(string name)
        {
            n = name;
            rt = new RectTransform { go = this };
            comps.Add(rt);
            live = building == 0;
            if (live) roots.Add(this);
        }

        public Transform transform => rt;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => act;
        public bool activeInHierarchy => act && live && !destroyed && (rt.p is null || rt.p.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (act == value) return;
            bool was = activeInHierarchy;
            act = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Awake/OnEnable or OnDisable down the active part of the hierarchy.
        internal void Propagate(bool on)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour b && activeInHierarchy == on) { if (on) b.Wake(); else b.Sleep(); }
            foreach (Transform t in rt.kids.ToArray())
                if (t.go.act && activeInHierarchy == on) t.go.Propagate(on);
        }

        internal void Kill()
        {
            foreach (Component c in comps.ToArray())
            {
                if (c is MonoBehaviour b) { b.StopAllCoroutines(); if (b.awoken) b.Call("OnDestroy"); }
                c.destroyed = true;
            }
            foreach (Transform t in rt.kids.ToArray()) t.go.Kill();
            destroyed = true;
        }

        internal void MakeLive()
        {
            live = true;
            foreach (Component c in comps) if (c is MonoBehaviour b) MonoBehaviour.all.Add(b);
            foreach (Transform t in rt.kids) t.go.MakeLive();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default(T);
        }

        internal Component Comp(Type t) => comps.Find(t.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return rt;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b && live)
            {
                MonoBehaviour.all.Add(b);
                if (activeInHierarchy) b.Wake();
            }
            return c;
        }

        // By object name, any depth, active objects of the scene and of DontDestroyOnLoad.
        public static GameObject Find(string name)
        {
            // Names are matched whole here; Unity also treats a name containing '/' as a path down
            // the hierarchy.
            foreach (GameObject r in roots.ToArray())
            {
                GameObject f = r.Seek(name);
                if (!(f is null)) return f;
            }
            return null;
        }

        GameObject Seek(string name)
        {
            if (!act || destroyed) return null;
            if (n == name) return this;
            foreach (Transform t in rt.kids)
            {
                GameObject f = t.go.Seek(name);
                if (!(f is null)) return f;
            }
            return null;
        }

        // Calls the method of that name (any visibility) on every script of an active object.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script takes is dropped silently here; by default Unity logs an
            // error when nothing receives it.
            if (!activeInHierarchy) return;
            foreach (Component c in comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.rt;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;

        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (this is MonoBehaviour m && go.activeInHierarchy) { if (value) m.Wake(); else m.Off(); }
            }
        }
    }

    // Plain: world position = parent world position + local position; rotations are set about z only.
    public class Transform : Component
    {
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public Transform parent => p;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public Vector3 position
        {
            get => p is null ? localPosition : p.position + localPosition;
            set { localPosition = p is null ? value : value - p.position; }
        }

        /// <summary>
        /// Only z and w are read, so this is right only for rotations about z; Unity keeps any x
        /// and y part too, and also lets the rotation be read.
        /// </summary>
        public Quaternion localRotation { set { localEulerAngles = new Vector3(0, 0, (float)(Math.Atan2(value.z, value.w) * 360 / Math.PI)); } }
        public Quaternion rotation { set { localRotation = value; } }

        // The local position stays: every caller passes false.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // The flag is ignored here; Unity, given true, changes the local position so that the
            // world position stays.
            bool was = go.activeInHierarchy;
            Detach();
            p = parent;
            if (!(parent is null)) parent.kids.Add(this);
            else if (go.live) GameObject.roots.Add(go);
            if (was != go.activeInHierarchy) go.Propagate(!was);
        }

        internal void Detach()
        {
            if (p is null) GameObject.roots.Remove(go);
            else p.kids.Remove(this);
            p = null;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Equal to localPosition here, whatever the anchors and pivot; in Unity it is measured
        /// from the anchors and pivot, not from the parent's origin.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
    }

    public class AsyncOperation { }

    public sealed class WaitForSeconds
    {
        internal readonly float s;
        public WaitForSeconds(float seconds) => s = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float s;
        public WaitForSecondsRealtime(float time) => s = time;
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done, real;
        internal int frame;
        internal double until;
        internal Coroutine wait;

        internal bool Ready => !done && Engine.frame > frame && (wait == null || wait.done) && (real ? Time.ut : Time.t) + 1e-6 >= until;

        // Runs to the next yield; a nested IEnumerator runs inside, to its own yields.
        internal void Run()
        {
            wait = null;
            until = 0;
            real = false;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogError(x); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); done = stack.Count == 0; continue; }
                object y = e.Current;
                if (y is IEnumerator n) { stack.Push(n); continue; }
                // Any other yielded value, such as an AsyncOperation, only waits for a later frame
                // here; Unity waits for the operation to finish.
                frame = Engine.frame;
                if (y is WaitForSeconds w) until = Time.t + w.s;
                else if (y is WaitForSecondsRealtime r) { real = true; until = Time.ut + r.s; }
                else wait = y as Coroutine;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour b, string m, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, Type), (MethodInfo, int)> methods = new Dictionary<(Type, string, Type), (MethodInfo, int)>();
        internal bool awoken, on, started;

        internal void Wake()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Call("Awake"); }
            if (en && !on && go.activeInHierarchy) { on = true; Call("OnEnable"); }
        }

        internal void Off()
        {
            if (on) { on = false; Call("OnDisable"); }
        }

        internal void Sleep() { Off(); StopAllCoroutines(); }

        // A message by name, walking base types, any visibility, with no parameter or one that takes arg.
        internal void Call(string name, object arg = null)
        {
            var key = (GetType(), name, arg?.GetType());
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = GetType(); t != null && m.Item1 == null; t = t.BaseType)
                    foreach (MethodInfo x in t.GetMethods(All))
                    {
                        if (x.Name != name) continue;
                        ParameterInfo[] ps = x.GetParameters();
                        if (ps.Length == 0 || ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) { m = (x, ps.Length); break; }
                    }
                methods[key] = m;
            }
            if (m.Item1 == null) return;
            try { m.Item1.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.Item2 == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogError(e); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + name + " is inactive"); return null; }
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            c.Run();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        // Scaled time; the method is found by name.
        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.t + time));

        internal static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray()) if (c.Ready) c.Run();
            routines.RemoveAll(c => c.done);
            var due = invokes.FindAll(i => i.at <= Time.t + 1e-6);
            invokes.RemoveAll(i => i.at <= Time.t + 1e-6);
            foreach (var i in due) if (i.b) i.b.Call(i.m);
        }
    }
}
