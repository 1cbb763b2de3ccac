/*
 * Persists the player's economy, skin choices, counters and settings through CNBPrefsHelper, with
 * each property reading or writing one prefs key on every access instead of caching it. Setters
 * for coins, diamonds, play count, game day, blast balls and the no-ads flag save first and then
 * invoke the matching Action, so listeners see the new stored value. Skin-ID getters check the
 * stored ID against CNBSkinManager, and for cannons against CNBSubscribeVIPManager, and write the
 * default back when the stored ID is no longer usable. Init reads diamond costs from
 * GiftConfigCache and then reads CurrentCannonSkinID, so it needs both the config cache and the
 * skin data in place.
 */
namespace CNBData
{
    using System;
    using CNBView;
    using GiftClient;
    using UnityEngine;
    using Random = System.Random;
    /// <summary>
    /// Apart from the three diamond costs and CurrentCannonIDIndex, this singleton keeps no values
    /// in memory; everything else is read from and written to prefs under the keys below.
    /// </summary>
    public class CNBDataMananger: Singleton<CNBDataMananger>
    {
        #region  磁盘存储key
        private const string UNITY_CNB_DISK_REMOTE_CONFIG_SWITCH = "UNITY_CNB_DISK_REMOTE_CONFIG_SWITCH";
        private const string UNITY_CNB_DISK_REMOTE_CONFIG_MISC = "UNITY_CNB_DISK_REMOTE_CONFIG_MISC";

        private const string UNITY_CNB_CURRENT_MAP_SKIN = "UNITY_CNB_CURRENT_MAP_SKIN";
        private const string UNITY_CNB_CURRENT_CANNON_SKIN = "UNITY_CNB_CURRENT_CANNON_SKIN";
        private const string UNITY_CNB_CURRENT_BULLET_SKIN = "UNITY_CNB_CURRENT_BULLET_SKIN";

        private const string UNITY_CNB_UNLOCK_SKIN = "UNITY_CNB_UNLOCK_SKIN";
        /// <summary>
        /// Fallback skin IDs, one for each skin kind, used when nothing is stored or when a stored
        /// ID fails validation.
        /// </summary>
        private const int UNITY_CNB_DEFAULT_MAP_SKIN_ID = 101;
        private const int UNITY_CNB_DEFAULT_CANNON_SKIN_ID = 201;
        private const int UNITY_CNB_DEFAULT_BULLET_SKIN_ID = 301;

        private const string UNITY_CNB_USER_COINS = "UNITY_CNB_USER_COINS";
        private const string UNITY_CNB_USER_DIAMONDS = "UNITY_CNB_USER_DIAMONDS";
        private const string UNITY_CNB_PLAY_GAMES = "UNITY_CNB_PLAY_GAMES";
        private const string UNITY_CNB_GAME_DAY = "UNITY_CNB_GAME_DAY";
        private const string UNITY_CNB_REALLY_INSTALL_DAY = "UNITY_CNB_REALY_INSTALL_DAY";
        private const string UNITY_CNB_CUR_REALLY_DAY_ENTER_GAME_TIMES = "UNITY_CNB_CUR_REALY_DAY_ENTER_GAME_TIMES";

        private const string UNITY_CNB_BLAST_BALLS = "UNITY_CNB_BLAST_BALLS";
        private const string UNITY_CNB_CANNON_BULLET_PRICE = "UNITY_CNB_CANNON_BULLET_PRICE";

        private const string UNITY_CNB_IS_NO_ADS = "UNITY_CNB_IS_NO_ADS";
        
        private const string CNB_ENTER_MAIN_VIEW_TIMES = "CNB_ENTER_MAIN_VIEW_TIMES";
        public const string UNITY_CNB_VIBRATE_STATU = "UNITY_CNB_VIBRATE_STATU";
        public const string UNITY_CNB_SOUND_STATUS = "UNITY_CNB_SOUND_STATUS";
        public const string UNITY_CNB_FIRST_LOGIN = "UNITY_CNB_FIRST_LOGIN";
        public const string UNITY_CNB_HAS_SHOW_GUIDE = "UNITY_CNB_HAS_SHOW_GUIDE";
        public const string UNITY_CNB_CUR_DAY_FREE_UPGRADE_TIMES = "UNITY_CNB_CUR_DAY_FREE_UPGRADE_TIMES";
        public const string UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TIME = "UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TIME";
        public const string UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TYPE = "UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TYPE";
        public const string UNITY_CNB_CUR_DAY_PLAY_GAMES = "UNITY_CNB_CUR_DAY_PLAY_GAMES";
        public const string UNITY_CNB_BUTTON_FALSE_COLOR = "#6b6b6bFF";
        public const string UNITY_CNB_BUTTON_FALSE_IMG = "update_btn_not_enough";

