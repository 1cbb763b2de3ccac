/*
 * Stores the player's upgrade levels, level progress, guide flags and best score in prefs through
 * CNBPrefsHelper, as a MonoSingleton that registers itself in Awake. Fire speed and fire power are
 * not stored here; they are derived from CNBUpgradeManager, and power is scaled by
 * CNBGameDataSetting.BaseBulletFirePower. UpgradeFunction raises one of the four upgrade levels by
 * one, and only the fire-speed upgrade invokes a change event. The coin level is cached in a field
 * after its first read, while the other properties read prefs on every access.
 */
namespace CNBData
{
    using System;
    using System.Collections.Generic;
    using CNBView;
    using UnityEngine;
    using Random = System.Random;
    public class CNBGameData: MonoSingleton<CNBGameData>
    {
        #region  磁盘存储key
        private const string UNITY_CNB_BEST_SCORE = "UNITY_CNB_BEST_SCORE";

        private const string UNITY_CNB_SPEED_LEVEL = "UNITY_CNB_SPEED_LEVEL";          //射速
        private const string UNITY_CNB_POWER_LEVEL = "UNITY_CNB_POWER_LEVEL";           //火力
        private const string UNITY_CNB_COIN_LEVEL = "UNITY_CNB_COIN_LEVEL";      //金币
        private const string UNITY_CNB_OFFLINE_LEVEL = "UNITY_CNB_OFFLINE_LEVEL";    //离线收益
        private const string UNITY_CNB_GAME_LEVEL = "UNITY_CNB_GAME_LEVEL";     //用户游戏等级
        private const string UNITY_CNB_CUR_LEVEL_PLAY_GAME_FAIL_TIMES = "UNITY_CNB_CUR_LEVEL_PLAY_GAME_FAIL_TIMES";    // 当前关卡失败次数
        private const string UNITY_CNB_GAME_GUIDE_TIMES = "UNITY_CNB_GAME_GUIDE_TIMES";
        private const string UNITY_CNB_HAS_UPGRADE_GUIDE = "UNITY_CNB_HAS_UPGRADE_GUIDE";

        private const string UNITY_CNB_HAS_SPIN_GUIDE = "UNITY_CNB_HAS_SPIN_GUIDE";

        private const string UNITY_CNB_HAS_CANNON_GUIDE = "UNITY_CNB_HAS_CANNON_GUIDE";

        /// <summary>
        /// Upgrade levels and GameLevel start at 1 when nothing is stored.
        /// </summary>
        private const int UNITY_CNB_DEFAULT_LEVEL = 1;                          //默认等级
        #endregion

        public Action OnFireSpeedChange;
        public Action OnGameLevelChange;
        public Action OnHighScoreChange;
        /// <summary>
        /// -1 marks the cache as not yet loaded; CurCoinLevel fills it on the first get.
        /// </summary>
        private int curCoinLevel = -1;

        public List<CNBTimeLimitAdditionFunctionManager.DoubleFunctionType> doubleFunctionTypeList = new List<CNBTimeLimitAdditionFunctionManager.DoubleFunctionType>();
        private void Awake()
        {
            // Assigns the singleton instance as soon as the component wakes, so Instance refers to
            // this object.
            MonoSingleton<CNBGameData>.instance = this;
        }
        // 用户等级
        public int GameLevel
        {
            // The setter invokes OnGameLevelChange on every save, even when the level is
            // unchanged.
            get { return GetValue(UNITY_CNB_GAME_LEVEL, UNITY_CNB_DEFAULT_LEVEL); }
            set
            {
                SaveValue(UNITY_CNB_GAME_LEVEL, value);
                if(OnGameLevelChange!=null)
                    OnGameLevelChange();
            }
        }

        //当前关卡失败次数
        public int CurLevelPlayGameFailTimes
        {
            get { return GetValue(UNITY_CNB_CUR_LEVEL_PLAY_GAME_FAIL_TIMES, 0); }
            set { SaveValue(UNITY_CNB_CUR_LEVEL_PLAY_GAME_FAIL_TIMES, value); }
        }

        public int GameGuideTimes
        {
            get { return GetValue(UNITY_CNB_GAME_GUIDE_TIMES, 0); }
            set { SaveValue(UNITY_CNB_GAME_GUIDE_TIMES, value); }
        }

