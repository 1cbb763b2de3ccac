// ********************CNB项目内购SDK管理类********************
using GiftClient;
using GiftCore.Iap;
using GiftUnityNetwork;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine.Purchasing;
using XiEventSystem;

namespace CNBRoot
{
    /// <summary>
    /// CNB内购管理器
    /// </summary>
    public class CNBPurchaseManager : Singleton<CNBPurchaseManager>
    {
        /// <summary>
        /// Product ids of the three subscription plans; each contains "subscribe" and none of the
        /// earlier keywords, so InitIapConfig files them in SubscribeDic.
        /// </summary>
        public const string SkuSubscribeForWeek = "cnb_subscribe_for_week";
        public const string SkuSubscribeForMonth = "cnb_subscribe_for_month";
        public const string SkuSubscribeForYear = "cnb_subscribe_for_year";

        /// <summary>
        /// IAP entries keyed by sku and split three ways by InitIapConfig. Nothing here removes
        /// entries, so skus from an earlier config remain.
        /// </summary>
        private Dictionary<String, GiftIAPInfo> _consumableDic = new Dictionary<string, GiftIAPInfo>();

        public Dictionary<String, GiftIAPInfo> ConsumableDic
        {
            get { return _consumableDic; }
            private set { _consumableDic = value; }
        }


        private Dictionary<String, GiftIAPInfo> _noAdsDic = new Dictionary<string, GiftIAPInfo>();

        public Dictionary<String, GiftIAPInfo> NoAdsDic
        {
            get { return _noAdsDic; }
            private set { _noAdsDic = value; }
        }

        private Dictionary<String, GiftIAPInfo> _subscribeDic = new Dictionary<string, GiftIAPInfo>();

        public Dictionary<String, GiftIAPInfo> SubscribeDic
        {
            get { return _subscribeDic; }
            private set { _subscribeDic = value; }
        }

        /// <summary>
        /// Files each entry of config.iap_list into one dictionary by substring of its sku, checked
        /// in order: "coins" or "diamonds", then "ads", then "subscribe". The first match wins, so
        /// a sku containing both "diamonds" and "ads" lands only in ConsumableDic, and a sku
        /// matching none is dropped. A null config or a null list does nothing.
        /// </summary>
        public void InitIapConfig(GiftIAPConfig config)
        {
            if (config != null&&config.iap_list!=null)
            {
                foreach (var iapInfo in config.iap_list)
                {
                    string sku = iapInfo.sku;
                    if (sku.Contains("coins") || sku.Contains("diamonds"))
                    {
                        Gift.Utils.DictionaryUtils.UpdateDic(ref _consumableDic, sku, iapInfo);
                    }
                    else if (sku.Contains("ads"))
                    {
                        Gift.Utils.DictionaryUtils.UpdateDic(ref _noAdsDic, sku, iapInfo);
                    }
                    else if (sku.Contains("subscribe"))
                    {
                        Gift.Utils.DictionaryUtils.UpdateDic(ref _subscribeDic, sku, iapInfo);
                    }
                }
            }
        }

        /// <summary>
        /// On verification success, receives the server output and default(NetworkError); on
        /// failure, receives null and the error.
        /// </summary>
        public delegate void CheckOrderResult(PurchaseOutput success, NetworkError fail);

        /// <summary>
        /// IAP物品类型
        /// </summary>
        private enum IAPType
        {
            Consumable, //可消耗物品
            NoAds,//去广告
            Subscribe,//订阅
        }

