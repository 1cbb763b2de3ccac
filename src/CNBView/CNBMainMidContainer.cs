using CNBData;
using CNBRoot;
using CNBWindow;
using DG.Tweening;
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

        /// <summary>
        /// playAnim plays the badge change, e.g. after a spin has ended.
        /// </summary>
        public void CheckSpinShow(bool playAnim)
        {
            bool ready = CNBSpinDataManager.Instance.SpinIsReady();
            spinReady.SetActive(ready);
            if (playAnim)
            {
                spin.transform.localScale = Vector3.one;
                DOTween.Sequence().Append(spin.transform.DOScale(CNBGame.CNBGameDataSetting.BigScale, 0.11f))
                    .Append(spin.transform.DOScale(1, 0.11f)).SetUpdate(true);
            }
        }
    }
}
