namespace CNBData
{
    using System;
    /// <summary>
    /// The interstitial after the level-up screen. No interstitial is ever ready, so it calls
    /// back at once.
    /// </summary>
    public class CNBADShowManager : Singleton<CNBADShowManager>
    {
        public void CheckUpgradeAd(Action onFinish)
        {
            onFinish();
        }
    }
}
