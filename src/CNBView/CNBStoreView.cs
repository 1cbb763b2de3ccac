/*
 * Builds the store page for one skin type and handles taps on it. Init destroys the items it made
 * before and instantiates the item prefab under the picker's ScrollRect content once per skin
 * model. Each item gets a StoreSkinBean whose OnClick is OnItemClick; Init then stores the type in
 * picker.curStore and calls picker.Init. Start only wires the tabs, back and offer buttons, so the
 * first Init must come from outside.
 */
using System.Collections.Generic;
using System.Linq;
using CNBData;
using CNBGame;
using CNBRoot;
using CNBWindow;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// Skin store: the skins of one type as CNBStoreItem children of the CNBScrollContent picker.
    /// Tapping an unlocked skin selects it; a locked one opens CNBUnlockTipView.
    /// </summary>
    public class CNBStoreView : MonoBehaviour
    {
        [SerializeField] private CNBScrollContent picker;
        [SerializeField] private GameObject item;
        [SerializeField] private Button mapTab;
        [SerializeField] private Button cannonTab;
        [SerializeField] private Button bulletTab;
        [SerializeField] private Button back;
        // VIP subscription offer with the buttons "Week", "Month", "Year" and "Close".
        [SerializeField] private GameObject vipReward;

        // Set by the cannon guide when it opens the store; shown only to a player not subscribing.
        public bool ShowVipRewardView
        {
            set { vipReward.SetActive(value && !CNBSubscribeVIPManager.Instance.IsSubscribing); }
        }

        /// <summary>
        /// The items of the shown type in creation order, which is also their order under the
        /// content; OnItemClick passes an item's position here to the picker as its index.
        /// </summary>
        private readonly List<CNBStoreItem> _items = new List<CNBStoreItem>();

        private void Start()
        {
            mapTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Map));
            cannonTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Cannon));
            bulletTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Bullet));
            // Inside the transition the store destroys itself and posts show=true, so the coin and
            // diamond "+" buttons are shown again, with animation.
            back.onClick.AddListener(() => CNBTransitionMask.Instance.PlayOnce(() =>
            {
                Destroy(gameObject);
                CNBUserPackage.PostAddButtonState(this, true);
            }));

            // The offer's children are looked up by name; if Week, Month, Year or Close is
            // missing, the dictionary indexer throws and the rest of Start does not run.
            Dictionary<string, GameObject> vip = GameUIUtils.CollectAllGameObjects(vipReward);
            SubscribeOn(vip["Week"], CNBPurchaseManager.SkuSubscribeForWeek);
            SubscribeOn(vip["Month"], CNBPurchaseManager.SkuSubscribeForMonth);
            SubscribeOn(vip["Year"], CNBPurchaseManager.SkuSubscribeForYear);
            vip["Close"].GetComponent<Button>().onClick.AddListener(() => vipReward.SetActive(false));
        }

        private void SubscribeOn(GameObject button, string sku)
        {
            // Only a paid answer matters: it hides the offer and rebuilds the current type, so
            // every item's HasUnlock is read again from CNBSkinManager.
            button.GetComponent<Button>().onClick.AddListener(() => CNBSubscribeVIPManager.Instance.Subscribe(sku, paid =>
            {
                if (paid)
                {
                    vipReward.SetActive(false);
                    Init(picker.curStore);
                }
            }));
        }

        public void Init(CNBStoreItem.SkinType type)
        {
            // Old items leave the content at once, so the picker counts only the new ones.
            foreach (CNBStoreItem old in _items)
            {
                old.transform.SetParent(null, false);
                Destroy(old.gameObject);
            }
            _items.Clear();
            CNBSkinManager skins = CNBSkinManager.Instance;
            // Map and bullet skins come from their dictionaries sorted by Order; cannons follow
            // CannonShowInStoreList as it stands, so only listed ids appear, and an id with no
            // entry in CannonConditionDic throws.
            IEnumerable<CNBSkinConditionModel> list = type == CNBStoreItem.SkinType.Map ? skins.MapConditionDic.Values.OrderBy(m => m.Order)
                : type == CNBStoreItem.SkinType.Cannon ? skins.CannonShowInStoreList.Select(id => skins.CannonConditionDic[id])
                : skins.BulletConditionDic.Values.OrderBy(m => m.Order);
            foreach (CNBSkinConditionModel skin in list)
            {
                CNBStoreItem storeItem = Instantiate(item, picker.GetComponent<ScrollRect>().content).GetComponent<CNBStoreItem>();
                // HasUnlock is taken once here; a later unlock shows only after Init runs again.
                storeItem.CurItemSkinBean = new CNBStoreItem.StoreSkinBean
                {
                    SkinType = type,
                    ID = skin.ID,
                    Name = skin.Name,
                    Description = skin.Description,
                    Type = skin.Type,
                    UnlockNumber = skin.UnlockNumber,
                    FireSpeedProperty = skin.FireSpeed,
                    FirePowerProperty = skin.FirePower,
                    CoinsProperty = skin.Coins,
                    HasUnlock = skins.HasUnlock(skin),
                    OnClick = OnItemClick
                };
                _items.Add(storeItem);
            }
            picker.curStore = type;
            picker.Init();
        }

        private void OnItemClick(CNBStoreItem storeItem)
        {
            CNBStoreItem.StoreSkinBean bean = storeItem.CurItemSkinBean;
            // A locked VIP cannon goes to the subscription offer, not the unlock tip; for a
            // subscriber the setter keeps the offer hidden, so such a tap changes nothing.
            if (!bean.HasUnlock && bean.ID == CNBSubscribeVIPManager.Instance.VipCannonID)
            {
                ShowVipRewardView = true;
                return;
            }
            if (!bean.HasUnlock)
            {
                CNBTopWindow.Instance.ShowView("CNBUnlockTipView").GetComponent<CNBUnlockTipView>().initData(bean);
                return;
            }
            picker.index = _items.IndexOf(storeItem);
            picker.MoveScroll();
            CNBDataMananger data = CNBDataMananger.Instance;
            // Map and cannon changes are announced; a bullet skin is only saved.
            if (bean.SkinType == CNBStoreItem.SkinType.Map)
            {
                data.CurrentMapSkinID = bean.ID;
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnMapSkinChange);
            }
            else if (bean.SkinType == CNBStoreItem.SkinType.Cannon)
            {
                data.CurrentCannonSkinID = bean.ID;
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnCannonSkinChange);
            }
            else
            {
                data.CurrentBulletSkinID = bean.ID;
            }
            storeItem.SelectCurItemEffect(null);
        }
    }
}