        public bool HasShowUpGradeGuide
        {
            get { return GetValue(UNITY_CNB_HAS_UPGRADE_GUIDE, false); }
            set { SaveValue(UNITY_CNB_HAS_UPGRADE_GUIDE, value); }
        }

        public bool HasShowSpinGuide
        {
            get { return GetValue(UNITY_CNB_HAS_SPIN_GUIDE, false); }
            set { SaveValue(UNITY_CNB_HAS_SPIN_GUIDE, value); }
        }

        public bool HasShowCannonGuide
        {
            get { return GetValue(UNITY_CNB_HAS_CANNON_GUIDE, false); }
            set { SaveValue(UNITY_CNB_HAS_CANNON_GUIDE, value); }
        }

        // 当前火炮射击速度
        public float CurFireSpeed
        {
            get
            {
                // Not stored; the value is requested from CNBUpgradeManager on every read.
                return CNBUpgradeManager.Instance.CurSpeedProperty();
            }
        }

        // 当前火炮射击火力
        public float CurFirePower
        {
            get
            {
                // Multiplies the upgrade multiplier by the base bullet power; for example, a
                // property of 1.5 with a base of 10 gives 15.
                return CNBUpgradeManager.Instance.CurPowerProperty() * CNBGame.CNBGameDataSetting.BaseBulletFirePower;
            }
        }

        // 射速等级
        public int CurSpeedLevel
        {
            get { return GetValue(UNITY_CNB_SPEED_LEVEL, UNITY_CNB_DEFAULT_LEVEL); }
            set { SaveValue(UNITY_CNB_SPEED_LEVEL, value); }
        }
        //攻击力
        public int CurPowerLevel
        {
            get { return GetValue(UNITY_CNB_POWER_LEVEL, UNITY_CNB_DEFAULT_LEVEL); }
            set { SaveValue(UNITY_CNB_POWER_LEVEL, value); }
        }
        //金币
        public int CurCoinLevel
        {
            get
            {
                // After the first load the field answers all reads, so a value written to the same
                // key by anything other than this setter is not seen here.
                if (curCoinLevel == -1)
                {
                    curCoinLevel = GetValue(UNITY_CNB_COIN_LEVEL, UNITY_CNB_DEFAULT_LEVEL);
                } 
                return curCoinLevel;
            }
            set
            {
                // Writes prefs and the cache together so the two stay equal.
                SaveValue(UNITY_CNB_COIN_LEVEL, value);
                curCoinLevel = value;
            }
        }
        //离线收益
        public int CurOfflineLevel
        {
            get { return GetValue(UNITY_CNB_OFFLINE_LEVEL, UNITY_CNB_DEFAULT_LEVEL); }
            set { SaveValue(UNITY_CNB_OFFLINE_LEVEL, value); }
        }
        // 最高分数
        public int BestScore
        {
            get { return GetValue(UNITY_CNB_BEST_SCORE, 0); }
            set
            {
                SaveValue(UNITY_CNB_BEST_SCORE, value);
                if(OnHighScoreChange!=null)
                    OnHighScoreChange();
            }
        }
        public void UpgradeFunction(CNBUpgradeManager.GameUpgradeType statu)
        {
            // Each case is a get followed by a set, so CurSpeedLevel 3 becomes 4 and is saved;
            // types without a case are ignored.
            switch (statu)
            {
                case CNBUpgradeManager.GameUpgradeType.fire_speed:
                    CurSpeedLevel++;
                    // Only fire speed notifies listeners; power, coin and offline upgrades change
                    // without an event.
                    if(OnFireSpeedChange!=null)
                        OnFireSpeedChange();
                    break;
                case CNBUpgradeManager.GameUpgradeType.fire_power:
                    CurPowerLevel++;
                    break;
                case CNBUpgradeManager.GameUpgradeType.coins:
                    CurCoinLevel++;
                    break;
                case CNBUpgradeManager.GameUpgradeType.offline_earnings:
                    CurOfflineLevel++;
                    break;
            }
        }

        /// <summary>
        /// These forwarding helpers are the same as those in CNBDataMananger, so keys here share
        /// one prefs store with that class.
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
