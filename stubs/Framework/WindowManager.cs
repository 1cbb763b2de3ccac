// Stand-in for the framework helper library: WindowManager, WindowManagerV2, WindowLevel (view layers under one UI root).
using UnityEngine;

public enum WindowLevel { Normal, Max }

public static class WindowManager
{
    static GameObject root;
    static Vector2 design = new Vector2(1080, 1920);

    public static void SetDesignResolution(Vector2 resolution) => design = resolution;
    public static Vector2 GetDesignResolution() => design;

    public static GameObject ShowView(string viewPath, WindowLevel level = WindowLevel.Normal) => Show(viewPath, Layer(level.ToString()));
    public static GameObject ShowView(string viewPath, int level) => Show(viewPath, Layer(level.ToString()));

    public static GameObject GetView(string viewPath)
    {
        if (root == null) return null;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject view = Find(root.transform.GetChild(i), viewPath);
            if (view != null) return view;
        }
        return null;
    }

    public static void CloseView(string viewPath) => Object.Destroy(GetView(viewPath));

    // The layer "Window(<level>)", made on first use under the persistent "UIRoot".
    internal static Transform Layer(string level)
    {
        if (root == null)
        {
            root = new GameObject("UIRoot");
            Object.DontDestroyOnLoad(root);
        }
        string name = "Window(" + level + ")";
        Transform layer = Child(root.transform, name);
        if (layer == null)
        {
            layer = new GameObject(name).transform;
            layer.SetParent(root.transform, false);
        }
        return layer;
    }

    static Transform Child(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).name == name) return t.GetChild(i);
        return null;
    }

    // A view instance is named after the last segment of its path.
    static string ViewName(string viewPath) => viewPath.Substring(viewPath.LastIndexOf('/') + 1);

    internal static GameObject Show(string viewPath, Transform layer)
    {
        GameObject view = Object.Instantiate(AssetUtils.GetView(viewPath), layer);
        view.name = ViewName(viewPath);
        return view;
    }

    internal static GameObject Find(Transform layer, string viewPath) => Child(layer, ViewName(viewPath))?.gameObject;
}

public static class WindowManagerV2
{
    public static void SetDesignResolution(Vector2 resolution) => WindowManager.SetDesignResolution(resolution);

    // Slots 0-9 are made together, on first use.
    static Transform Slot(int level)
    {
        for (int i = 0; i < 10; i++) WindowManager.Layer(i.ToString());
        return WindowManager.Layer(level.ToString());
    }

    public static GameObject ShowView(string viewName, int level = 0, bool isOutAnim = false, bool isInAnim = false, bool isMask = false, int sortingOrder = 0) =>
        WindowManager.Show(viewName, Slot(level));

    public static GameObject GetView(string viewName, int level) => WindowManager.Find(Slot(level), viewName);

    public static void CloseView(int level)
    {
        Transform slot = Slot(level);
        for (int i = 0; i < slot.childCount; i++) Object.Destroy(slot.GetChild(i).gameObject);
    }
}
