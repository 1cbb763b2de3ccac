using System;
using CNBData;

namespace CNBRoot
{
    /// <summary>
    /// Game days: the first launch on a new calendar day (local time) counts one more game day
    /// and resets the day's counters.
    /// </summary>
    public static class CNBUpdateDataHelper
    {
        private const string UNITY_CNB_LAST_ENTER_DAY = "UNITY_CNB_LAST_ENTER_DAY";

        // The local calendar day of a UTC time in milliseconds, as a day number.
        public static int DayOf(long utcMilliSeconds)
        {
            return (int)(DateTimeOffset.FromUnixTimeMilliseconds(utcMilliSeconds).LocalDateTime.Ticks / TimeSpan.TicksPerDay);
        }

        public static void UpdateGameDay()
        {
            CNBDataMananger data = CNBDataMananger.Instance;
            int today = DayOf(TimeUtils.GetCurrentUTCMilliSeconds());
            int lastDay = CNBPrefsHelper.Instance.GetValue(UNITY_CNB_LAST_ENTER_DAY, 0);
            if (today == lastDay)
            {
                data.CurReallyDayEnterGameTimes++;
            }
            else if (today > lastDay)
            {
                // The first launch ever keeps the day counters at their start value of 1.
                if (lastDay > 0)
                {
                    data.GameDay++;
                    data.ReallyInstallDay += today - lastDay;
                    data.CurReallyDayEnterGameTimes = 1;
                    data.CurDayPlayGames = 0;
                    foreach (CNBUpgradeManager.GameUpgradeType type in Enum.GetValues(typeof(CNBUpgradeManager.GameUpgradeType)))
                    {
                        data.SetCurDayFreeUpgradeTimes(type.ToString(), 0);
                    }
                }
                CNBPrefsHelper.Instance.SaveValue(UNITY_CNB_LAST_ENTER_DAY, today);
            }
        }
    }
}
