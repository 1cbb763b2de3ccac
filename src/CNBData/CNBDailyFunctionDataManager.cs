namespace CNBData
{
    /// <summary>
    /// Today's counters for daily tasks and the daily gift, kept in storage and reset when a new
    /// calendar day starts (by the device clock at Init, by the server clock in SetCurrentTime).
    /// The object survives scene loads.
    /// </summary>
    public class CNBDailyFunctionDataManager : MonoSingleton<CNBDailyFunctionDataManager>
    {
        private const string UNITY_CNB_DAILY_DAY = "UNITY_CNB_DAILY_DAY";
        private const string UNITY_CNB_DAILY_SCORE = "UNITY_CNB_DAILY_SCORE";
        private const string UNITY_CNB_DAILY_PLAY_TIMES = "UNITY_CNB_DAILY_PLAY_TIMES";
        private const string UNITY_CNB_DAILY_COMPLETE_LEVELS = "UNITY_CNB_DAILY_COMPLETE_LEVELS";
        private const string UNITY_CNB_DAILY_BLAST_BALLS = "UNITY_CNB_DAILY_BLAST_BALLS";

        public void Init()
        {
            SetCurrentTime(TimeUtils.GetCurrentUTCMilliSeconds());
        }

        // Nothing reads a daily gift or task setting from the remote config.
        public void InitRemoteConfig()
        {
        }

        // utc in milliseconds. A clock behind the stored day changes nothing.
        public void SetCurrentTime(long utc)
        {
            int day = CNBRoot.CNBUpdateDataHelper.DayOf(utc);
            if (day > GetValue(UNITY_CNB_DAILY_DAY))
            {
                SaveValue(UNITY_CNB_DAILY_DAY, day);
                DailyScore = 0;
                DailyPlayTimes = 0;
                DailyCompleteLevels = 0;
                DailyBlastBalls = 0;
            }
        }

        public int DailyScore
        {
            get { return GetValue(UNITY_CNB_DAILY_SCORE); }
            set { SaveValue(UNITY_CNB_DAILY_SCORE, value); }
        }

        public int DailyPlayTimes
        {
            get { return GetValue(UNITY_CNB_DAILY_PLAY_TIMES); }
            set { SaveValue(UNITY_CNB_DAILY_PLAY_TIMES, value); }
        }

        public int DailyCompleteLevels
        {
            get { return GetValue(UNITY_CNB_DAILY_COMPLETE_LEVELS); }
            set { SaveValue(UNITY_CNB_DAILY_COMPLETE_LEVELS, value); }
        }

        public int DailyBlastBalls
        {
            get { return GetValue(UNITY_CNB_DAILY_BLAST_BALLS); }
            set { SaveValue(UNITY_CNB_DAILY_BLAST_BALLS, value); }
        }

        private void SaveValue(string key, int value)
        {
            CNBPrefsHelper.Instance.SaveValue(key, value);
        }

        private int GetValue(string key)
        {
            return CNBPrefsHelper.Instance.GetValue(key, 0);
        }
    }
}
