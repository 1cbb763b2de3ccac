// Stand-in for the Gift SDK rewarded video ads (GiftVideoAds): no video is ready unless a test sets one.
using System;
using GiftUnityNetwork;
using UnityEngine;

namespace GiftVideoAds
{
    public class GiftVideoAdsHelper : Singleton<GiftVideoAdsHelper>
    {
        // Test-only: set by a test to make a video ready.
        public static bool VideoReady;

        public bool IsVideoReady(string placement) => VideoReady;

        // Calls back on a later frame: watched to the end when a video was ready, else false.
        public void ShowVideo(string placement, Action<bool> onFinish)
        {
            bool watched = VideoReady;
            Debug.Log("[GiftVideoAds] video " + placement + (watched ? ": watched" : ": not ready"));
            Deferred.Later(() => onFinish(watched));
        }
    }
}
