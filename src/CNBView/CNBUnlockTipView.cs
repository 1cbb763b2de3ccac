/*
 * A window that shows how far the player is toward unlocking a store skin. initData picks the
 * current counter for the skin's condition type and fills the tip, the cur/needed text, a fill bar
 * and the icon; both buttons simply close the window.
 */
using System;
using CNBData;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    public class CNBUnlockTipView : CNBWindowBase
    {
        [SerializeField] private Image mapIcon;
        [SerializeField] private Image process;
        [SerializeField] private Button ok;
        [SerializeField] private Button back;
        [SerializeField] private Text tip;
        [SerializeField] private Text num;
        void Awake()
        {
            OnAwake();
        }

        // Use this for initialization
        void Start()
        {
            OnStart();

            ok.onClick.AddListener(Close);
            back.onClick.AddListener(Close);
        }

        public void initData(CNBGame.CNBStoreItem.StoreSkinBean skinBean)
        {
            // Type picks the counter and unlisted types keep 1; type 10 counts 1 if the skin is
            // already unlocked, else 0, out of 1.
            int cur = 1;
            switch (skinBean.Type)
            {
                case 3:
                    cur = Singleton<CNBDataMananger>.Instance.PlayGames;
                    break;
                case 4:
                    cur = MonoSingleton<CNBGameData>.Instance.BestScore;
                    break;
                case 5:
                    cur = Convert.ToInt32(Singleton<CNBUpgradeManager>.Instance.CurSpeedProperty());
                    break;
                case 6:
                    cur = Singleton<CNBDataMananger>.Instance.BlastBalls;
                    break;
                case 7:
                    cur = Singleton<CNBDataMananger>.Instance.GameDay;
                    break;
                case 8:
                    cur = MonoSingleton<CNBGameData>.Instance.GameLevel;
                    break;
                case 9:
                    cur = Singleton<CNBSkinManager>.Instance.CannonUnlockCount;
                    break;
                case 10:
                    cur = skinBean.HasUnlock ? 1 : 0;
                    skinBean.UnlockNumber = 1;
                    break;

            }

            tip.text = string.Format(skinBean.Description, skinBean.UnlockNumber);
            num.text = string.Format("{0}/{1}", cur, skinBean.UnlockNumber);
            // Float division gives the bar fraction, e.g. 30 of 50 fills 0.6; Image.fillAmount
            // clamps values above 1 to a full bar.
            process.fillAmount = (float)cur / (float)skinBean.UnlockNumber;

            mapIcon.sprite = CNBUtil.CNBSpriteLoadHelper.LoadSprite("StoreView", skinBean.Name);
        }
    }
}
