/*
 * Keeps the coin and diamond counters and their "+" buttons in step with data and notifications.
 * Awake publishes the singleton and starts observing before any Start runs. Start shows the
 * diamond count and follows OnDiamondChange, and OnDestroy undoes both. Any view can toggle the
 * "+" buttons through PostAddButtonState, as the store does when it closes.
 */
using System.Collections;
using CNBData;
using CNBGame;
using CNBRoot;
using CNBWindow;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// The coin and diamond counters over every screen ("CNBUserPackageView"). Follows
    /// OnUserPackageShowStateChange: "HideCoinsAdd" (true = show) and "WithAnim" drive the coin "+"
    /// button, "DiamondAddStatu" the diamond "+" button, and "isShow" both "+" buttons (the store
    /// entries, hidden during play).
    /// </summary>
    public class CNBUserPackage : MonoSingleton<CNBUserPackage>
    {
        public enum PackageType
        {
            Coin,
            Diamond
        }

        [SerializeField] private CNBCoinView coinView;
        [SerializeField] private Text diamondNum;
        [SerializeField] private Image diamondIcon;
        [SerializeField] private Button diamondAdd;

        private void Awake()
        {
            instance = this;
            NotificationCenter.DefaultCenter.AddObserver(this, CNBGameNotificationConst.OnUserPackageShowStateChange);
        }

        private void Start()
        {
            coinView.ChangeViewPosition(true);
            // Drawn once here; after that OnDiamondChange redraws it.
            ShowDiamond();
            CNBDataMananger.Instance.OnDiamondChange += ShowDiamond;
            diamondAdd.onClick.AddListener(() =>
            {
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "add_diamonds");
                // PlayOnce gets two actions: opening the diamond store and posting show=false,
                // which hides both "+" buttons without animation.
                CNBTransitionMask.Instance.PlayOnce(() => CNBTopWindow.Instance.ShowView("StoreView/CNBDiamondStoreView"), () => PostAddButtonState(this, false));
            });
        }

        private void OnDestroy()
        {
            NotificationCenter.DefaultCenter.RemoveObserver(this, CNBGameNotificationConst.OnUserPackageShowStateChange);
            CNBDataMananger.Instance.OnDiamondChange -= ShowDiamond;
        }

        public void OnUserPackageShowStateChange(NotificationCenter.Notification notification)
        {
            // Each key is handled on its own and in this order, so if both isShow and
            // DiamondAddStatu come, the latter decides the diamond button. Every value is unboxed
            // as bool, so another type throws InvalidCastException.
            Hashtable data = notification.data;
            if (data.ContainsKey("isShow"))
            {
                coinView.UpdateAddImg((bool)data["isShow"]);
                diamondAdd.gameObject.SetActive((bool)data["isShow"]);
            }
            if (data.ContainsKey("HideCoinsAdd"))
            {
                // No WithAnim key means animate: HideCoinsAdd=true alone gives UpdateAddImg(true,
                // true).
                coinView.UpdateAddImg((bool)data["HideCoinsAdd"], !data.ContainsKey("WithAnim") || (bool)data["WithAnim"]);
            }
            if (data.ContainsKey("DiamondAddStatu"))
            {
                diamondAdd.gameObject.SetActive((bool)data["DiamondAddStatu"]);
            }
        }

        /// <summary>
        /// Posts the "+" button state: shown on the home screen, hidden inside the stores.
        /// </summary>
        public static void PostAddButtonState(Component sender, bool show)
        {
            // One flag drives all three keys, so showing animates and hiding does not.
            Hashtable data = new Hashtable() { { "HideCoinsAdd", show }, { "DiamondAddStatu", show }, { "WithAnim", show } };
            NotificationCenter.DefaultCenter.PostNotification(sender, CNBGameNotificationConst.OnUserPackageShowStateChange, data);
        }

        public Image GetIcon(PackageType type)
        {
            // Any type other than Coin gives the diamond icon.
            return type == PackageType.Coin ? coinView.Icon : diamondIcon;
        }

        public void CoinScaleAnimation()
        {
            coinView.CoinScaleAnimation();
        }

        private void ShowDiamond()
        {
            diamondNum.text = CNBDataMananger.Instance.NumberFormat(CNBDataMananger.Instance.Diamond, false);
        }
    }
}
