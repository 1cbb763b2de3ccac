using CNBData;
using CNBGame;
using GiftVideoAds;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Revive offer after the cannon is hit: revive for continueDiamondCost diamonds, for a
    /// video (placement "global", free while ReliveNoAdsSwitcher is on) or, for a VIP, for one
    /// of the day's VIP revivals. Declining ends the round.
    /// </summary>
    public class CNBContinueView : MonoBehaviour
    {
        private const string ViewName = "CNBContinueView";

        [SerializeField] private Button diamondBtn;
        [SerializeField] private Button videoBtn;
        [SerializeField] private Button vipBtn;
        [SerializeField] private Button noThanks;
        [SerializeField] private Text diamondCost;
        [SerializeField] private Text vipTimes;

        private void Start()
        {
            CNBDataMananger data = CNBDataMananger.Instance;
            CNBSubscribeVIPManager vip = CNBSubscribeVIPManager.Instance;
            bool freeVideo = CNBGlobalFunctionSwitchManager.Instance.ReliveNoAdsSwitcher;
            diamondCost.text = data.continueDiamondCost.ToString();
            diamondBtn.interactable = data.Diamond >= data.continueDiamondCost;
            videoBtn.interactable = freeVideo || GiftVideoAdsHelper.Instance.IsVideoReady("global");
            vipBtn.gameObject.SetActive(vip.IsSubscribing && vip.vipDailyRevivalTimes > 0);

            diamondBtn.onClick.AddListener(() =>
            {
                data.Diamond -= data.continueDiamondCost;
                Revive();
            });
            videoBtn.onClick.AddListener(() =>
            {
                if (freeVideo)
                {
                    Revive();
                    return;
                }
                GiftVideoAdsHelper.Instance.ShowVideo("global", watched =>
                {
                    if (watched) Revive();
                });
            });
            vipBtn.onClick.AddListener(() =>
            {
                vip.UseVipRevival();
                Revive();
            });
            noThanks.onClick.AddListener(() =>
            {
                WindowManager.CloseView(ViewName);
                CNBGameController.Instance.GameOver(false);
            });
        }

        /// <summary>
        /// VIP only: revivalTimes is the number of revivals already used this game.
        /// </summary>
        public void SetViewUI(int revivalTimes)
        {
            vipTimes.text = string.Format("{0}/{1}", CNBSubscribeVIPManager.Instance.vipEachGameRevivalTimes - revivalTimes, CNBSubscribeVIPManager.Instance.vipEachGameRevivalTimes);
        }

        private void Revive()
        {
            WindowManager.CloseView(ViewName);
            CNBGameController.Instance.GameContinue();
        }
    }
}
