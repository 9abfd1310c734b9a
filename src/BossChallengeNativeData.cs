/*
 * Keeps boss challenge progress in PlayerPrefs through static get/set helpers. It stores, per
 * level, an integral total, a count of received awards and a final-award flag, plus one week award
 * index and one stored refresh time. Per-level keys are a fixed prefix followed by the level
 * number, so level 12 uses the prefix plus "12". The current challenge level lives only in a
 * static field and is never written to PlayerPrefs. AddIntegral relies on GetIntegral or
 * SetIntegral having created the level's key first.
 */
using System;
using UnityEngine;
using LitJson;
namespace BeldeVia
{
    public static class BossChallengeNativeData
    {
        static string challengeIntegralPrefsName = "ChallengeIntergral";
        /// <summary>
        /// Starts at -1 until a level is assigned. It is held in memory only and not persisted.
        /// </summary>
        static int levelID = -1;

        public static int CurrentChallengeLevelID
        {
            get { return BossChallengeNativeData.levelID; }
            set { BossChallengeNativeData.levelID = value; }
        }




        public static int CurrentWeekAwardIndex
        {
            get
            {
                return PlayerPrefs.GetInt("CurrentWeekAwardIndex", 0);
            }
            set
            {
                PlayerPrefs.SetInt("CurrentWeekAwardIndex", value);
            }
        }

        public static DateTime RefreshIntegralTime
        {
            get
            {
                // A missing key falls back to 1970-01-01 midnight. The value is written with
                // DateTime.ToString and read back with DateTime.Parse, both in the current
                // culture's format.
                string time = PlayerPrefs.GetString("RefreshIntegralTime", new DateTime(1970, 1, 1, 0, 0, 0).ToString());
                return DateTime.Parse(time);
            }
            set
            {
                PlayerPrefs.SetString("RefreshIntegralTime", value.ToString());
            }
        }
        public static int GetIntegral(int levelID)
        {
            string KEY_NAME = challengeIntegralPrefsName + levelID.ToString();
            if (PlayerPrefs.HasKey(KEY_NAME))
            {
                return PlayerPrefs.GetInt(KEY_NAME);
            }
            // Writes 0 for a missing key so that later AddIntegral calls have a total to add to.
            PlayerPrefs.SetInt(KEY_NAME, 0);
            return 0;
        }
        public static void AddIntegral(int levelID, int intergral)
        {
            string keyName = challengeIntegralPrefsName + levelID.ToString();
            // Adds only when the key exists. With 20 stored, AddIntegral(4, 30) leaves 50. After
            // ResetIntegral(4), the same call is dropped until GetIntegral(4) or SetIntegral
            // recreates the key.
            if (PlayerPrefs.HasKey(keyName))
            {
                int te = PlayerPrefs.GetInt(keyName);
                te = te + intergral;
                PlayerPrefs.SetInt(keyName, te);
            }

        }
        public static void SetIntegral(int levelID, int integral)
        {
            string keyName = challengeIntegralPrefsName + levelID.ToString();
            PlayerPrefs.SetInt(keyName, integral);

        }
        public static int GetRecieveAwardsIndex(int levelID)
        {
            string KEY_NAME = "RecievedAwardsIndex" + levelID.ToString();
            return PlayerPrefs.GetInt(KEY_NAME, 0);
        }


        public static void AddRecieveAwardsIndex(int levelID)
        {
            string KEY_NAME = "RecievedAwardsIndex" + levelID.ToString();
            // A missing counter reads as 0, so the first call stores 1.
            int prefs = PlayerPrefs.GetInt(KEY_NAME, 0);
            prefs++;
            PlayerPrefs.SetInt(KEY_NAME, prefs);
        }

        public static void ResetIntegral(int levelID)
        {
            string KEY_NAME = challengeIntegralPrefsName + levelID.ToString();
            PlayerPrefs.DeleteKey(KEY_NAME);
        }
        public static void ResetRecieveAwardsIndex(int levelID)
        {
            string KEY_NAME = "RecievedAwardsIndex" + levelID.ToString();
            PlayerPrefs.DeleteKey(KEY_NAME);
            // Clearing the count also writes the final-award flag as 0, so both read as not
            // received afterwards.
            SetFinalAwardStatus(levelID, false);
        }
        public static bool IsRecievedFinalAward(int levelID)
        {
            int te = PlayerPrefs.GetInt("FinalAwardStatus" + levelID, 0);
            // Any nonzero stored value counts as received; SetFinalAwardStatus itself writes only
            // 1 or 0.
            if (te == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static void SetFinalAwardStatus(int levelID, bool status)
        {

            int s = status ? 1 : 0;
            PlayerPrefs.SetInt("FinalAwardStatus" + levelID, s);
        }
    }
}
