namespace CNBDebug
{
    /// <summary>
    /// Opens the debug panel, the view "CNBDebugView", above every other view; once at a time.
    /// </summary>
    public static class CNBDebugController
    {
        public const string DebugView = "CNBDebugView";

        public static void ShowDebugView()
        {
            if (!WindowManager.GetView(DebugView))
            {
                WindowManager.ShowView(DebugView, WindowLevel.Max);
            }
        }
    }
}
