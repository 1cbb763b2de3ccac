namespace CNBData
{
    using System;
    /// <summary>
    /// Offline earnings: coins earned while the game was away, at the offline level's rate (the
    /// offline_earnings property, coins per minute), for at most MaxOfflineMinutes.
    /// </summary>
    public class CNBOfflineDataManager : Singleton<CNBOfflineDataManager>
    {
        private const string UNITY_CNB_LEAVE_TIME = "UNITY_CNB_LEAVE_TIME";
        public const long MaxOfflineMinutes = 120;

        public int OfflineCoins { get; private set; }

        // Counts the time since the game was last seen running (the last save), then restarts it.
        public void Init()
        {
            long leaveTime = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_LEAVE_TIME, 0L);
            if (leaveTime > 0)
            {
                long minutes = Math.Max(0, Math.Min((TimeUtils.GetCurrentUTCMilliSeconds() - leaveTime) / 60000, MaxOfflineMinutes));
                OfflineCoins = (int)(minutes * CNBUpgradeManager.Instance.GetProperty(CNBUpgradeManager.GameUpgradeType.offline_earnings, CNBGameData.Instance.CurOfflineLevel));
            }
            SaveLeaveTime();
        }

        public void SaveLeaveTime()
        {
            CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_LEAVE_TIME, TimeUtils.GetCurrentUTCMilliSeconds());
        }

        public bool HasOfflineCoins()
        {
            return OfflineCoins > 0;
        }

        public void CollectOfflineCoins()
        {
            CNBDataMananger.Instance.Coin += OfflineCoins;
            OfflineCoins = 0;
        }
    }
}
