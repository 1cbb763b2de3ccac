// Stand-in for the Gift SDK billing (GiftCore.Iap): purchases answer unpaid unless a test sets a paid answer.
using System.Collections.Generic;
using GiftClient;
using GiftUnityNetwork;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GiftCore.Iap
{
    public class PurchaseManager
    {
        public enum eIapResult { ok, userCancel, validPurchaseError }
    }

    public class IapManager : MonoSingleton<IapManager>
    {
        public delegate void IapResult(PurchaseManager.eIapResult result, Product product, string error);

        // Test-only: set by a test. The next purchase consumes it and answers paid.
        public static bool NextAnswerPaid;

        public void PurchaseItem(GiftIAPInfo info, IapResult callback)
        {
            bool paid = NextAnswerPaid;
            NextAnswerPaid = false;
            ProductType type = info.sku.Contains("subscribe") ? ProductType.Subscription
                : info.sku.Contains("ads") ? ProductType.NonConsumable : ProductType.Consumable;
            Product product = new Product
            {
                definition = new ProductDefinition { id = info.product_id, type = type },
                metadata = new ProductMetadata { localizedTitle = info.sku, localizedPrice = (decimal)info.price, isoCurrencyCode = "USD" },
                receipt = paid ? "receipt-" + info.product_id : null
            };
            Debug.Log("[IapManager] purchase " + info.product_id + (paid ? ": paid" : ": cancelled"));
            Deferred.Later(() => callback(paid ? PurchaseManager.eIapResult.ok : PurchaseManager.eIapResult.userCancel, product, paid ? null : "cancelled"));
        }

        // The server accepts a paid order (one with a receipt); anything else fails with code 1.
        public static void CheckOrderOnServer(Product product, GiftIAPInfo info, RequestSuccess<PurchaseOutput> onSuccess, RequestFail onFail) =>
            Deferred.Answer(onSuccess, onFail, () => new PurchaseOutput(), product.receipt != null ? 0 : 1);
    }
}

namespace Gift.Utils
{
    public static class DictionaryUtils
    {
        public static void UpdateDic<TKey, TValue>(ref Dictionary<TKey, TValue> dic, TKey key, TValue value)
        {
            if (dic == null) dic = new Dictionary<TKey, TValue>();
            dic[key] = value;
        }
    }
}