        public const string NoAdIapSku = "cnb_no_ads_2.99";
        #endregion
        /// <summary>
        /// Change callbacks: each is skipped when null and otherwise invoked after the new value is
        /// saved, even when that value equals the old one.
        /// </summary>
        public Action OnCoinChange;
        public Action OnDiamondChange;
        public Action OnPlayGamesChange;
        public Action OnGameDayChange;
        public Action OnBlastBallsChange;
        public Action<bool> OnNoAdStatuChange;

        // 当前选择的皮肤ID 如果已经拥有并使用的皮肤

        public int CurrentCannonIDIndex = 0;
        /// <summary>
        /// Diamond prices kept only in memory; they start at 3, and Init replaces each one only
        /// with a positive value from remote config.
        /// </summary>
        public int bonusDiamondCost = 3;
        public int offlineDiamondCost = 3;
        public int continueDiamondCost = 3;
        public CNBDataMananger()
        {
           
        }
        // 用户金币
        public int Coin
        {
            // The getter reads prefs on every access, so Coin += n reads the stored value, saves
            // the sum and then raises OnCoinChange.
            get { return GetValue(UNITY_CNB_USER_COINS, 0); }
            set
            {
                SaveValue(UNITY_CNB_USER_COINS, value);
                if(OnCoinChange!=null)
                    OnCoinChange();
            }
        }

        // 当前拥有的钻石数量
        public int Diamond
        {
            get { return GetValue(UNITY_CNB_USER_DIAMONDS, 0); }
            set
            {
                SaveValue(UNITY_CNB_USER_DIAMONDS, value);
                if(OnDiamondChange!=null)
                    OnDiamondChange();
            }
        }

        //远程配置switch信息
        public string DiskRemoteConfigSwitch
        {
            // Returns string.Empty when the key has never been written.
            get { return GetValue(UNITY_CNB_DISK_REMOTE_CONFIG_SWITCH, string.Empty); }
            set { SaveValue(UNITY_CNB_DISK_REMOTE_CONFIG_SWITCH, value); }
        }
        //远程配置misc信息
        public string DiskRemoteConfigMisc
        {
            get { return GetValue(UNITY_CNB_DISK_REMOTE_CONFIG_MISC,string.Empty); }
            set { SaveValue(UNITY_CNB_DISK_REMOTE_CONFIG_MISC,value); }
        }
        //火炮炮弹花费
        public int CurrentBulletPrice
        {
            // Defaults to 100 when no price has been stored.
            get { return GetValue(UNITY_CNB_CANNON_BULLET_PRICE, 100); }
            set { SaveValue(UNITY_CNB_CANNON_BULLET_PRICE, value); }
        }
        // 当前使用的地图皮肤ID
        public int CurrentMapSkinID
        {
            get
            {
                int currentId = GetValue(UNITY_CNB_CURRENT_MAP_SKIN, UNITY_CNB_DEFAULT_MAP_SKIN_ID);
                // If CNBSkinManager no longer lists the stored ID in MapConditionDic, the getter
                // writes 101 back and returns it, so reading this property can change prefs.
                if (!CNBSkinManager.Instance.MapConditionDic.ContainsKey(currentId))
                {
                    SaveValue(UNITY_CNB_CURRENT_MAP_SKIN, UNITY_CNB_DEFAULT_MAP_SKIN_ID);
                    return UNITY_CNB_DEFAULT_MAP_SKIN_ID;
                }
                return currentId;
            }
            set { SaveValue(UNITY_CNB_CURRENT_MAP_SKIN, value); }
        }

        // 当前使用的炮台皮肤ID
        public int CurrentCannonSkinID
        {
            get
            {
                int currentId = GetValue(UNITY_CNB_CURRENT_CANNON_SKIN, UNITY_CNB_DEFAULT_CANNON_SKIN_ID);
                // Falls back to 201 when the stored cannon is the VIP cannon while IsSubscribing
                // is false, or when CannonConditionDic does not contain it; for example, a stored
                // VipCannonID with no active subscription returns 201 and also saves 201.
                if ((currentId == CNBSubscribeVIPManager.Instance.VipCannonID && !CNBSubscribeVIPManager.Instance.IsSubscribing)||!CNBSkinManager.Instance.CannonConditionDic.ContainsKey(currentId))
                {
                    SaveValue(UNITY_CNB_CURRENT_CANNON_SKIN, UNITY_CNB_DEFAULT_CANNON_SKIN_ID);
                    return UNITY_CNB_DEFAULT_CANNON_SKIN_ID;
                }
                return currentId;
            }
            set
            {
                // CurrentCannonIDIndex receives the skin ID itself, the same value Init copies in,
                // so the field and prefs stay equal when the cannon is changed through this
                // setter.
                CurrentCannonIDIndex = value;
                SaveValue(UNITY_CNB_CURRENT_CANNON_SKIN, value);
            }
        }
        // 当前使用的炮弹皮肤ID
        public int CurrentBulletSkinID
        {
            // Unlike the map and cannon getters, this one does no validation and returns the
            // stored bullet ID as it is.
            get { return GetValue(UNITY_CNB_CURRENT_BULLET_SKIN, UNITY_CNB_DEFAULT_BULLET_SKIN_ID); }
            set { SaveValue(UNITY_CNB_CURRENT_BULLET_SKIN, value); }
        }
        //当天免费升级次数
        public int GetCurDayFreeUpgradeTimes(string type)
        {
            // Each type gets its own key by plain concatenation; for example, type "coins" reads
            // UNITY_CNB_CUR_DAY_FREE_UPGRADE_TIMEScoins, and a type that was never saved counts as
            // 0.
            return GetValue(UNITY_CNB_CUR_DAY_FREE_UPGRADE_TIMES + type, 0);
        }

