using System.Collections.Generic;
using CNBData;
using CNBRoot;
using CNBWindow;
using GiftClient;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
    /// <summary>
    /// In-app store: one item per consumable pack of CNBPurchaseManager (diamond packs above,
    /// coin packs below). A pack pays out once the server has verified the order.
    /// </summary>
    public class CNBDiamondStoreView : MonoBehaviour
    {
        private const string ViewName = "StoreView/CNBDiamondStoreView";

        [SerializeField] private ScrollRect scroll;
        [SerializeField] private Transform diamondContent;
        [SerializeField] private Transform coinContent;
        // Item prefab with children "Count" (Text), "Price" (Text) and "Buy" (Button).
        [SerializeField] private GameObject item;
        [SerializeField] private Button back;

        private void Start()
        {
            foreach (GiftIAPInfo info in CNBPurchaseManager.Instance.ConsumableDic.Values)
            {
                GiftIAPInfo pack = info;
                bool coins = pack.sku.Contains("coins");
                Dictionary<string, GameObject> all = GameUIUtils.CollectAllGameObjects(Instantiate(item, coins ? coinContent : diamondContent));
                all["Count"].GetComponent<Text>().text = pack.reward_count.ToString();
                all["Price"].GetComponent<Text>().text = "$" + pack.price;
                all["Buy"].GetComponent<Button>().onClick.AddListener(() => CNBPurchaseManager.Instance.Purchase(pack, null, (success, fail) =>
                {
                    if (success != null && coins)
                    {
                        CNBDataMananger.Instance.Coin += pack.reward_count;
                    }
                    else if (success != null)
                    {
                        CNBDataMananger.Instance.Diamond += pack.reward_count;
                    }
                }));
            }

            back.onClick.AddListener(() => CNBTransitionMask.Instance.PlayOnce(() =>
            {
                CNBTopWindow.Instance.CloseView(ViewName);
                CNBUserPackage.PostAddButtonState(this, true);
            }));
        }

        /// <summary>
        /// Scrolls so that the coin packs start at the top of the view.
        /// </summary>
        public void MoveToCoinView()
        {
            RectTransform content = scroll.content;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, -coinContent.localPosition.y);
        }
    }
}
