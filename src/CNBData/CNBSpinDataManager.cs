namespace CNBData
{
    using System;
    using System.Collections.Generic;
    using CNBUtil;
    using CNBViewMap;
    /// <summary>
    /// The lucky spin: its contents from the spin table and one free spin per cool-down.
    /// </summary>
    public class CNBSpinDataManager : Singleton<CNBSpinDataManager>
    {
        // The names are the ContentType text of the spin table.
        public enum SpinContentType
        {
            double_coins,
            double_fire_speed,
            magnet_force,
            coins,
            diamonds
        }

        private const string UNITY_CNB_LAST_SPIN_TIME = "UNITY_CNB_LAST_SPIN_TIME";
        public const long SpinCoolDownSeconds = 4 * 3600;

        public List<CNBMapContentModel> SpinContentList { get; private set; }

        public void Init()
        {
            SpinContentList = CNBMapContentModel.GetMapContentConfig();
        }

        private long LastSpinTime
        {
            get { return CNBPrefsHelper.Instance.GetValue(UNITY_CNB_LAST_SPIN_TIME, 0L); }
            set { CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_LAST_SPIN_TIME, value); }
        }

        public long SpinRemainSeconds()
        {
            long passed = (TimeUtils.GetCurrentUTCMilliSeconds() - LastSpinTime) / 1000;
            return Math.Max(0, SpinCoolDownSeconds - passed);
        }

        public bool SpinIsReady()
        {
            return SpinRemainSeconds() == 0;
        }

        /// <summary>
        /// Picks a content by weight (the special weights on the very first spin), grants it and
        /// starts the cool-down. Boost counts are hours.
        /// </summary>
        public CNBMapContentModel Spin()
        {
            bool special = LastSpinTime == 0;
            Dictionary<string, float> weightDic = new Dictionary<string, float>();
            for (int i = 0; i < SpinContentList.Count; i++)
            {
                weightDic.Add(i.ToString(), special ? SpinContentList[i].WeightSpecial : SpinContentList[i].WeightNormal);
            }
            CNBMapContentModel content = SpinContentList[int.Parse(CNBHitTarggetByWeightUtil.Grab(weightDic, "0"))];
            LastSpinTime = TimeUtils.GetCurrentUTCMilliSeconds();
            var additionManager = CNBTimeLimitAdditionFunctionManager.Instance;
            switch (content.ContentType)
            {
                case SpinContentType.double_coins:
                    additionManager.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.Coins, content.Count, false);
                    break;
                case SpinContentType.double_fire_speed:
                    additionManager.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.FireSpeed, content.Count, false);
                    break;
                case SpinContentType.magnet_force:
                    additionManager.AddAdditionFunctionTime(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce, content.Count, false);
                    break;
                case SpinContentType.coins:
                    CNBDataMananger.Instance.Coin += (int)content.Count;
                    break;
                case SpinContentType.diamonds:
                    CNBDataMananger.Instance.Diamond += (int)content.Count;
                    break;
            }
            return content;
        }
    }
}
