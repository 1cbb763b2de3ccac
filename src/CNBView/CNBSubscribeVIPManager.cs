using System;
using CNBData;
using CNBRoot;
using GiftClient;
using GiftCore.Iap;

namespace CNBView
{
    /// <summary>
    /// Weekly, monthly and yearly VIP subscription. A subscriber has no ads, may use the VIP
    /// cannon and gets extra revivals per game and per day. The end of the subscription is stored
    /// in server time (Unix milliseconds).
    /// </summary>
    public class CNBSubscribeVIPManager : Singleton<CNBSubscribeVIPManager>
    {
        private const string UNITY_CNB_VIP_EXPIRE_TIME = "UNITY_CNB_VIP_EXPIRE_TIME";
        private const string UNITY_CNB_VIP_REVIVAL_DAY = "UNITY_CNB_VIP_REVIVAL_DAY";
        private const string UNITY_CNB_VIP_REVIVAL_TIMES = "UNITY_CNB_VIP_REVIVAL_TIMES";
        private const int VipDailyMaxRevivalTimes = 3;

        public int VipCannonID = 200;
        public int vipEachGameRevivalTimes = 2;
        // 服务器时间与本机时间之差，毫秒
        private long _serverOffset;

        // The remote config has no VIP section, so the values above stand.
        public void InitRemoteConfig()
        {
        }

        // utc in milliseconds.
        public void SetCurrentTime(long utc)
        {
            _serverOffset = utc - TimeUtils.GetCurrentUTCMilliSeconds();
        }

        private long Now
        {
            get { return TimeUtils.GetCurrentUTCMilliSeconds() + _serverOffset; }
        }

        private long ExpireTime
        {
            get { return CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_EXPIRE_TIME, 0L); }
            set { CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_EXPIRE_TIME, value); }
        }

        public bool IsSubscribing
        {
            get { return ExpireTime > Now; }
        }

        // VIP revivals left today.
        public int vipDailyRevivalTimes
        {
            get { return Math.Max(0, VipDailyMaxRevivalTimes - UsedRevivalTimesToday); }
        }

        private int UsedRevivalTimesToday
        {
            get
            {
                bool today = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_REVIVAL_DAY, 0) == CNBUpdateDataHelper.DayOf(Now);
                return today ? CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_REVIVAL_TIMES, 0) : 0;
            }
        }

        public void UseVipRevival()
        {
            int used = UsedRevivalTimesToday + 1;
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_REVIVAL_DAY, CNBUpdateDataHelper.DayOf(Now));
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_REVIVAL_TIMES, used);
        }

        /// <summary>
        /// Buys one of the CNBPurchaseManager.SkuSubscribeFor* SKUs; a paid answer extends the
        /// subscription by a week, a month or a year. Without the IAP list (offline) it fails.
        /// </summary>
        public void Subscribe(string sku, Action<bool> onFinish)
        {
            GiftIAPInfo info;
            if (!CNBPurchaseManager.Instance.SubscribeDic.TryGetValue(sku, out info))
            {
                onFinish(false);
                return;
            }
            CNBPurchaseManager.Instance.Subscribe(info, (result, product, error) =>
            {
                bool paid = result == PurchaseManager.eIapResult.ok;
                if (paid)
                {
                    int days = sku == CNBPurchaseManager.SkuSubscribeForWeek ? 7 : sku == CNBPurchaseManager.SkuSubscribeForMonth ? 30 : 365;
                    ExpireTime = Math.Max(ExpireTime, Now) + days * 86400000L;
                }
                onFinish(paid);
            });
        }
    }
}
