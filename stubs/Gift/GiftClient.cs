// Stand-in for the Gift SDK game server (GiftClient): login, time sync, user data, remote config and IAP list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GiftUnityNetwork;
using LitJson;
using UnityEngine;

namespace GiftClient
{
    public static class Client
    {
        public const string UserId = "local-user-1";

        // Login fetches the remote config and IAP list from GiftConfig.json (or the file named by CNB_GIFT_CONFIG).
        public static void Login(RequestSuccess<LoginAPOutput> onSuccess, RequestFail onFail)
        {
            Deferred.Answer(onSuccess, onFail, () =>
            {
                string path = Environment.GetEnvironmentVariable("CNB_GIFT_CONFIG") ?? Path.Combine(AppContext.BaseDirectory, "GiftConfig.json");
                JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
                GiftConfigCache.Instance.ReloadConfig(JsonMapper.ToObject<GiftRemoteConfig>(data["remote_config"].ToJson()));
                GiftConfigCache.Instance.IAPConfig = JsonMapper.ToObject<GiftIAPConfig>(data["iap_config"].ToJson());
                GiftUserInfoCache.Instance.CurrentUser.user_id = UserId;
                return new LoginAPOutput();
            });
        }

        public static void SyncTime(RequestSuccess<SyncTimeAPIOutput> onSuccess, RequestFail onFail) =>
            Deferred.Answer(onSuccess, onFail, () => new SyncTimeAPIOutput { utc_time = TimeUtils.GetCurrentUTCMilliSeconds() });

        // Never reports a purchase: nothing to restore.
        public static void GetUserData(RequestSuccess<GetUserDataAPIOutput> onSuccess, RequestFail onFail, bool autoUpdateDailyQuestProgress) =>
            Deferred.Answer(onSuccess, onFail, () => new GetUserDataAPIOutput());
    }

    public static class GameSetup
    {
        public static Action<string, bool> WillIntoMainScene;

        // With no network, posts the loading view's NetworkError, as CNBGameSetUp.DoSetup does. Else logs in;
        // WillIntoMainScene is called once, on a later frame, with the login result.
        public static void StartSetup()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                NotificationCenter.DefaultCenter.PostNotification(null, "OnLoadingProgressChange", new Hashtable { { "NetworkError", true } });
            else
                Client.Login(o => WillIntoMainScene("", true), e => WillIntoMainScene("", false));
        }
    }

    public class LoginAPOutput { }

    public class SyncTimeAPIOutput
    {
        public long utc_time; // UTC, milliseconds
    }

    public class GetUserDataAPIOutput
    {
        public int store_ui_param_index;
        public bool is_Purchase_NoAds;
    }

    public class PurchaseOutput { }

    public class GiftConfigCache : Singleton<GiftConfigCache>
    {
        public GiftRemoteConfig RemoteConfig { get; private set; }
        public GiftIAPConfig IAPConfig { get; internal set; }

        public void ReloadConfig(GiftRemoteConfig config) => RemoteConfig = config;
    }

    public class GiftUserInfoCache : Singleton<GiftUserInfoCache>
    {
        public GiftUser CurrentUser = new GiftUser();
    }

    public class GiftUser
    {
        public string user_id = "";
    }

    public class GiftRemoteConfig
    {
        public GiftSwitcherConfig switchers_config;
        public GiftMiscConfig misc_config;
        public GiftBonusConfig bonus_config = new GiftBonusConfig();
    }

    public class GiftSwitcher
    {
        public bool enable;
    }

    public class GiftSwitcherConfig
    {
        public GiftSwitcher offline_multiple_reward_switcher, levelup_multiple_reward_switcher, gameover_multiple_reward_switcher,
            show_video_icon_switcher, offline_no_ads_switcher, bonus_no_ads_switcher, spin_no_ads_switcher, upgrade_no_ads_switcher,
            relive_no_ads_switcher, daily_gift_unlimited_switcher, subscribe_vip_text_description_switcher, review_mode_on_switcher;
    }

    public class GiftMiscConfig
    {
        public string feedback_email;
        public DiamondCostConfig diamond_cost_config;

        public class DiamondCostConfig
        {
            public int offline_cost, get_bonus_cost, continue_game_cost;
        }
    }

    public class GiftBonusConfig
    {
        public LikeBonusConfig like_bonus;

        public class LikeBonusConfig
        {
            public bool enable;
            public Requirement effect_requirement;
            public int reward;
        }

        public class Requirement
        {
            public int level;
        }
    }

    public class GiftIAPConfig
    {
        public List<GiftIAPInfo> iap_list;
    }

    public class GiftIAPInfo
    {
        public string sku, product_id;
        public double price;
        public int reward_count;
    }
}