        public void SetCurDayFreeUpgradeTimes(string type,int value)
        {
            SaveValue(UNITY_CNB_CUR_DAY_FREE_UPGRADE_TIMES + type, value);
        }
        //免费升级按钮最后一次出现的时间
        public void SetFreeUpgradeAppearLastTime(string type, long value)
        {
            // The long is stored as text, and GetFreeUpgradeAppearLastTime parses it back.
            SaveValue(UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TIME + type, value.ToString());
        }

        public long GetFreeUpgradeAppearLastTime(string type)
        {
            // Reads PlayerPrefs directly instead of going through GetValue, with a default of "0"
            // so an unset type yields 0; Int64.Parse throws if the stored text is not a number.
            return Int64.Parse(PlayerPrefs.GetString(UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TIME + type, "0"));
        }
        //免费升级按钮最后一次出现的类型
        public void SetFreeUpgradeAppearLastType(string type,string value)
        {
            SaveValue(UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TYPE + type, value);
        }
        public string GetFreeUpgradeAppearLastType(string type)
        {
            return GetValue(UNITY_CNB_FREE_UPGRADE_LAST_APPEAR_TYPE + type, string.Empty);
        }
        
        // 当日进入游戏次数
        public int CurDayPlayGames
        {
            get { return GetValue(UNITY_CNB_CUR_DAY_PLAY_GAMES, 0); }
            set { SaveValue(UNITY_CNB_CUR_DAY_PLAY_GAMES, value); }
        }
        // 进入游戏次数
        public int PlayGames
        {
            get { return GetValue(UNITY_CNB_PLAY_GAMES, 0); }
            set
            {
                SaveValue(UNITY_CNB_PLAY_GAMES, value);
                if(OnPlayGamesChange!=null)
                    OnPlayGamesChange();
            }
        }
        // 进入游戏天数
        public int GameDay
        {
            // GameDay, ReallyInstallDay and CurReallyDayEnterGameTimes start at 1, not 0, when
            // nothing is stored.
            get { return GetValue(UNITY_CNB_GAME_DAY, 1); }
            set
            {
                SaveValue(UNITY_CNB_GAME_DAY, value);
                if(OnGameDayChange!=null)
                    OnGameDayChange();
            }
        }
        public int ReallyInstallDay
        {
            get { return GetValue(UNITY_CNB_REALLY_INSTALL_DAY, 1); }
            set { SaveValue(UNITY_CNB_REALLY_INSTALL_DAY, value); }
        }
        public int CurReallyDayEnterGameTimes
        {
            get { return GetValue(UNITY_CNB_CUR_REALLY_DAY_ENTER_GAME_TIMES, 1); }
            set { SaveValue(UNITY_CNB_CUR_REALLY_DAY_ENTER_GAME_TIMES, value); }
        }
        public int BlastBalls
        {
            get { return GetValue(UNITY_CNB_BLAST_BALLS, 0); }
            set
            {
                SaveValue(UNITY_CNB_BLAST_BALLS, value);
                if(OnBlastBallsChange!=null)
                    OnBlastBallsChange();
            }
        }

        // 可解锁皮肤
        public string UnlockedSkin
        {
            // Stored as one string value that this class never parses.
            get { return GetValue(UNITY_CNB_UNLOCK_SKIN, string.Empty); }
            set { SaveValue(UNITY_CNB_UNLOCK_SKIN, value); }
        }

        public bool VibrateStatu
        {
            get {
                // Vibration, sound and FirstLogin default to true, while HasShowGuide defaults to
                // false.
                bool vibrateDefault = true;
                return GetValue(UNITY_CNB_VIBRATE_STATU,vibrateDefault); }
            set { SaveValue(UNITY_CNB_VIBRATE_STATU, value); }
        }

        public bool SoundStatus
        {
            get { return GetValue(UNITY_CNB_SOUND_STATUS,true); }
            set { SaveValue(UNITY_CNB_SOUND_STATUS, value); }
        }
        
