/*
 * Keeps fixed tuning values for ball firing, brick motion and coin bouncing, and turns loaded
 * tables into per-level numbers: brick scores and their ranges, coin and gem drop amounts, whether
 * another brick may launch, end-of-game reward multiples and Popodino row sizes. Init runs first:
 * it measures the screen, loads every table into static fields and calls PreLoadDataStartLevel,
 * which picks the rows for the current level, failure count and mode. The public getters read
 * those rows, and the private helpers at the end map a stage or type ID to a row field. Stage
 * ranges are (start, end], so a percent equal to a start belongs to the earlier stage.
 */
using System;
using System.Collections.Generic;
using CNBGameModel;
using CNBUtil;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CNBData;
using CNBView;

namespace CNBGame
{
    /// <summary>
    /// Every member is static, so the values written by Init and PreLoadDataStartLevel are shared
    /// by all callers until the next call overwrites them.
    /// </summary>
    public static class CNBGameDataSetting
    {
        public static readonly float BulletMoveUpSpeed = 80f;                                       //小球向上发射速度
        public static readonly float BaseBulletFireSpeed = 1f;                                       //基础发射速度
        public static readonly float BaseBulletFirePower = 1f;                                       //基础火力
        public static readonly float BulletLaunchSplitLinesFireSpeed = 19f;                          //小球发射路线分割点数
        public static readonly float BulletLaunchFixedFrameBaseTime = 0.0173f;                     //小球发射计算固定帧标准

        public static readonly float SmallScale = 0.97f;                                              //缩小倍数
        public static readonly float BigScale = 1.03f;                                                 //放大倍数

        public static readonly Vector2 BrickInitialLaunchSpeed = new Vector2(8, 0);                  //Brick初始发射速度
        public static readonly List<float> BrickSplitInitialAngle = new List<float> { 60, 70, 72 };      //Brick分裂时初始的角度夹角
        public static readonly float BrickAllLifeAngleVelocity = 28;                                //Brick全生命周期的旋转角度速度
        public static readonly List<float> BrickSplitInitialSpeed = new List<float> { 16.877178f, 20.376781f, 21.67023f };                            //Brick分裂出来，小球后的初始速度
        /// <summary>
        /// Each bounce speed keeps the same horizontal part, 8.15, and raises the vertical part by
        /// 3 per entry, from 21 to 30.
        /// </summary>
        public static readonly List<Vector2> BrickBouncingSpeed = new List<Vector2> { new Vector2(8.15f, 21f), new Vector2(8.15f, 24f), new Vector2(8.15f, 27f), new Vector2(8.15f, 30f) };           //Brick碰撞时速度
        public static readonly List<float> BrickFallDownGravityScale = new List<float> { 4.913611f, 5.3039484f, 5.640625f, 5.933596f };              //Brick下落重力加速度
        public static readonly List<float> BrickInitialTranslationTime = new List<float> { 0.42f, 0.90f, 1.32f, 1.80f };                              //Brick发射时的Y轴位移时间
        public static readonly float HitBrickChangeSizeTime = 0.03f;                                //砖块被打击缩放时间
        public static readonly float HitBrickChangeSize = 1.05f;                                    //砖块被打击时的缩放大小
        public static readonly List<float> BrickLaunchHeightList = new List<float>() { 0.6f, 0.8f };// 砖块发射的高度范围
        /// <summary>
        /// BrickSizeList, BrickBouncingSpeed, BrickFallDownGravityScale and
        /// BrickInitialTranslationTime each hold four entries.
        /// </summary>
        public static readonly List<float> BrickSizeList = new List<float> { 130f, 200f, 300f, 400f };//Brick各个大小,大砖块，中砖块，小砖块

        /// <summary>
        /// Not readonly: PreLoadDataStartLevel overwrites this and the next field from the row
        /// matching the current failure count, so 3 and 2 only hold until such a row is found.
        /// </summary>
        public static float BrickLaunchWaitForSecondsForLast = 3f;                                  //两个砖块发射间隔时间
        public static float BrickLaunchWaitForSecondsForLastBrickCrash = 2f;                        //上一个砖块被打碎后发射下一个砖块的时间

        /// <summary>
        /// The vertical part is 40 / tan(60°), about 40 / 1.732 ≈ 23.09, worked out once when the
        /// class is first used.
        /// </summary>
        public static readonly Vector2 CoinCollectionInitialLaunchSpeed = new Vector2(13, 40 / Mathf.Tan(60 * Mathf.Deg2Rad));              //Coin初始发射速度

        public static readonly List<Vector2> CoinCollectionBouncingSpeed = new List<Vector2> { new Vector2(20f, 30f), new Vector2(10f, 20f) };           //Coin碰撞时速度
        /// <summary>
        /// This list, the next one and CoinCollectionMaxBouncingTimes below all count five.
        /// </summary>
        public static readonly List<float> CoinCollectionBouncingSpeedPercentX = new List<float>() { .9f, .8f, .7f, .6f, .5f };
        public static readonly List<float> CoinCollectionBouncingSpeedPercentY = new List<float>() { .4f, .5f, .5f, .2f, .2f };
        public static readonly int CoinCollectionMaxBouncingTimes = 5;                              //Coin最大碰撞次数
        public static readonly float CoinCollectionExitTime = 5f;                                  //Coin退出时间（销毁时间）
        public static readonly float CoinCollectionFallDownGravityScale = 8f;                         //Coin下落重力加速度

