// Stand-in for the Google Analytics plugin (GoogleAnalyticsV4): events are only logged.
using UnityEngine;

namespace BeldeVia
{
    public class GoogleAnalyticsV4
    {
        private static GoogleAnalyticsV4 mInstance;

        public static GoogleAnalyticsV4 getInstance()
        {
            if (mInstance == null) mInstance = new GoogleAnalyticsV4();
            return mInstance;
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
        {
            Debug.Log("Analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value);
        }
    }
}