        public bool FirstLogin
        {
            get { return GetValue(UNITY_CNB_FIRST_LOGIN, true); }
            set { SaveValue(UNITY_CNB_FIRST_LOGIN, value); }
        }
        
        public bool HasShowGuide
        {
            get { return GetValue(UNITY_CNB_HAS_SHOW_GUIDE, false); }
            set { SaveValue(UNITY_CNB_HAS_SHOW_GUIDE, value); }
        }

        public bool isNoAds
        {
            // An active subscription counts as no-ads regardless of the stored purchase flag.
            get { return CNBSubscribeVIPManager.Instance.IsSubscribing || GetValue(UNITY_CNB_IS_NO_ADS, false); }
            set
            {
                // Only the stored flag is written, and listeners receive the value passed in
                // rather than the combined result; setting false while subscribed still leaves the
                // getter returning true.
                SaveValue(UNITY_CNB_IS_NO_ADS, value);
                if (OnNoAdStatuChange != null)
                    OnNoAdStatuChange(value);
            }
        }
        public int EnterMainViewTimes
        {
            get { return GetValue(CNB_ENTER_MAIN_VIEW_TIMES, 0); }
            set { SaveValue(CNB_ENTER_MAIN_VIEW_TIMES, value); }
        }
        public void Init()
        {
            // When the cached remote config is null, all three costs keep their current values.
            GiftRemoteConfig config = GiftConfigCache.Instance.RemoteConfig;
            if (config != null)
            {
                GiftMiscConfig.DiamondCostConfig diamondCostConfig = config.misc_config.diamond_cost_config;
                if (diamondCostConfig != null)
                {
                    int cost = diamondCostConfig.offline_cost;
                    // Zero or negative costs from config are ignored; for example, an offline_cost
                    // of 0 keeps the previous value, which is 3 on a first run.
                    if (cost > 0)
                    {
                        this.offlineDiamondCost = cost;
                    }

                    cost = diamondCostConfig.get_bonus_cost;
                    if (cost > 0)
                    {
                        this.bonusDiamondCost = cost;
                    }

                    cost = diamondCostConfig.continue_game_cost;
                    if (cost > 0)
                    {
                        this.continueDiamondCost = cost;
                    }
                }
            }

            // Seeds CurrentCannonIDIndex from the validated cannon ID, and this read may also
            // reset an invalid stored ID to 201.
            this.CurrentCannonIDIndex = this.CurrentCannonSkinID;
        }
        /// <summary>
        /// isShowFour switches to lower thresholds: with it, 25000 gives "25K"; without it, 25000
        /// stays "25,000" in the current culture's grouping, and only values above 99999 get K, so
        /// 1234567 gives "1,234K".
        /// </summary>
        public string NumberFormat(int num,bool isShowFour = false)
        {
            if (isShowFour)
            {
                if (num > 999999)
                {
                    // Integer division truncates, so 1999999 becomes 1 before the M suffix is
                    // added.
                    return string.Format("{0:0,0}", num / 1000000) + 'M';
                }

                if (num> 999 )
                {
                    return string.Format("{0:0,0}", num / 1000) + 'K';
                }

                // Values of 10 and above use the grouped two-digit pattern; values from 0 to 9 and
                // negative numbers fall through to ToString.
                if (num > 9)
                {
                    return string.Format("{0:0,0}", num);
                }
                return num.ToString();
            }
            
            if (num > 999999999)
                return string.Format("{0:0,0}", num / 1000000) + 'M';

            if (num > 99999)
                return string.Format("{0:0,0}", num / 1000) + 'K';
            
            if (num > 9)
                return string.Format("{0:0,0}", num);
            return num.ToString();
        }

        /// <summary>
        /// Uses the same thresholds as the default NumberFormat path but a one-decimal pattern
        /// applied after integer division, so 150000 becomes "150.0K".
        /// </summary>
        public string BrickScoreFormat(int num)
        {
            if (num > 999999999)
                return string.Format("{0:0.0}", num / 1000000) + 'M';

            if (num > 99999)
                return string.Format("{0:0.0}", num / 1000) + 'K';
            
            // Between 10 and 99999 there is no grouping: 54321 gives "54321".
            if (num > 9)
                return string.Format("{0:0}", num);
            return num.ToString();
        }
        /// <summary>
        /// Both helpers forward to CNBPrefsHelper with T inferred from the value or default, so the
        /// default literal in each property decides the type that is read, for example
        /// GetValue(key, 0) reads an int.
        /// </summary>
        private void SaveValue<T>(string key, T value)
        {
            CNBPrefsHelper.Instance.SaveValue(key,value);
        }
        private T GetValue<T>(string key, T defaultValue)
        {
            return CNBPrefsHelper.Instance.GetValue(key, defaultValue);
        }
    }
}
