using CNBData;
using CNBRoot;
using CNBWindow;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// The middle of the home screen with the lucky spin entry; its "ready" badge follows
    /// CNBSpinDataManager.SpinIsReady. Dismiss slides it out.
    /// </summary>
    public class CNBMainMidContainer : CNBAnimation.CNBInOutAnim
    {
        [SerializeField] private Button spin;
        [SerializeField] private GameObject spinReady;

        private void Start()
        {
            spin.onClick.AddListener(() =>
            {
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "lucky_spin");
                CNBTransitionMask.Instance.PlayOnce(() =>
                {
                    CNBNormalWindow.Instance.ShowView("Spin/CNBSpinView");
                });
            });
        }

        // Only the home view calls it, with playAnim false (no animation).
        public void CheckSpinShow(bool playAnim)
        {
            spinReady.SetActive(CNBSpinDataManager.Instance.SpinIsReady());
        }
    }
}
