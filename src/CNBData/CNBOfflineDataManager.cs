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
        private const long MaxOfflineMinutes = 120;

        public int OfflineCoins { get; private set; }

        // Counts the time since the game was last seen running (the last save; none on the first
        // launch), then restarts it.
        public void Init()
        {
            long now = TimeUtils.GetCurrentUTCMilliSeconds();
            long minutes = Math.Min((now - CNBPrefsHelper.Instance.GetValue(UNITY_CNB_LEAVE_TIME, now)) / 60000, MaxOfflineMinutes);
            OfflineCoins = (int)(minutes * CNBUpgradeManager.Instance.CurProperty(CNBUpgradeManager.GameUpgradeType.offline_earnings));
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
