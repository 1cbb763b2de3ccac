/*
 * Runs the end-of-level bonus window on CNBWindowBase. Awake and Start hand the open animation to
 * the base class, then Start reads the level's coins and the two multiples and wires three
 * buttons. The video and diamond paths both end in Collect, which credits the extra coins, locks
 * the buttons and reports through AfterQuit. The close animation reports again with whatever
 * Collect stored.
 */
using System;
using CNBData;
using CNBGame;
using GiftVideoAds;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// End-of-level bonus: multiplies the coins collected this level, by the video multiple
    /// (free while BonusNoAdsSwitcher is on) or by the diamond multiple for bonusDiamondCost
    /// diamonds. AfterQuit(true, collections) reports a collect and the view stays until Close;
    /// closing reports AfterQuit(false, collections). collections: x = extra coins, y = diamonds.
    /// </summary>
    public class CNBGameResultBonusView : CNBWindowBase
    {
        public enum BonusFromType
        {
            LevelUp
        }

        public Action AfterEnter;
        public Action<bool, Vector2> AfterQuit;

        [SerializeField] private Text coinNum;
        [SerializeField] private Text videoMultiple;
        [SerializeField] private Text diamondMultiple;
        [SerializeField] private Text diamondCost;
        [SerializeField] private Button videoBtn;
        [SerializeField] private Button diamondBtn;
        [SerializeField] private Button noThanks;

        private BonusFromType _from;
        private Vector2 _multiple;
        private Vector2 _collections;

        /// <summary>
        /// Must be called before Start, which reads _from once to pick the multiples.
        /// </summary>
        public void SetBonusFrom(BonusFromType from)
        {
            _from = from;
        }

        private void Awake()
        {
            OnAwake();
        }

        private void Start()
        {
            OnStart(() =>
            {
                if (AfterEnter != null) AfterEnter();
            });
            CNBDataMananger data = CNBDataMananger.Instance;
            int coins = CNBGameController.Instance.CurCoin;
            bool freeVideo = CNBGlobalFunctionSwitchManager.Instance.BonusNoAdsSwitcher;
            // x is the video multiple and y the diamond multiple, both chosen by whether the bonus
            // comes from a level-up.
            _multiple = CNBGameDataSetting.GetGameResultRewardMultipleByPercent(_from == BonusFromType.LevelUp);
            coinNum.text = coins.ToString();
            videoMultiple.text = "x" + _multiple.x;
            diamondMultiple.text = "x" + _multiple.y;
            diamondCost.text = data.bonusDiamondCost.ToString();
            videoBtn.interactable = freeVideo || GiftVideoAdsHelper.Instance.IsVideoReady("global");

            videoBtn.onClick.AddListener(() =>
            {
                if (freeVideo)
                {
                    Collect(_multiple.x);
                    return;
                }
                GiftVideoAdsHelper.Instance.ShowVideo("global", watched =>
                {
                    if (watched) Collect(_multiple.x);
                });
            });
            diamondBtn.onClick.AddListener(() =>
            {
                // The button stays clickable whatever the balance, so each click checks it, and
                // nothing is spent when the player is short.
                if (data.Diamond < data.bonusDiamondCost)
                {
                    return;
                }
                data.Diamond -= data.bonusDiamondCost;
                Collect(_multiple.y);
            });
            noThanks.onClick.AddListener(Close);
            // Runs after the close animation; _collections still holds Collect's extra coins if it
            // ran, otherwise zero.
            AfterCloseAnim = () =>
            {
                if (AfterQuit != null) AfterQuit(false, _collections);
            };
        }

        private void Collect(float multiple)
        {
            int coins = CNBGameController.Instance.CurCoin;
            // Only the part beyond the coins already earned is added: 120 coins at x3 gives
            // round(120 * 2) = 240 extra, shown as 360.
            int extra = Mathf.RoundToInt(coins * (multiple - 1));
            CNBDataMananger.Instance.Coin += extra;
            coinNum.text = (coins + extra).ToString();
            // Disabling both buttons and hiding No thanks allows a single collect per view.
            videoBtn.interactable = false;
            diamondBtn.interactable = false;
            noThanks.gameObject.SetActive(false);
            _collections = new Vector2(extra, 0);
            if (AfterQuit != null) AfterQuit(true, _collections);
        }
    }
}
