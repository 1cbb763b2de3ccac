using UnityEngine;

namespace CNBWindow
{
    /// <summary>
    /// The top pop-up layer. Its views live in WindowManagerV2 slot 5, the "Window(5)" root,
    /// keyed by their view name.
    /// </summary>
    public class CNBTopWindow : Singleton<CNBTopWindow>
    {
        private const int Level = 5;

        // Makes the layer root "Window(5)", which CNBMainView looks up, and empties it.
        public void CreateWindow()
        {
            WindowManagerV2.CloseView(Level);
        }

        public GameObject ShowView(string name)
        {
            return WindowManagerV2.ShowView(name, Level);
        }

        public bool CheckView(string name)
        {
            return WindowManagerV2.GetView(name, Level) != null;
        }

        public void CloseView(string name)
        {
            Object.Destroy(WindowManagerV2.GetView(name, Level));
        }

        /// <summary>
        /// Opens the swipe guide over the game. A brick right of the cannon means "swipe left".
        /// RefreshUI must run before the guide's Start.
        /// </summary>
        public void ShowPlayGameGuide(Vector2 gunCarriagePos, GameObject brick, bool isRight)
        {
            CNBGame.CNBGameGuideView guide = ShowView("CNBGameGuideView").GetComponent<CNBGame.CNBGameGuideView>();
            guide.RefreshUI(gunCarriagePos, brick, isRight, CNBData.CNBGameData.Instance.GameGuideTimes);
        }
    }
}
