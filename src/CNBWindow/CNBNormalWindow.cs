using UnityEngine;

namespace CNBWindow
{
    /// <summary>
    /// The full-screen view layer, WindowManager's default level "Window(Normal)"; used for the
    /// store and the spin screen.
    /// </summary>
    public class CNBNormalWindow : Singleton<CNBNormalWindow>
    {
        public GameObject ShowView(string name)
        {
            return WindowManager.ShowView(name);
        }
    }
}