        /// <summary>
        /// Starts a store purchase through IapManager. The caller's purchaseResult sees the raw
        /// result first, and logging follows. Non-subscription successes are verified on the server
        /// by CheckOrder. Subscriptions are tracked with Xi at once, with no server check, and
        /// checkOrderResult is never invoked for them. Cancels and validation errors are only
        /// logged; any other result reaches only purchaseResult.
        /// </summary>
        public void Purchase(GiftIAPInfo iapInfo, IapManager.IapResult purchaseResult, CheckOrderResult checkOrderResult = null)
        {
            MonoSingleton<IapManager>.Instance.PurchaseItem(iapInfo,
                delegate (PurchaseManager.eIapResult iapResult, Product product, string error)
                {
                    if (purchaseResult != null)
                    {
                        purchaseResult(iapResult, product, error);
                    }

                    if (iapResult == PurchaseManager.eIapResult.ok)
                    {
                        Singleton<EventLogger>.Instance.LogEvent("purchase", "succ", iapInfo.product_id);
                        //xi埋点支付内购代码
                        if (product.definition.type != ProductType.Subscription)
                        {
                            // Xi tracking for these happens only after the server accepts the
                            // order, inside CheckOrder.
                            CheckOrder(iapInfo, checkOrderResult, product);
                        }
                        else
                        {
                            // The product type is Subscription in this branch, so the enum
                            // resolves to NONCONSUMABLE. Currency falls back to "USD" when the
                            // store gives none.
                            Singleton<XiEventTracker>.Instance.TrackIAPEvent((XiEventSystem.XiMonetizationEventEnum)(product.definition.type == ProductType.Subscription ? XiEventSystem.XiMonetizationEventEnum.NONCONSUMABLE : XiEventSystem.XiMonetizationEventEnum.CONSUMABLE),
                                                                             product.definition.id,
                                                                             product.metadata.localizedTitle,
                                                                             (double)product.metadata.localizedPrice,
                                                                             product.metadata.isoCurrencyCode ?? "USD",
                                                                             product.receipt);
                        }
                    }
                    else if (iapResult == PurchaseManager.eIapResult.userCancel)
                    {
                        Singleton<EventLogger>.Instance.LogEvent("purchase", "cancel", iapInfo.product_id);
                    }
                    else if (iapResult == PurchaseManager.eIapResult.validPurchaseError)
                    {
                        // A null error still yields a trailing "_": product_id "p1" logs "p1_".
                        Singleton<EventLogger>.Instance.LogEvent("purchase", "failed", iapInfo.product_id + "_" + (error ?? string.Empty));
                    }
                }
            );
        }

        /// <summary>
        /// Takes the same path as Purchase; subscriptions are told apart by the product's store
        /// type, not by this entry point.
        /// </summary>
        public void Subscribe(GiftIAPInfo iapInfo, IapManager.IapResult purchaseResult, CheckOrderResult checkOrderResult = null)
        {
            Purchase(iapInfo, purchaseResult, checkOrderResult);
        }

        /// <summary>
        /// Asks the server to confirm the order. On success, it tracks the sale with Xi, logs
        /// "verified", reports price and reward_count to OnGamePay and then calls checkOrderResult.
        /// On failure, it logs "verify_failed" and passes null plus the error.
        /// </summary>
        private static void CheckOrder(GiftIAPInfo iapInfo, CheckOrderResult checkOrderResult, Product product)
        {
            IapManager.CheckOrderOnServer(product, iapInfo, delegate (PurchaseOutput successInfo)
            {
                // Purchase sends only non-subscriptions here, so this resolves to CONSUMABLE.
                Singleton<XiEventTracker>.Instance.TrackIAPEvent((XiEventSystem.XiMonetizationEventEnum)(product.definition.type == ProductType.Subscription ? XiEventSystem.XiMonetizationEventEnum.NONCONSUMABLE : XiEventSystem.XiMonetizationEventEnum.CONSUMABLE),
                                                                 product.definition.id,
                                                                 product.metadata.localizedTitle,
                                                                 (double)product.metadata.localizedPrice,
                                                                 product.metadata.isoCurrencyCode ?? "USD",
                                                                 product.receipt);
                Singleton<EventLogger>.Instance.LogEvent("purchase", "verified", iapInfo.product_id);
                Singleton<EventLogger>.Instance.OnGamePay(iapInfo.price, iapInfo.reward_count, 30);
                if (checkOrderResult != null)
                {
                    checkOrderResult.Invoke(successInfo, default(NetworkError));
                }
            }, delegate (NetworkError failInfo)
            {
                // The error code is appended: code 500 on "p1" logs "p1_500".
                Singleton<EventLogger>.Instance.LogEvent("purchase", "verify_failed", iapInfo.product_id + "_" + failInfo.code);
                if (checkOrderResult != null)
                {
                    checkOrderResult.Invoke(null, failInfo);
                }
            });
        }

    }
}