        /// <summary>
        /// Added to each gem type's drop chance once per coin level in
        /// GetBrickSplitDropGemByPercent; at coin level 100 this adds 0.01.
        /// </summary>
        private static readonly float DropGemsAddstionProbability = 0.0001f;//额外增加的概率

        public static readonly int MaxGameRevivalTimes = 1;
        public static readonly float AfterGameRevivalGunCarriageInvincibleTime = 4f;                  //游戏复活后炮车无敌时间
        public static readonly float AfterBrickHitGunCarriageColorTwinkleTime = 1.8f;                                       //撞击炮车后闪烁时间
        public static readonly Color AfterBrickHitGunCarriageNormalColor = Color.white;
        /// <summary>
        /// Parsed from its hex string once, when the static fields are initialized.
        /// </summary>
        public static readonly Color AfterBrickHitGunCarriageChangeColor = ColorUtil.HexToColor("#D73C41E1");

        /// <summary>
        /// Multiplies the random part of each brick score; PreLoadDataStartLevel replaces it from
        /// the failure-count table, and it keeps its last value when no row matches.
        /// </summary>
        public static float CurLevelDegreeOfDifficulty = 1f;                                          //当前关卡难度系数

        public static readonly int GuideLimitTimes = 2;                                                //每局游戏引导限制次数
        public static readonly float GuideBrickGunCarriageTriggerDistance = 150f;                     //砖块碰撞到炮车的距离触发引导

        public static readonly float ResultBonusTriggerPercent = .2f;


        /// <summary>
        /// Written by Init: the height is the design height and the width is the screen width
        /// scaled by the same factor.
        /// </summary>
        public static Vector2 ScreenBorderSize;                                                         //屏幕实际大小

        /// <summary>
        /// Set by Init from the aspect ratio and used as the per-row cap in
        /// GetCurLevelPopodinoBricksCount.
        /// </summary>
        private static int oneLineMaxPopodinoCount = 9;                                   //Padinon模式下一排最大数量

        public const float PopodinoModeBrickSize = 104f;                                  //Padinon模式下砖块的大小
        

        /// <summary>
        /// Filled by Init from the level brick count table and left public for other callers.
        /// </summary>
        public static Dictionary<int, CNBLevelBrickCountControllModel> LevelBrickCountControllDic;              //各个模式下砖块关卡数量控制

        /// <summary>
        /// Raw tables loaded by Init. The two CurLevel parameter fields below hold the rows
        /// PreLoadDataStartLevel picks by game level.
        /// </summary>
        private static List<CNBSingleBrickScoreStageCountModel> SingleBrickScoreStageCountConfig;
        private static List<CNBSingleBrickScoreStageCountModel> SinglePopodinoScoreStageCountConfig;
        private static Dictionary<int, CNBSingleBrickScoreLevelParameterModel> SingleBrickScoreStageLevelParameterCountConfig;
        private static Dictionary<int, CNBSingleBrickScoreLevelParameterModel> PopodinoModeBrickScoreStageLevelParameterCountConfig;
        private static Dictionary<int, CNBPopodinoModeBrickArrangeModel> PopodinoModeBrickArrangeModelConfig;
        private static CNBSingleBrickScoreLevelParameterModel CurLevelSingleBrickScoreStageLevelParameterCountConfig;                      //当前关卡分值控制参数
        private static CNBSingleBrickScoreLevelParameterModel CurLevelPopodinoModeBrickScoreStageLevelParameterCountConfig;  //当前关卡分值控制参数

        public static CNBPopodinoModeBrickArrangeModel CurLevelPopodinoModeBrickArrangeCountConfig;                       //当前Popodino模式下的砖块排列方式

        /// <summary>
        /// Launch chance tables: the stage list gives percent ranges, and the two dictionaries are
        /// keyed by the smallBrickCount passed to the launch checks.
        /// </summary>
        private static List<CNBBrickLaunchOpportunityStageCountModel> BrickLaunchOpportunityStageCountConfig;
        private static Dictionary<int, BrickLaunchOpportunityAfterCrashBrickAppearDensityModel> BrickLaunchOpportunityAfterCrashBrickAppearDensityConfig;
        private static Dictionary<int, BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel> BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig;
        private static List<CNBBrickSplitDropCoinStageDensityModel> DropCoinStageDensityConfig;
        private static List<CNBBrickSplitDropCoinStageDensityModel> PopodinoDropCoinStageDensityConfig;
        private static List<CNBBrickSplitDropGemStageProbabilityModel> DropGemStageProbabilityConfig;
        private static Dictionary<int, CNBBrickSplitDropCoinTypeModel> DropCoinTypeConfig;
        private static Dictionary<int, CNBBrickSplitDropCoinTypeModel> PopodinoDropCoinTypeConfig;
        /// <summary>
        /// Rebuilt by PreLoadDataStartLevel; the same dictionary objects are cleared and refilled
        /// rather than replaced.
        /// </summary>
        private static Dictionary<int, CNBBrickSplitDropCoinTypeModel> MeetRequirementsDropCoinTypeModels;                          //当前满足地图条件的Coin模板
        private static Dictionary<int, CNBBrickSplitDropCoinTypeModel> MeetRequirementsDropGemTypeModels;                           //当前满足地图条件的Gem模板
        private static List<CNBCurFailTimesLevelDifficultyDynamicChangeModel> CurFailTimesLevelDifficultyDynamicChangeConfig;
        private static List<CNBGameResultRewardMultipleTypeModel> GameResultRewardMultipleTypeConfig;
        /// <summary>
        /// Stays null until a reward row's level range holds the current level;
        /// GetGameResultRewardMultipleByPercent falls back to fixed multiples while it is null.
        /// </summary>
        private static CNBGameResultRewardMultipleTypeModel MeetRequirementsGameResultRewardMultipleType;                          //当前满足地图条件的奖励模板

