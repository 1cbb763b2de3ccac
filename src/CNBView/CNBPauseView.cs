using CNBGame;
using CNBWindow;
using UnityEngine;

namespace CNBView
{
    /// <summary>
    /// Pause screen in the top window: time stands still until Resume.
    /// </summary>
    public class CNBPauseView : MonoBehaviour
    {
        private void Start()
        {
            Time.timeScale = 0;
        }

        private void Resume()
        {
            Time.timeScale = 1;
            CNBGameController.Instance.GameResume();
            CNBTopWindow.Instance.CloseView("CNBPauseView");
        }
    }
}
