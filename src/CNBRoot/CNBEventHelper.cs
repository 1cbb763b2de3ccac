using CNBData;

namespace CNBRoot
{
    /// <summary>
    /// App-wide analytics hooks, set up once at start: the day counters, and no-ads changes.
    /// </summary>
    public class CNBEventHelper : Singleton<CNBEventHelper>
    {
        public void InitEvent()
        {
            CNBDataMananger data = CNBDataMananger.Instance;
            Singleton<EventLogger>.Instance.LogEvent("app_start", "game_day_" + data.GameDay, "install_day_" + data.ReallyInstallDay);
            data.OnNoAdStatuChange += delegate(bool isNoAds)
            {
                Singleton<EventLogger>.Instance.LogEvent("no_ads", "status", isNoAds.ToString());
            };
        }
    }
}