        /// <summary>
        /// Rebuilt by GetCurLevelPopodinoBricksCount: zero-based row index to the number of bricks
        /// in that row.
        /// </summary>
        public static Dictionary<int, int> PopodinoBallsRowData;                                                                    //Popodino模式下每列所对应的砖块数量

        public static void Init()
        {
            //初始化屏幕实际大小
            oneLineMaxPopodinoCount = Screen.height / (float)Screen.width > 2f ? 8 : 9;
            // The height-to-width check above picks 8 per row for screens taller than 2:1
            // (1080×2400 gives 2.22) and 9 otherwise (1080×1920 gives 1.78). Here, for a design
            // height of 1920 and a 2400-pixel-high screen, the factor is 1.25, so a 1080-pixel
            // width becomes 864 design units.
            float adaptationProportion = (float)Screen.height / WindowManager.GetDesignResolution().y;
            ScreenBorderSize = new Vector2((float)Screen.width / adaptationProportion, WindowManager.GetDesignResolution().y);

            //Brick数量关卡控制配置
            LevelBrickCountControllDic = CNBLevelBrickCountControllModel.GetLevelBrickCountControllModels(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBLevelBricksConfig"));

            //分值控制配置
            SingleBrickScoreStageCountConfig =CNBSingleBrickScoreStageCountModel.GetSingleBrickScoreStageCountConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBSingleBrickScoreStageCountConfig"));
            // Each table is loaded once and kept in a static field; Popodino mode has its own
            // tables for score stages, score parameters, brick arrangement, coin density and coin
            // types.
            SinglePopodinoScoreStageCountConfig = CNBSingleBrickScoreStageCountModel.GetSingleBrickScoreStageCountConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBSinglePopodinoScoreStageCountConfig"));
            SingleBrickScoreStageLevelParameterCountConfig = CNBSingleBrickScoreLevelParameterModel.GetSingleBrickScoreLevelParameterConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBSingleBrickScoreLevelParameterConfig"));
            PopodinoModeBrickScoreStageLevelParameterCountConfig = CNBSingleBrickScoreLevelParameterModel.GetSingleBrickScoreLevelParameterConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBPopodinoModeBrickScoreStageLevelParameterConfig"));
            PopodinoModeBrickArrangeModelConfig = CNBPopodinoModeBrickArrangeModel.GetCNBPopodinoModeBrickArrangeModelConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBPopodinoModeBrickArrangeModelConfig"));

            //Coin掉落控制配置
            DropCoinStageDensityConfig = CNBBrickSplitDropCoinStageDensityModel.GetBrickSplitDropCoinStageDensityConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickSplitDropCoinStageDensityConfig"));
            PopodinoDropCoinStageDensityConfig = CNBBrickSplitDropCoinStageDensityModel.GetBrickSplitDropCoinStageDensityConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBPopodinoSplitDropCoinStageDensityConfig"));
            //Gem掉落控制配置
            DropGemStageProbabilityConfig = CNBBrickSplitDropGemStageProbabilityModel.GetBrickSplitDropGemStageProbabilityConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickSplitDropGemStageProbabilityConfig"));

            //Coin类型配置
            DropCoinTypeConfig = CNBBrickSplitDropCoinTypeModel.GetBrickSplitDropCoinTypeConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickSplitDropCoinTypeConfig"));
            PopodinoDropCoinTypeConfig = CNBBrickSplitDropCoinTypeModel.GetBrickSplitDropCoinTypeConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBPopodinoSplitDropCoinTypeConfig"));

            //发射时机控制
            BrickLaunchOpportunityAfterCrashBrickAppearDensityConfig = BrickLaunchOpportunityAfterCrashBrickAppearDensityModel.GetBrickLaunchOpportunityAfterCrashBrickAppearDensityConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickLaunchOpportunityAfterCrashBrickAppearDensityConfig"));
            BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig = BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel.GetBrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig"));
            BrickLaunchOpportunityStageCountConfig = CNBBrickLaunchOpportunityStageCountModel.GetBrickLaunchOpportunityStageCountConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBBrickLaunchOpportunityStageCountConfig"));

            //游戏失败多次后玩法难度增加
            CurFailTimesLevelDifficultyDynamicChangeConfig = CNBCurFailTimesLevelDifficultyDynamicChangeModel.GetCurFailTimesLevelDifficultyDynamicChangeConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBCurFailTimesLevelDifficultyDynamicChangeConfig"));

            //游戏奖励倍数类型控制
            GameResultRewardMultipleTypeConfig = CNBGameResultRewardMultipleTypeModel.GetGameResultRewardMultipleTypeConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBGameResultRewardMultipleTypeConfig"));

            //预加载当前关卡的配置参数
            PreLoadDataStartLevel();
        }

        //预加载当前关卡的配置参数
        public static void PreLoadDataStartLevel()
        {
            // Must run after Init has loaded the tables, and again whenever the level, the failure
            // count or Popodino mode changes, since the coin and gem template sets read
            // PopodinoModeEnable at this moment. The drop getters read the sets filled here.
            FilterRequirementDropType(ref MeetRequirementsDropCoinTypeModels, CNBGameCoinCollectionLauncher.DropType.Coin);
            FilterRequirementDropType(ref MeetRequirementsDropGemTypeModels, CNBGameCoinCollectionLauncher.DropType.Gem);
            FilterRequirementGameResultMultiple();

            // Indexing by GameLevel throws KeyNotFoundException if a table has no row for that
            // level.
            CurLevelSingleBrickScoreStageLevelParameterCountConfig = SingleBrickScoreStageLevelParameterCountConfig[CNBGameData.Instance.GameLevel];
            CurLevelPopodinoModeBrickScoreStageLevelParameterCountConfig = PopodinoModeBrickScoreStageLevelParameterCountConfig[CNBGameData.Instance.GameLevel];
            CurLevelPopodinoModeBrickArrangeCountConfig = PopodinoModeBrickArrangeModelConfig[CNBGameData.Instance.GameLevel];

            // Every row is checked and nothing breaks out, so if failure ranges overlap the last
            // matching row wins; with no match the three values keep what they held before.
            // Example: with 4 failures and a row for 3 to 5, that row's waits and difficulty
            // apply.
            CurFailTimesLevelDifficultyDynamicChangeConfig.ForEach(delegate (CNBCurFailTimesLevelDifficultyDynamicChangeModel difficultyModel)
            {
                int curLevelFailTimes = CNBGameData.Instance.CurLevelPlayGameFailTimes;
                // Both failure bounds are inclusive.
                if (curLevelFailTimes >= difficultyModel.MinFailTimes && curLevelFailTimes <= difficultyModel.MaxFailTimes)
                {
                    BrickLaunchWaitForSecondsForLast = difficultyModel.BrickLaunchWaitForSecondsForLast;
                    BrickLaunchWaitForSecondsForLastBrickCrash = difficultyModel.BrickLaunchWaitForSecondsForLastBrickCrash;
                    CurLevelDegreeOfDifficulty = difficultyModel.DegreeOfDifficulty;
                }
            });
        }

        //筛选达到饿地图条件的游戏结束奖励倍数类型
        private static void FilterRequirementGameResultMultiple()
        {
            // Scans all rows without stopping, so the last row whose inclusive level range holds
            // the level is kept; when none matches, the field keeps its previous row, or null on
            // the first call.
            GameResultRewardMultipleTypeConfig.ForEach(delegate (CNBGameResultRewardMultipleTypeModel model)
            {
                int curLevel = CNBGameData.Instance.GameLevel;
                if (curLevel >= model.LevelMin && curLevel <= model.LevelMax)
                {
                    MeetRequirementsGameResultRewardMultipleType = model;
                }
            });
        }

        //筛选达到掉落地图条件的Coin或Gem模板
        private static void FilterRequirementDropType(ref Dictionary<int, CNBBrickSplitDropCoinTypeModel> requirementModels, CNBGameCoinCollectionLauncher.DropType type)
        {
            // Takes the field by ref so that on first use a new dictionary is stored back into it;
            // after that the same object is emptied.
            if (requirementModels == null)
            {
                requirementModels = new Dictionary<int, CNBBrickSplitDropCoinTypeModel>();
            }
            else
            {
                requirementModels.Clear();
            }
            Dictionary<int, CNBBrickSplitDropCoinTypeModel> CurDropCoinTypeConfig = DropCoinTypeConfig;
            // The mode is read now, so the templates stay tied to the mode active when
            // PreLoadDataStartLevel ran.
            if (CNBPopodinoModeManager.Instance.PopodinoModeEnable)
            {
                CurDropCoinTypeConfig = PopodinoDropCoinTypeConfig;
            }
            foreach (var model in CurDropCoinTypeConfig)
            {
                CNBBrickSplitDropCoinTypeModel modelValue = model.Value;
                // A template qualifies when its type matches and its EffectiveCondition level has
                // been reached: at level 5, condition 5 qualifies and 6 does not. Add throws if
                // two qualifying templates share an ID.
                if (modelValue.DropType == type && modelValue.EffectiveCondition <= CNBGameData.Instance.GameLevel)
                {
                    requirementModels.Add(modelValue.ID, modelValue);
                }
            }
        }

        //获取Brick单个分值
        public static float GetSingleBrickScoreByPercent(int curBrickCount, int maxBrickCount)
        {
            // The first brick skips the stages and scores the level, at least 1; this also keeps
            // percent 0 out of the stage lookup, since no (start, end] range starting at 0
            // includes it.
            if (curBrickCount == 1)
            {
                return Mathf.Max(CNBGameData.Instance.GameLevel, 1);
            }
            // Reloads only the stage table if Init has not filled it; the per-level parameter row
            // still comes from PreLoadDataStartLevel.
            if (SingleBrickScoreStageCountConfig == null)
            {
                SingleBrickScoreStageCountConfig = CNBSingleBrickScoreStageCountModel.GetSingleBrickScoreStageCountConfig(CNBDivideGroupManager.Instance.AdjustResourcePath("CNBSingleBrickScoreStageCountConfig"));
            }

            float score = (float)0;
            // Maps the brick position to 0..1: the 3rd of 5 bricks gives (3−1)/(5−1) = 0.5, and
            // the last brick gives 1.
            float percent = (float)((curBrickCount - 1) * 1f / (maxBrickCount - 1));
            Debug.Log("[GameDataSetting] GetSingleBrickScoreByPercent : curBrickCount -> " + curBrickCount + "; maxBrickCount ->" + maxBrickCount + "; percent -> " + percent);

            SingleBrickScoreStageCountConfig.ForEach(delegate (CNBSingleBrickScoreStageCountModel model)
            {
                // Example: fire speed 2, fire power 3, stage parameters 0.5 and 1 and level
                // parameter 10 give min 30 and max 60; with difficulty 1.2 the draw lies in 36..72
                // and is floored at the level. If no stage range holds the percent, the score
                // stays 0.
                if (percent > model.StartPercent && percent <= model.EndPercent)
                {
                    Vector3 values = GetSingleBrickScoreLevelParameterCurStageDensity(model.ID, CurLevelSingleBrickScoreStageLevelParameterCountConfig);
                    float SigleBrickScoreParameter1 = values.x;
                    float SigleBrickScoreParameter2 = values.y;
                    float SigleBrickScorenLevelParameter = values.z;
                    Debug.Log("[GameDataSetting] GetSingleBrickScoreByPercent : Parameter1 -> " + SigleBrickScoreParameter1 + "; Parameter2 -> " + SigleBrickScoreParameter2 + "; Parameter2 -> " + SigleBrickScorenLevelParameter);
                    float min = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter1 * SigleBrickScorenLevelParameter;
                    float max = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter2 * SigleBrickScorenLevelParameter;
                    Debug.Log("[GameDataSetting] GetSingleBrickScoreByPercent : min -> " + min + "; max -> " + max);
                    score = Mathf.Max((float)Mathf.Max(CNBGameData.Instance.GameLevel, 1), CurLevelDegreeOfDifficulty * UnityEngine.Random.Range(min, max));
                }
            });
            Debug.Log("[GameDataSetting] GetSingleBrickScoreByPercent : score -> " + score);
            return score;
        }

        //获取Brick单个分值范围
        public static Vector2 GetMinAndMaxSingleBrickScoreAtCurLevel()
        {
            // Reports bounds without randomness or difficulty: the low end is the level itself and
            // the high end is the largest stage's fire speed × fire power × second parameter ×
            // level parameter, never below the level. Unlike the per-brick score, the low end is
            // not raised to 1 at level 0.
            float minScore = CNBGameData.Instance.GameLevel;
            float maxScore = minScore;
            SingleBrickScoreStageCountConfig.ForEach(delegate (CNBSingleBrickScoreStageCountModel model)
            {
                Vector3 values = GetSingleBrickScoreLevelParameterCurStageDensity(model.ID, CurLevelSingleBrickScoreStageLevelParameterCountConfig);
                float SigleBrickScoreParameter2 = values.y;
                float SigleBrickScorenLevelParameter = values.z;
                float max = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter2 * SigleBrickScorenLevelParameter;
                float tempMaxScore = Mathf.Max(CNBGameData.Instance.GameLevel, max);
                if (tempMaxScore > maxScore)
                {
                    maxScore = tempMaxScore;
                }
            });
            return new Vector2(minScore, maxScore);
        }

        //获取砖块分解掉落的Coin个数
        public static int GetBrickSplitDropCoinTotalValueByPercent(float percent)
        {
            // Coin amounts scale with the upgrade value raised by the cannon's Coins percent: an
            // upgrade value of 10 with Coins 20 gives 10 × 1.2 = 12. The cannon lookup throws if
            // the current index is not in CannonConditionDic.
            float curCoinPropertyValue = CNBUpgradeManager.Instance.CurCoinProperty() * (1 + CNBSkinManager.Instance.CannonConditionDic[CNBDataMananger.Instance.CurrentCannonIDIndex].Coins * 0.01f);

            float lastOutPutValue = 0;
            CNBBrickSplitDropCoinStageDensityModel model;
            // Only the stage table switches with Popodino mode here; the template set was already
            // chosen by PreLoadDataStartLevel.
            List<CNBBrickSplitDropCoinStageDensityModel> CurDropCoinStageDensityConfig = DropCoinStageDensityConfig;
            if(CNBPopodinoModeManager.Instance.PopodinoModeEnable)
            {
                CurDropCoinStageDensityConfig = PopodinoDropCoinStageDensityConfig;
            }
            for (int i = 0; i < CurDropCoinStageDensityConfig.Count; i++)
            {
                model = CurDropCoinStageDensityConfig[i];
                // The stage loop does not break, so if stage ranges overlapped, a later stage
                // would draw again and overwrite the amount.
                if (model.StartPercent < percent && percent <= model.EndPercent)
                {
                    int curLevelTotalDropCoinDesity = 0;
                    foreach (var coinTemplate in MeetRequirementsDropCoinTypeModels)
                    {
                        CNBBrickSplitDropCoinTypeModel coinModel = coinTemplate.Value;
                        curLevelTotalDropCoinDesity += GetDropCoinTypeCurStageDensity(coinModel.ID, model);
                    }
                    Debug.Log("[GameDataSetting] BrickSplitDropCoins : curLevelTotalDropCoinDesity -> " + curLevelTotalDropCoinDesity);

                    // A new System.Random is made on every call, seeded from a new Guid so that
                    // calls close together in time draw apart.
                    System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
                    // Weighted pick over the templates in dictionary order: densities 5, 3 and 2
                    // give a total of 10 and a draw in 0..9; a draw of 6 passes the running sum 5,
                    // stops at 8 and picks the second template. With a total of 0, Next(0, 0)
                    // returns 0, no template passes and the result stays 0.
                    int randomValue = random.Next(0, curLevelTotalDropCoinDesity);
                    int totalCoinConditionValue = 0;
                    foreach (var coinTemplate in MeetRequirementsDropCoinTypeModels)
                    {
                        CNBBrickSplitDropCoinTypeModel coinModel = coinTemplate.Value;
                        // The amount is the smaller of the template's min and max lines at the
                        // current coin value: with min 2 + 12 × 0.5 = 8 and max 3 + 12 × 1 = 15,
                        // the amount is 8.
                        float idValue = Mathf.Min(coinModel.DropCountMinBase + curCoinPropertyValue * coinModel.DropCountMinMagnification, coinModel.DropCountMaxBase + curCoinPropertyValue * coinModel.DropCountMaxMagnification);
                        int singleCoinDesity = GetDropCoinTypeCurStageDensity(coinModel.ID, model);
                        totalCoinConditionValue += singleCoinDesity;
                        if (randomValue < totalCoinConditionValue)
                        {
                            lastOutPutValue = idValue;
                            break;
                        }
                    }
                }
            }
            Debug.Log("[GameDataSetting] BrickSplitDropCoins : coins -> " + lastOutPutValue);
            // The cast drops any fraction, so 8.7 becomes 8.
            return (int)lastOutPutValue;
        }

        //砖块消失后是否能发射下一个砖块
        public static bool CanLaunchBrickAfterBrickSmallBrick(int smallBrickCount, float percent)
        {
            // With no small bricks the next brick may always launch. Otherwise the stage holding
            // percent gives a chance read from the row keyed by smallBrickCount; a missing key
            // throws, and if no stage holds percent the answer is false.
            bool canLaunch = false;
            if (smallBrickCount > 0)
            {
                BrickLaunchOpportunityStageCountConfig.ForEach(delegate (CNBBrickLaunchOpportunityStageCountModel stageCountModel)
                {
                    if (percent > stageCountModel.StartPercent && percent <= stageCountModel.EndPercent)
                    {
                        float density = GetBrickLaunchOpportunityAfterCrashBrickAppearCurStageDensity(stageCountModel.ID, BrickLaunchOpportunityAfterCrashBrickAppearDensityConfig[smallBrickCount]);
                        // Random.Range(0f, 1f) can return either end, so a chance of 1 always
                        // launches and a chance of 0 launches only on an exact 0 draw.
                        canLaunch = UnityEngine.Random.Range((float)0, (float)1) <= density;
                    }
                });
            }
            else
            {
                canLaunch = true;
            }
            return canLaunch;
        }

        //在砖块超时未碰撞下，砖块是否能发射
        public static bool CanLaunchBrickNotCrashBrickInTime(int smallBrickCount)
        {
            // Same rule without stages: a count of 0 always allows a launch; otherwise there is
            // one roll against that count's Density, and a missing count throws.
            bool canLaunch = false;
            if (smallBrickCount > 0)
            {
                float density = BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig[smallBrickCount].Density;
                canLaunch = UnityEngine.Random.Range((float)0, (float)1) <= density;
            }
            else
            {
                canLaunch = true;
            }
            return canLaunch;
        }

        //返回游戏最终奖励倍数
        public static Vector2 GetGameResultRewardMultipleByPercent(bool hasLevelUp)
        {
            // The pair is (video multiple, diamond multiple); 2 and 4 are returned when the
            // matching switch is off or no reward row was picked.
            float curVideoMultiple = 2;
            float curDiamondMultiple = 4;

            if (!CNBGlobalFunctionSwitchManager.Instance.GameOverMultipleRewardSwotch && !hasLevelUp)
            {
                return new Vector2(2, 4);
            }
            if (!CNBGlobalFunctionSwitchManager.Instance.LevelUpMultipleRewardSwotch && hasLevelUp)
            {
                return new Vector2(2, 4);
            }

            CNBGameResultRewardMultipleTypeModel model = MeetRequirementsGameResultRewardMultipleType;
            if (model != null)
            {
                // A level-up takes the row's fixed pair; otherwise one index is drawn by weight
                // and used for both fail lists, so those lists need at least as many entries as
                // Weight.
                if (hasLevelUp)
                {
                    curVideoMultiple = model.LevelUpVideoMultiple;
                    curDiamondMultiple = model.LevelUpDiamondMultiple;
                }
                else
                {
                    Dictionary<string, float> randomDic = new Dictionary<string, float>();
                    string weightLog = string.Empty;
                    for (int i = 0; i < model.Weight.Count; i++)
                    {
                        float weightValue = model.Weight[i];
                        // Weights are keyed by their index as a string so that the returned key
                        // can be parsed back into an index: weights 1, 3 and 6 register keys "0",
                        // "1" and "2".
                        randomDic.Add(i.ToString(), weightValue);
                        weightLog += weightValue + "-";
                    }

                    Debug.Log("[GameDataSetting] GameResultRewardMultiple : weight -> " + weightLog);
                    string grab = CNBHitTarggetByWeightUtil.Grab(randomDic, "0");
                    Debug.Log("[GameDataSetting] GameResultRewardMultiple : grab -> " + grab);      //返回一个String 0,1,2
                    // int.Parse throws if the returned key is not a number.
                    int weight = int.Parse(grab);
                    curVideoMultiple = model.FailLevelUpVideoMultiple[weight];
                    curDiamondMultiple = model.FailLevelUpDiamondMultiple[weight];
                }
            }

            Vector2 multipleValue = new Vector2(curVideoMultiple, curDiamondMultiple);
            Debug.Log("[GameDataSetting] GameResultRewardMultiple : multiple value  -> " + multipleValue);
            return multipleValue;
        }

        //重写获取砖块分解掉落的Gem的个数
        public static List<float> GetBrickSplitDropGemByPercent(float percent)
        {
            // Same coin value as in GetBrickSplitDropCoinTotalValueByPercent, used here to size
            // each gem drop.
            float curCoinPropertyValue = CNBUpgradeManager.Instance.CurCoinProperty() * (1 + CNBSkinManager.Instance.CannonConditionDic[CNBDataMananger.Instance.CurrentCannonIDIndex].Coins * 0.01f);

            List<float> gmes = new List<float>();
            string logStr = string.Empty;
            // Unlike coins, every gem template gets its own roll, so one call can return no gems
            // or several amounts, one per hit.
            DropGemStageProbabilityConfig.ForEach(delegate (CNBBrickSplitDropGemStageProbabilityModel dropGemStageProbabilityModel)
            {
                if (dropGemStageProbabilityModel.StartPercent < percent && percent <= dropGemStageProbabilityModel.EndPercent)
                {
                    foreach (var gemTemplate in MeetRequirementsDropGemTypeModels)
                    {
                        CNBBrickSplitDropCoinTypeModel gemModel = gemTemplate.Value;
                        // A stage chance of 0.05 at coin level 200 becomes 0.05 + 200 × 0.0001 =
                        // 0.07.
                        float probability = GetDropGemTypeCurStageProbability(gemModel.ID, dropGemStageProbabilityModel) + CNBGameData.Instance.CurCoinLevel * DropGemsAddstionProbability;
                        bool hit = CNBHitTarggetByWeightUtil.Grab(probability);
                        UnityEngine.Debug.Log("[GameDataSetting] BrickSplitDropGems : gem type -> " + gemModel.ID + "; probability -> " + probability + "; grab -> " + hit);
                        if (hit)
                        {
                            float singleCoinValue = Mathf.Min(gemModel.DropCountMinBase + curCoinPropertyValue * gemModel.DropCountMinMagnification, gemModel.DropCountMaxBase + curCoinPropertyValue * gemModel.DropCountMaxMagnification);
                            gmes.Add(singleCoinValue);
                            logStr += singleCoinValue + "-";
                        }
                    }
                }
            });
            UnityEngine.Debug.Log("[GameDataSetting] BrickSplitDropGems : gems  -> " + logStr);
            return gmes;
        }


        #region 单分值玩法数值计算
        //在一排中随机Part分解分数
        public static float GetSinglePopodinoScoreByPart(int part)
        {
            float score = 0f;

            // The part is used directly as the stage ID, so parts outside 1 to 4 give zero
            // parameters, a zero min and max, and a score from the level-based floor alone.
            Vector3 values = GetSingleBrickScoreLevelParameterCurStageDensity(part, CurLevelPopodinoModeBrickScoreStageLevelParameterCountConfig);
            float SigleBrickScoreParameter1 = values.x;
            float SigleBrickScoreParameter2 = values.y;
            float SigleBrickScorenLevelParameter = values.z;
            float min = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter1 / 2f * SigleBrickScorenLevelParameter;
            float max = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter2 / 2f * SigleBrickScorenLevelParameter;
            // Random.Range's int upper bound is exclusive, so the level-based floor is drawn from
            // level−2 to level+2. The final result is never below 1. Popodino scores use half the
            // stage parameters.
            score = Mathf.Max(UnityEngine.Random.Range(CNBGameData.Instance.GameLevel - 2, CNBGameData.Instance.GameLevel + 3), CurLevelDegreeOfDifficulty * UnityEngine.Random.Range(min, max), 1);

            return score;
        }
        //在一排中获取随机到的Part值
        public static int GetSinglePopodinoPartByPercent(int curBrickCount, int maxBrickCount)
        {
            // Returns a stage ID from the Popodino stage table, or 1 when no range holds the
            // percent.
            int part = 1;

            // The first brick is counted as the second so its percent is above 0 and can fall in a
            // stage: with 5 bricks, bricks 1 and 2 both give 0.25.
            if (curBrickCount == 1)
            {
                curBrickCount += 1;
            }
            float percent = (float)((curBrickCount - 1) * 1f / (maxBrickCount - 1));

            // No break: if ranges overlapped, the last matching row's ID would be kept.
            SinglePopodinoScoreStageCountConfig.ForEach(delegate (CNBSingleBrickScoreStageCountModel model)
            {
                if (percent > model.StartPercent && percent <= model.EndPercent)
                {
                    part = model.ID;
                }
            });

            return part;
        }
        //获取Brick单个分值范围
        public static Vector2 GetMinAndMaxPopodinoModeBrickScoreAtCurLevel()
        {
            // Same bounds as GetMinAndMaxSingleBrickScoreAtCurLevel but with the Popodino
            // parameter row and the second parameter halved; the stage IDs come from
            // SingleBrickScoreStageCountConfig.
            float minScore = CNBGameData.Instance.GameLevel;
            float maxScore = minScore;
            SingleBrickScoreStageCountConfig.ForEach(delegate (CNBSingleBrickScoreStageCountModel model)
            {
                Vector3 values = GetSingleBrickScoreLevelParameterCurStageDensity(model.ID, CurLevelPopodinoModeBrickScoreStageLevelParameterCountConfig);
                float SigleBrickScoreParameter2 = values.y;
                float SigleBrickScorenLevelParameter = values.z;
                float max = CNBGameData.Instance.CurFireSpeed * CNBGameData.Instance.CurFirePower * SigleBrickScoreParameter2 / 2f * SigleBrickScorenLevelParameter;
                float tempMaxScore = Mathf.Max(CNBGameData.Instance.GameLevel, max);
                if (tempMaxScore > maxScore)
                {
                    maxScore = tempMaxScore;
                }
            });
            return new Vector2(minScore, maxScore);
        }
        #endregion

        #region Popodino模式数值计算
        //获取当前关卡一组砖块的总数量
        public static int GetCurLevelPopodinoBricksCount()
        {
            // Clears and refills PopodinoBallsRowData so it holds only the current level's rows;
            // the returned total is their sum, so 3 rows give 1 + 2 + 3 = 6.
            if (PopodinoBallsRowData == null)
            {
                PopodinoBallsRowData = new Dictionary<int, int>();
            }
            else
            {
                PopodinoBallsRowData.Clear();
            }

            int curLevelTurnPopodinoCount = 0;
            for (int i = 0, iMax = CurLevelPopodinoModeBrickArrangeCountConfig.Row; i < iMax; i++)
            {
                int turnIndex = i + 1;
                // Rows grow by one brick up to the cap, and each restart at a multiple of 10
                // begins one higher. With 9 per row: row 1 gives 1 % 10 + 0 = 1, row 8 gives 8,
                // row 9 gives 9 + 1 = 10 capped to 9, row 10 gives 0 + 1 = 1, row 11 gives 2, row
                // 20 gives 0 + 2 = 2.
                int curTrunCount = Mathf.Min(turnIndex % (oneLineMaxPopodinoCount + 1) + Mathf.FloorToInt((float)turnIndex / oneLineMaxPopodinoCount), oneLineMaxPopodinoCount);
                curLevelTurnPopodinoCount += curTrunCount;
                PopodinoBallsRowData.Add(i, curTrunCount);
            }
            return curLevelTurnPopodinoCount;
        }
        #endregion

        #region 模板数据处理
        //Gem掉落权重的调整
        private static float GetDropGemTypeCurStageProbability(int id, CNBBrickSplitDropGemStageProbabilityModel model)
        {
            // Maps gem template IDs 101 to 104 onto the stage row's four chance fields; any other
            // ID gets 0, so only the coin-level bonus can make it drop.
            float probabilityValue = 0;
            if (id == 101)
            {
                probabilityValue = model.DropGemType1;
            }
            else if (id == 102)
            {
                probabilityValue = model.DropGemType2;
            }
            else if (id == 103)
            {
                probabilityValue = model.DropGemType3;
            }
            else if (id == 104)
            {
                probabilityValue = model.DropGemType4;
            }
            return probabilityValue;
        }

        //Coin掉落数量的调整
        private static int GetDropCoinTypeCurStageDensity(int id, CNBBrickSplitDropCoinStageDensityModel model)
        {
            // Maps coin template IDs 1 to 7 onto the stage row's density fields; any other ID gets
            // density 0, so it adds nothing to the total and is never picked.
            int densityValue = 0;
            if (id == 1)
            {
                densityValue = model.DropCoinType1;
            }
            else if (id == 2)
            {
                densityValue = model.DropCoinType2;
            }
            else if (id == 3)
            {
                densityValue = model.DropCoinType3;
            }
            else if (id == 4)
            {
                densityValue = model.DropCoinType4;
            }
            else if (id == 5)
            {
                densityValue = model.DropCoinType5;
            }
            else if (id == 6)
            {
                densityValue = model.DropCoinType6;
            }
            else if (id == 7)
            {
                densityValue = model.DropCoinType7;
            }
            return densityValue;
        }

        //分值控制的调整
        private static Vector3 GetSingleBrickScoreLevelParameterCurStageDensity(int id, CNBSingleBrickScoreLevelParameterModel model)
        {
            // Returns (first parameter, second parameter, level parameter) for stage IDs 1 to 4;
            // any other ID leaves the first two at 0 while the level parameter is still filled.
            float parameter1 = 0, parameter2 = 0;
            if (id == 1)
            {
                parameter1 = model.S1_P1;
                parameter2 = model.S1_P2;
            }
            else if (id == 2)
            {
                parameter1 = model.S2_P1;
                parameter2 = model.S2_P2;
            }
            else if (id == 3)
            {
                parameter1 = model.S3_P1;
                parameter2 = model.S3_P2;
            }
            else if (id == 4)
            {
                parameter1 = model.S4_P1;
                parameter2 = model.S4_P2;
            }
            return new Vector3(parameter1, parameter2, model.LevelParameter);
        }

        //发射控制后的密度调整
        private static float GetBrickLaunchOpportunityAfterCrashBrickAppearCurStageDensity(int id, BrickLaunchOpportunityAfterCrashBrickAppearDensityModel model)
        {
            // Maps stage IDs 1 to 4 onto the row's chance fields; any other ID gives 0, which
            // launches only on an exact 0 draw.
            float density = 0;
            if (id == 1)
            {
                density = model.S1_Density;
            }
            else if (id == 2)
            {
                density = model.S2_Density;
            }
            else if (id == 3)
            {
                density = model.S3_Density;
            }
            else if (id == 4)
            {
                density = model.S4_Density;
            }
            return density;
        }

        #endregion
    }
}
