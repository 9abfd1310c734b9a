// Stand-in for the project's video-ad wrapper over Unity Ads: no video is shown, the view is reported finished
// (a test's own call may make it report none ready and failed).
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
    public abstract class AdsManager
    {
        private static AdsManager mInstance;

        public static AdsManager Instance
        {
            get
            {
                if (mInstance == null) mInstance = new UnityAdsManager();
                return mInstance;
            }
        }

        /// <summary>Shows a video ad and reports how the view ended.</summary>
        public abstract void ShowAdPlacement(Action<ShowResult> callback);
    }

    public class UnityAdsManager : AdsManager
    {
        /// <summary>Placement to show ("rewardedVideo").</summary>
        public static string zoneId;

        /// <summary>For tests only: no video is ready, and a view reports Failed.</summary>
        public static bool FailForTest;

        public bool CanShow
        {
            get { return !FailForTest; }
        }

        public override void ShowAdPlacement(Action<ShowResult> callback)
        {
            ShowResult result = FailForTest ? ShowResult.Failed : ShowResult.Finished;
            Debug.Log("Ads: placement " + zoneId + " (no video) -> " + result);
            if (callback != null) callback(result);
        }
    }
}
