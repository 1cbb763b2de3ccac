// Stand-in for UnityEngine (engine): Resources.Load of JSON prefabs (format in DESIGN.md) and CSV text assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using LitJson;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // <base>/Resources/<path>.json -> a template GameObject outside the scene; <path>.csv -> TextAsset.
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o)) return o;
            string f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only a .csv becomes a TextAsset here, and a .json is built as a prefab, whereas
            // Unity loads .json files as TextAssets too and builds prefabs from .prefab files.
            if (File.Exists(f + ".csv")) return cache[path] = new TextAsset(File.ReadAllText(f + ".csv")) { name = Path.GetFileName(path) };
            if (!File.Exists(f + ".json")) { Debug.Log("Resources.Load: nothing at " + path); return null; }
            List<(object, JsonData)> todo = new List<(object, JsonData)>();
            GameObject.building++;
            try
            {
                GameObject g = Node(JsonMapper.ToObject(File.ReadAllText(f + ".json")), null, todo, Path.GetFileName(path));
                cache[path] = g;
                foreach ((object c, JsonData j) in todo) Set(c, j, g);
                return g;
            }
            catch (Exception e) { throw new Exception("Prefab " + path + ": " + e.Message, e); }
            finally { GameObject.building--; }
        }

        static GameObject Node(JsonData j, Transform parent, List<(object, JsonData)> todo, string name)
        {
            GameObject g = new GameObject(j.ContainsKey("name") ? (string)j["name"] : name);
            if (j.ContainsKey("active")) g.act = (bool)j["active"];
            g.rt.SetParent(parent, false);
            JsonData a = j.ContainsKey("components") ? j["components"] : null;
            for (int i = 0; a != null && i < a.Count; i++)
                todo.Add((g.AddComponent(FindType((string)a[i]["type"])), a[i]));
            a = j.ContainsKey("children") ? j["children"] : null;
            for (int i = 0; a != null && i < a.Count; i++) Node(a[i], g.rt, todo, "GameObject");
            return g;
        }

        // Among the assemblies loaded beside the engine's own (a second copy of the game has its own).
        static Type FindType(string name)
        {
            foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies)
                if (a.GetType(name) is Type t) return t;
            throw new Exception("unknown type " + name);
        }

        // Each key but "type" sets the field or property of that name (any visibility, base types too).
        static void Set(object o, JsonData j, GameObject root)
        {
            foreach (string k in j.Keys)
            {
                if (k == "type") continue;
                JsonData v = j[k];
                MemberInfo m = null;
                for (Type t = o.GetType(); t != null && m == null; t = t.BaseType)
                    m = (MemberInfo)t.GetField(k, Object.All) ?? t.GetProperty(k, Object.All);
                if (m is FieldInfo f)
                {
                    if (f.GetValue(o) is UnityEvent ev) AddCalls(ev, v, root);
                    else f.SetValue(o, Value(v, f.FieldType, root));
                }
                else if (m is PropertyInfo p) p.SetValue(o, Value(v, p.PropertyType, root));
                else throw new Exception("no member " + k + " on " + o.GetType());
            }
        }

        // [{"target": path, "component": full type name, "method": name}]: the persistent calls of a UnityEvent.
        static void AddCalls(UnityEvent ev, JsonData v, GameObject root)
        {
            for (int i = 0; i < v.Count; i++)
            {
                Component c = At(root, (string)v[i]["target"]).Comp(FindType((string)v[i]["component"]));
                ev.persistentCalls.Add(new PersistentCall { target = (MonoBehaviour)c ?? throw new Exception("no " + v[i]["component"] + " at " + v[i]["target"]), method = (string)v[i]["method"] });
            }
        }

        static object Value(JsonData v, Type t, GameObject root)
        {
            if (v == null) return null;
            // Sprites and materials are blank objects carrying only the given name, where Unity
            // would return the actual asset.
            if (t == typeof(Sprite) || t == typeof(Material))
            {
                Object a = (Object)Activator.CreateInstance(t);
                a.name = (string)v;
                return a;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string s = (string)v;
                Object o = s.StartsWith("res:") ? Load(s.Substring(4)) : At(root, s);
                if (o is GameObject g && !t.IsInstanceOfType(g)) o = g.Comp(t) ?? throw new Exception("no " + t.Name + " at " + s);
                return o;
            }
            if (v.IsArray)
            {
                Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (e == null)
                {
                    // Vector2, Vector3, Color...: the numbers fill the fields in order.
                    object r = Activator.CreateInstance(t);
                    FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < v.Count; i++) fs[i].SetValue(r, Value(v[i], fs[i].FieldType, root));
                    return r;
                }
                IList l = t.IsArray ? Array.CreateInstance(e, v.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++)
                {
                    object x = Value(v[i], e, root);
                    if (t.IsArray) l[i] = x; else l.Add(x);
                }
                return l;
            }
            if (v.IsObject)
            {
                object r = Activator.CreateInstance(t, true);
                Set(r, v, root);
                return r;
            }
            object p = v.IsString ? (string)v : v.IsBoolean ? (bool)v : v.IsDouble ? (double)v : v.IsLong ? (long)v : (object)(int)v;
            if (t.IsEnum) return p is string n ? Enum.Parse(t, n) : Enum.ToObject(t, p);
            return Convert.ChangeType(p, t, CultureInfo.InvariantCulture);
        }

        // "" is the root; "A/B" the child path below it.
        static GameObject At(GameObject root, string path)
        {
            GameObject g = root;
            if (path != "")
                foreach (string n in path.Split('/'))
                    g = g.rt.kids.Find(k => k.go.n == n)?.go ?? throw new Exception("no object at " + path);
            return g;
        }
    }
}
