using System;
using CNBData;
using CNBRoot;
using GiftClient;
using GiftCore.Iap;
using LitJson;

namespace CNBView
{
    /// <summary>
    /// Weekly, monthly and yearly VIP subscription. A subscriber has no ads, may use the VIP
    /// cannon and gets extra revivals per game and per day. The end of the subscription is stored
    /// in server time (Unix seconds).
    /// </summary>
    public class CNBSubscribeVIPManager : Singleton<CNBSubscribeVIPManager>
    {
        private const string UNITY_CNB_VIP_EXPIRE_TIME = "UNITY_CNB_VIP_EXPIRE_TIME";
        private const string UNITY_CNB_VIP_REVIVAL_DAY = "UNITY_CNB_VIP_REVIVAL_DAY";
        private const string UNITY_CNB_VIP_REVIVAL_TIMES = "UNITY_CNB_VIP_REVIVAL_TIMES";

        public int VipCannonID = 200;
        public int vipEachGameRevivalTimes = 2;
        private int _vipDailyMaxRevivalTimes = 3;
        // 服务器时间与本机时间之差，秒
        private long _serverOffset;

        public CNBSubscribeVIPManager()
        {
        }

        /// <summary>
        /// Reads an optional "vip_config" section of misc_config
        /// ({cannon_id, daily_revival_times, each_game_revival_times}); the defaults stand
        /// without it.
        /// </summary>
        public void InitRemoteConfig()
        {
            GiftRemoteConfig config = GiftConfigCache.Instance.RemoteConfig;
            if (config == null || config.misc_config == null)
            {
                return;
            }
            JsonData misc = JsonMapper.ToObject(JsonMapper.ToJson(config.misc_config));
            if (!misc.IsObject || !misc.Keys.Contains("vip_config") || !misc["vip_config"].IsObject)
            {
                return;
            }
            JsonData vip = misc["vip_config"];
            VipCannonID = ReadInt(vip, "cannon_id", VipCannonID);
            _vipDailyMaxRevivalTimes = ReadInt(vip, "daily_revival_times", _vipDailyMaxRevivalTimes);
            vipEachGameRevivalTimes = ReadInt(vip, "each_game_revival_times", vipEachGameRevivalTimes);
        }

        private static int ReadInt(JsonData data, string key, int defaultValue)
        {
            return data.Keys.Contains(key) && data[key].IsInt ? (int)data[key] : defaultValue;
        }

        /// <summary>
        /// The server's UTC time, in seconds or milliseconds.
        /// </summary>
        public void SetCurrentTime(long utc)
        {
            long seconds = utc > 100000000000L ? utc / 1000 : utc;
            _serverOffset = seconds - TimeUtils.GetCurrentUTCMilliSeconds() / 1000;
        }

        private long Now
        {
            get { return TimeUtils.GetCurrentUTCMilliSeconds() / 1000 + _serverOffset; }
        }

        private long ExpireTime
        {
            get { return long.Parse(CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_EXPIRE_TIME, "0")); }
            set { CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_EXPIRE_TIME, value.ToString()); }
        }

        public bool IsSubscribing
        {
            get { return ExpireTime > Now; }
        }

        /// <summary>
        /// VIP revivals left today.
        /// </summary>
        public int vipDailyRevivalTimes
        {
            get { return Math.Max(0, _vipDailyMaxRevivalTimes - UsedRevivalTimesToday); }
        }

        private int UsedRevivalTimesToday
        {
            get
            {
                bool today = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_REVIVAL_DAY, 0) == (int)(Now / 86400);
                return today ? CNBPrefsHelper.Instance.GetValue(UNITY_CNB_VIP_REVIVAL_TIMES, 0) : 0;
            }
        }

        public void UseVipRevival()
        {
            int used = UsedRevivalTimesToday + 1;
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_REVIVAL_DAY, (int)(Now / 86400));
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_VIP_REVIVAL_TIMES, used);
        }

        /// <summary>
        /// Buys one of the CNBPurchaseManager.SkuSubscribeFor* SKUs; a paid answer extends the
        /// subscription by a week, a month or a year.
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
                    ExpireTime = Math.Max(ExpireTime, Now) + days * 86400L;
                }
                onFinish(paid);
            });
        }
    }
}
