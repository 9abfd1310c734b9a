// Stand-in for the project's AdMob wrapper (GoogleAds): no ad is shown; rewarded views are reported watched.
using System;
using UnityEngine;

namespace BeldeVia
{
    public class GoogleAds
    {
        private static GoogleAds mInstance;

        public static Action openVideoAdFail;
        public static Action watchVideoAdGetReward;
        public static Action getRewardUIDisplay;

        public static GoogleAds Instance
        {
            get
            {
                if (mInstance == null) mInstance = new GoogleAds();
                return mInstance;
            }
        }

        /// <summary>Rewarded video: the view counts as watched (reward, then its display).</summary>
        public void ShowRewardBasedVideo()
        {
            Debug.Log("GoogleAds: rewarded video (no video) watched");
            if (watchVideoAdGetReward != null) watchVideoAdGetReward();
            if (getRewardUIDisplay != null) getRewardUIDisplay();
        }

        public void ShowInterstitial()
        {
            Debug.Log("GoogleAds: interstitial (not shown)");
        }
    }
}
