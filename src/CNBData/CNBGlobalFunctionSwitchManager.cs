/*
 * Holds feature switches read from the cached remote config: reward doubling after ads, no-ads
 * switches for offline, bonus, spin, upgrade and relive, the daily gift limit, the video icon, the
 * VIP text and review mode. The properties have private setters, so only Init changes them, and
 * every switch is false until Init runs. Init first resets each switch to its built-in default and
 * then overrides a switch only when its entry is present in switchers_config. Calling Init again
 * therefore recomputes every value from scratch.
 */
using CNBData;
using GiftClient;
using UnityEngine;
using UnityEngine.UI;

namespace CNBData
{
public class CNBGlobalFunctionSwitchManager : Singleton<CNBGlobalFunctionSwitchManager>
{
    public CNBGlobalFunctionSwitchManager()
    {
    }

    /// <summary>
    /// 离线收益观看广告是否翻倍
    /// </summary>
    public bool OfflieMultipleRewardSwotch { get; private set; }
    /// <summary>
    /// 关卡结束观看广告是否翻倍
    /// </summary>
    public bool GameOverMultipleRewardSwotch { get; private set; }
    /// <summary>
    /// 关卡升级观看广告是否翻倍
    /// </summary>
    public bool LevelUpMultipleRewardSwotch { get;private set; }
    /// <summary>
    /// 每日礼物是否无限开启
    /// </summary>
    public bool DailyGiftUnlimitedSwitcher { get; private set; }

    /// <summary>
    /// 显示视频图标开关
    /// </summary>
    public bool ShowVideoIconSwitcher { get; private set; }
    
    /// <summary>
    /// 离线开关
    /// </summary>
    public bool OfflineNoAdsSwitcher { get; private set; }
    
    /// <summary>
    /// bonus开关
    /// </summary>
    public bool BonusNoAdsSwitcher { get; private set; }
    
    /// <summary>
    /// 轮盘开关
    /// </summary>
    public bool SpinNoAdsSwitcher { get; private set; }
    
    /// <summary>
    /// 升级开关
    /// </summary>
    public bool UpgradeNoAdsSwitcher { get; private set; }
    
    /// <summary>
    /// 免费复活开关
    /// </summary>
    public bool ReliveNoAdsSwitcher { get; private set; } 
    
    /// <summary>
    /// vip界面标题描述开关
    /// </summary>
    public bool SubscribeVipTextDesSwicher { get; private set; }
    
    /// <summary>
    /// 审核模式开关
    /// </summary>
    public bool ReviewModeOnSwicher { get; private set; }

    public void Init()
    {
        // 默认值
        this.OfflieMultipleRewardSwotch = false;
        // When the config or an entry is missing, game-over doubling, level-up doubling and the
        // VIP text stay on, and every other switch stays off.
        this.GameOverMultipleRewardSwotch = true;
        this.LevelUpMultipleRewardSwotch = true;
        this.DailyGiftUnlimitedSwitcher = false;
        this.ShowVideoIconSwitcher = false;
        
        this.OfflineNoAdsSwitcher = false;
        this.BonusNoAdsSwitcher = false;
        this.SpinNoAdsSwitcher = false;
        this.UpgradeNoAdsSwitcher = false;
        this.ReliveNoAdsSwitcher = false;

        this.SubscribeVipTextDesSwicher = true;
        this.ReviewModeOnSwicher = false;
        // A null config, or a null switchers_config, leaves all defaults in place.
        GiftRemoteConfig config = GiftConfigCache.Instance.RemoteConfig;
        if (config != null)
        {
            GiftSwitcherConfig switcherConfig = config.switchers_config;
            if (switcherConfig != null)
            {
                // Each entry is checked on its own, so a config that lists only some switchers
                // changes only those; for example, offline_multiple_reward_switcher with enable
                // true turns OfflieMultipleRewardSwotch on while GameOverMultipleRewardSwotch
                // keeps its default of true.
                if (switcherConfig.offline_multiple_reward_switcher != null) this.OfflieMultipleRewardSwotch = switcherConfig.offline_multiple_reward_switcher.enable;
                if (switcherConfig.levelup_multiple_reward_switcher != null) this.LevelUpMultipleRewardSwotch = switcherConfig.levelup_multiple_reward_switcher.enable;
                if (switcherConfig.gameover_multiple_reward_switcher != null) this.GameOverMultipleRewardSwotch = switcherConfig.gameover_multiple_reward_switcher.enable;
                // These lines reach switchers_config through config rather than the local
                // switcherConfig, but both refer to the same object.
                if (config.switchers_config.show_video_icon_switcher != null) this.ShowVideoIconSwitcher = config.switchers_config.show_video_icon_switcher.enable;
                if (config.switchers_config.offline_no_ads_switcher != null) this.OfflineNoAdsSwitcher = config.switchers_config.offline_no_ads_switcher.enable;
                if (config.switchers_config.bonus_no_ads_switcher != null) this.BonusNoAdsSwitcher = config.switchers_config.bonus_no_ads_switcher.enable;
                if (config.switchers_config.spin_no_ads_switcher != null) this.SpinNoAdsSwitcher = config.switchers_config.spin_no_ads_switcher.enable;
                if (config.switchers_config.upgrade_no_ads_switcher != null) this.UpgradeNoAdsSwitcher = config.switchers_config.upgrade_no_ads_switcher.enable;
                if (config.switchers_config.relive_no_ads_switcher != null) this.ReliveNoAdsSwitcher = config.switchers_config.relive_no_ads_switcher.enable;
                if (switcherConfig.daily_gift_unlimited_switcher != null) this.DailyGiftUnlimitedSwitcher = switcherConfig.daily_gift_unlimited_switcher.enable;
                
                if (switcherConfig.subscribe_vip_text_description_switcher != null) this.SubscribeVipTextDesSwicher = switcherConfig.subscribe_vip_text_description_switcher.enable;
                // Review mode stays off unless the config supplies review_mode_on_switcher.
                if (switcherConfig.review_mode_on_switcher != null) this.ReviewModeOnSwicher = switcherConfig.review_mode_on_switcher.enable;
            }
        }
    }
}
}
