/*
 * Wires the home top bar. Settings opens in the top window, while store logs the tap, sends the
 * add-button state and, behind the transition mask, opens the store on its map tab.
 */
using CNBGame;
using CNBRoot;
using CNBWindow;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// The home top bar with the settings and store buttons; Dismiss slides it out.
    /// </summary>
    public class CNBMainTopContainer : CNBAnimation.CNBInOutAnim
    {
        [SerializeField] private Button setting;
        [SerializeField] private Button store;

        private void Start()
        {
            setting.onClick.AddListener(() =>
            {
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "setting");
                CNBTopWindow.Instance.ShowView("CNBSettingView");
            });
            store.onClick.AddListener(() =>
            {
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "store");
                // Sends false before leaving home; the diamond store's back button sends true to
                // this same call.
                CNBUserPackage.PostAddButtonState(this, false);
                CNBTransitionMask.Instance.PlayOnce(() =>
                {
                    CNBNormalWindow.Instance.ShowView("StoreView/CNBStoreView").GetComponent<CNBStoreView>().Init(CNBStoreItem.SkinType.Map);
                });
            });
        }
    }
}
