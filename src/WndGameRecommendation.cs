/*
 * A window that promotes another game and appears at most once per calendar day. ShowOnceADay
 * compares today with a date stored in PlayerPrefs as three integers, shows the window if they
 * differ or no date is stored, and then stores today. Clicking the go sprite or the download
 * button opens a store page through Application.OpenURL, and the close button hides the window.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndGameRecommendation : Window<WndGameRecommendation>
    {
        /// <summary>
        /// 游戏推荐窗口
        /// </summary>
        public override string PrefabName
        {
            get { return "WndGameRecommendation"; }
        }

        protected override void OnClicked(UnityEngine.GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Sprite_Go":
                case "Button_DownLoad":
                    OpenURL();
                    break;
                case "Button_Close":
                    Hide();
                    break;
            }
        }

        public void ShowOnceADay()
        {
            if (HaveDateRecord())
            {
                // A difference of 0 days means the window was already shown today. A stored date
                // that lies in the future gives a negative count, so the window still shows.
                if ((System.DateTime.Today - GetRecordDate()).Days == 0)
                {
                    return;
                }
            }
            // Opens the window on first use and otherwise just shows the existing one.
            if (!Window<WndGameRecommendation>.Exist)
            {
                Open(true);
            }
            else
            {
                Show();
            }
            // Today's date is saved after showing, so any later call on the same day returns
            // early.
            RecordDate(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
        }

        private void OpenURL()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelreNix.BeldeViaGoogleBilling&hl=en");
        }

        private void RecordDate(int year, int month, int day)
        {
            PlayerPrefs.SetInt("GameRecommendationYear", year);
            PlayerPrefs.SetInt("GameRecommendationMonth", month);
            PlayerPrefs.SetInt("GameRecommendationDay", day);
        }

        private System.DateTime GetRecordDate()
        {
            int year = PlayerPrefs.GetInt("GameRecommendationYear");
            int month = PlayerPrefs.GetInt("GameRecommendationMonth");
            int day = PlayerPrefs.GetInt("GameRecommendationDay");

            // DateTime rejects out-of-range values, so this needs valid stored numbers; it is only
            // called after HaveDateRecord confirms that all three keys exist.
            return new System.DateTime(year, month, day);
        }

        /// <summary>
        /// All three keys must be present; a partial record counts as no record.
        /// </summary>
        private bool HaveDateRecord()
        {
            return PlayerPrefs.HasKey("GameRecommendationYear")
                && PlayerPrefs.HasKey("GameRecommendationMonth")
                && PlayerPrefs.HasKey("GameRecommendationDay");
        }
    }
}
