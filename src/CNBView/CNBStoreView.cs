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
    /// Skin store with Map, Cannon and Bullet tabs. The items of a tab sit in the content of the
    /// CNBScrollContent picker in store order. Tapping an owned skin selects it; a locked one is
    /// bought for diamonds (Type 2), offers the VIP subscription (the VIP cannon) or explains its
    /// unlock condition (CNBUnlockTipView).
    /// </summary>
    public class CNBStoreView : MonoBehaviour
    {
        private const string ViewName = "StoreView/CNBStoreView";

        [SerializeField] private CNBScrollContent picker;
        [SerializeField] private GameObject item;
        [SerializeField] private Button mapTab;
        [SerializeField] private Button cannonTab;
        [SerializeField] private Button bulletTab;
        [SerializeField] private Button back;
        // VIP offer with the buttons "Week", "Month", "Year" and "Close".
        [SerializeField] private GameObject vipReward;

        private CNBStoreItem.SkinType _type;
        private readonly List<CNBStoreItem> _items = new List<CNBStoreItem>();

        public bool ShowVipRewardView
        {
            set { vipReward.SetActive(value && !CNBSubscribeVIPManager.Instance.IsSubscribing); }
        }

        private void Start()
        {
            mapTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Map));
            cannonTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Cannon));
            bulletTab.onClick.AddListener(() => Init(CNBStoreItem.SkinType.Bullet));
            back.onClick.AddListener(() => CNBTransitionMask.Instance.PlayOnce(() =>
            {
                WindowManager.CloseView(ViewName);
                CNBUserPackage.PostAddButtonState(this, true);
            }));

            Dictionary<string, GameObject> vip = GameUIUtils.CollectAllGameObjects(vipReward);
            SubscribeOn(vip["Week"], CNBPurchaseManager.SkuSubscribeForWeek);
            SubscribeOn(vip["Month"], CNBPurchaseManager.SkuSubscribeForMonth);
            SubscribeOn(vip["Year"], CNBPurchaseManager.SkuSubscribeForYear);
            vip["Close"].GetComponent<Button>().onClick.AddListener(() => vipReward.SetActive(false));
        }

        private void SubscribeOn(GameObject button, string sku)
        {
            button.GetComponent<Button>().onClick.AddListener(() => CNBSubscribeVIPManager.Instance.Subscribe(sku, paid =>
            {
                if (paid)
                {
                    vipReward.SetActive(false);
                    Init(_type);
                }
            }));
        }

        public void Init(CNBStoreItem.SkinType type)
        {
            _type = type;
            // Old items leave the content at once, so the picker counts only the new ones.
            foreach (CNBStoreItem old in _items)
            {
                old.transform.SetParent(null, false);
                Destroy(old.gameObject);
            }
            _items.Clear();
            Transform content = picker.GetComponent<ScrollRect>().content;
            foreach (CNBSkinConditionModel skin in Skins(type))
            {
                CNBStoreItem storeItem = Instantiate(item, content).GetComponent<CNBStoreItem>();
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
                    HasUnlock = CNBSkinManager.Instance.HasUnlock(skin),
                    OnClick = OnItemClick
                };
                _items.Add(storeItem);
            }
            picker.curStore = type;
            picker.Init();
        }

        private static IEnumerable<CNBSkinConditionModel> Skins(CNBStoreItem.SkinType type)
        {
            CNBSkinManager skins = CNBSkinManager.Instance;
            switch (type)
            {
                case CNBStoreItem.SkinType.Map:
                    return skins.MapConditionDic.Values.OrderBy(m => m.Order);
                case CNBStoreItem.SkinType.Cannon:
                    return skins.CannonShowInStoreList.Select(id => skins.CannonConditionDic[id]);
                default:
                    return skins.BulletConditionDic.Values.OrderBy(m => m.Order);
            }
        }

        private void OnItemClick(CNBStoreItem storeItem)
        {
            CNBStoreItem.StoreSkinBean bean = storeItem.CurItemSkinBean;
            CNBDataMananger data = CNBDataMananger.Instance;
            if (!bean.HasUnlock)
            {
                if (bean.ID == CNBSubscribeVIPManager.Instance.VipCannonID)
                {
                    ShowVipRewardView = true;
                    return;
                }
                if (bean.Type != 2 || data.Diamond < bean.UnlockNumber)
                {
                    CNBTopWindow.Instance.ShowView("CNBUnlockTipView").GetComponent<CNBUnlockTipView>().initData(bean);
                    return;
                }
                data.Diamond -= bean.UnlockNumber;
                CNBSkinManager.Instance.AddUnlockedSkinName(bean.ID);
                bean.HasUnlock = true;
                storeItem.RefreshUI();
            }

            picker.index = _items.IndexOf(storeItem);
            picker.MoveScroll();
            switch (bean.SkinType)
            {
                case CNBStoreItem.SkinType.Map:
                    data.CurrentMapSkinID = bean.ID;
                    NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnMapSkinChange);
                    break;
                case CNBStoreItem.SkinType.Cannon:
                    data.CurrentCannonSkinID = bean.ID;
                    NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnCannonSkinChange);
                    break;
                default:
                    data.CurrentBulletSkinID = bean.ID;
                    break;
            }
            storeItem.SelectCurItemEffect(null);
        }
    }
}
