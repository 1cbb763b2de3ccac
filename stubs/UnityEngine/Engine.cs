// Stand-in for UnityEngine (engine): the frame driver of the stand-in, Time, Input, Screen, Application, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    // What only the stand-in has: frames on a simulated clock, scenes, touches, clicks, drags, collisions.
    public static class Engine
    {
        internal static event Action<float, float> Frame;
        internal static readonly DateTime StartUtc = DateTime.UtcNow;
        internal static int frame;
        static bool inFrame;
        static string nextScene;
        static Vector2 lastDrag;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> OpenedUrls = new List<string>();
        // Every Debug.LogError and every exception a script threw.
        public static readonly List<string> Errors = new List<string>();

        // One frame of 1/60 s.
        public static void Step()
        {
            inFrame = true;
            frame++;
            Time.udt = 1.0 / 60;
            Time.dt = Time.udt * Time.timeScale;
            Time.ut += Time.udt;
            Time.t += Time.dt;
            Input.Begin();
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in MonoBehaviour.all.ToArray())
                    if (b.on && !b.started) { b.started = again = true; b.Call("Start"); }
            }
            MonoBehaviour[] bs = MonoBehaviour.all.ToArray();
            foreach (MonoBehaviour b in bs) if (b.on && b.started) b.Call("Update");
            MonoBehaviour.RunRoutines();
            foreach (MonoBehaviour b in bs) if (b.on && b.started) b.Call("LateUpdate");
            if (Frame != null)
                foreach (Action<float, float> h in Frame.GetInvocationList()) Guard(() => h(Time.deltaTime, (float)Time.udt));
            Object.ApplyDestroys();
            Input.End();
            inFrame = false;
            if (nextScene != null) { string s = nextScene; nextScene = null; Load(s); }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Step();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Destroys what is not DontDestroyOnLoad, then builds the scene; during a frame, at its end.
        internal static void LoadScene(string name)
        {
            if (inFrame) nextScene = name;
            else Load(name);
        }

        static void Load(string name)
        {
            foreach (GameObject g in GameObject.roots.ToArray()) if (!g.keep) Object.DestroyNow(g);
            if (scenes.TryGetValue(name, out Action build)) build();
            else Debug.LogError("Scene '" + name + "' is not registered");
        }

        // Read through Input during the next frame.
        public static void TouchDown(Vector2 point) { Input.pDown = true; Input.pPos = point; }
        public static void TouchMove(Vector2 point) { Input.pPos = point; }
        public static void TouchUp(Vector2 point) { Input.pUp = true; Input.pPos = point; }

        // Button.onClick (enabled and interactable) and IPointerClickHandlers; false when nothing took it.
        public static bool Click(GameObject target)
        {
            if (!target.activeInHierarchy) return false;
            bool hit = false;
            foreach (Component c in target.comps.ToArray())
            {
                if (c is Button b) { if (b.enabled && b.interactable) { hit = true; Guard(b.onClick.Invoke); } }
                else if (c is IPointerClickHandler h) { hit = true; Guard(() => h.OnPointerClick(new PointerEventData())); }
            }
            return hit;
        }

        public static void BeginDrag(GameObject target, Vector2 position)
        {
            lastDrag = position;
            Send<IBeginDragHandler>(target, position, (h, e) => h.OnBeginDrag(e));
        }

        public static void Drag(GameObject target, Vector2 position) => Send<IDragHandler>(target, position, (h, e) => h.OnDrag(e));
        public static void EndDrag(GameObject target, Vector2 position) => Send<IEndDragHandler>(target, position, (h, e) => h.OnEndDrag(e));

        // To the handlers on the object; delta is the move since the last drag event.
        static void Send<T>(GameObject target, Vector2 p, Action<T, PointerEventData> call)
        {
            PointerEventData e = new PointerEventData { position = p, delta = p - lastDrag };
            lastDrag = p;
            foreach (Component c in target.comps.ToArray()) if (c is T h) Guard(() => call(h, e));
        }

        // OnCollisionEnter2D on both; each gets the other and the other's velocity minus its own.
        public static void Collide(GameObject a, GameObject b)
        {
            Vector2 va = a.GetComponent<Rigidbody2D>()?.velocity ?? default, vb = b.GetComponent<Rigidbody2D>()?.velocity ?? default;
            a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, relativeVelocity = vb - va });
            b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, relativeVelocity = va - vb });
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in MonoBehaviour.all.ToArray())
                if (b.on) { b.Call("OnApplicationFocus", !paused); b.Call("OnApplicationPause", paused); }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in MonoBehaviour.all.ToArray()) if (b.on) b.Call("OnApplicationQuit");
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }

    public static class Time
    {
        internal static double t, ut, dt, udt;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Always 1/60 times timeScale here, since Step fixes every frame at 1/60 s; in Unity it is
        /// the measured frame time, so it varies from frame to frame.
        /// </summary>
        public static float deltaTime => (float)dt;
        public static float realtimeSinceStartup => (float)ut;
    }

    // Button 0 is the touch of Engine.TouchDown/Move/Up; Down and Up last one frame.
    public static class Input
    {
        internal static bool pDown, pUp;
        static bool down, held, up;
        internal static Vector3 pos, pPos;
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition => pos;
        /// <summary>
        /// Only button 0 ever answers in this stub, fed by Engine's touch calls; Unity also reports
        /// the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Begin()
        {
            if (pDown) down = held = true;
            if (pUp) { up = true; held = false; }
            pos = pPos;
            pDown = pUp = false;
        }

        internal static void End() { down = up = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable in this stub so a screen size can be chosen; Unity's Screen.width and
        /// Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// <summary>
        /// Just the screen size here; Unity gives the display's resolution, which can differ from
        /// the screen size in a window.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => "com.example.cnb";
        public static string productName => "CNB";
        public static string version => "1.0.0";
        /// <summary>
        /// Settable here to simulate going offline, which Deferred.Answer checks when it answers;
        /// Unity's property is read-only.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // $CNB_DATA_DIR, else <temp>/CNB.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("CNB_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "CNB")).FullName;

        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            lock (Engine.Errors) Engine.Errors.Add(message + "");
            Console.WriteLine("Error: " + message);
        }
    }

    // In memory; Save() writes <persistentDataPath>/PlayerPrefs.json, read on first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> d;
        static string FileName => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> D => d ??= File.Exists(FileName)
            ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => D[key] = value ?? "";
        /// <summary>
        /// Only Save writes the file in this stub, and Engine.Quit does not call it; Unity also
        /// writes PlayerPrefs to disk when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FileName, JsonMapper.ToJson(D));
        // Stand-in only: drops what is in memory, so the next use reads the saved file, as after a restart.
        public static void Reload() => d = null;
    }
}
