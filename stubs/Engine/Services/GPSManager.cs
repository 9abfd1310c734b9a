// Stand-in for the project's Google Play Games wrapper (GPSManager): signs in as the local player; cloud save is a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace BeldeVia
{
    public class GPSManager
    {
        public const string CloudFileName = "CloudSave.txt";

        private static GPSManager mInstance;
        // Shared by every instance (callers reach it both as GPSManager.Instance and Singleton<GPSManager>.Instance).
        private static bool mConnected;

        public static GPSManager Instance
        {
            get
            {
                if (mInstance == null) mInstance = new GPSManager();
                return mInstance;
            }
        }

        public bool IsConnectedToGoogleServices
        {
            get { return mConnected; }
        }

        public void ConnectToGoogleServices()
        {
            mConnected = true;
            Debug.Log("GPS: signed in as the local player");
        }

        public void ExitToGoogleServices()
        {
            mConnected = false;
            Debug.Log("GPS: signed out");
        }

        /// <summary>False when not signed in (the caller then signs in).</summary>
        public bool ShowAchievement()
        {
            Debug.Log("GPS: achievements" + (mConnected ? "" : " (not signed in)"));
            return mConnected;
        }

        public bool ShowLeaderboard()
        {
            Debug.Log("GPS: leaderboard" + (mConnected ? "" : " (not signed in)"));
            return mConnected;
        }

        public void SendScoreToLeaderboard(int score)
        {
            Debug.Log("GPS: leaderboard score " + score + (mConnected ? "" : " (not signed in, dropped)"));
        }

        /// <summary>
        /// Save copies the game's save (the PlayerPrefs file) to CloudSave.txt beside it; load copies it back into
        /// PlayerPrefs. False when not signed in or nothing could be copied.
        /// </summary>
        public bool OpenSavedGameToSaveOrLoad(bool save)
        {
            if (!mConnected) return false;
            string prefsPath = PrefsPath();
            string cloudPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prefsPath)), CloudFileName);
            try
            {
                if (save)
                {
                    PlayerPrefs.Save();
                    File.Copy(prefsPath, cloudPath, true);
                    Debug.Log("GPS: game saved to " + cloudPath);
                    return true;
                }
                if (!File.Exists(cloudPath))
                {
                    Debug.Log("GPS: no cloud save at " + cloudPath);
                    return false;
                }
                Dictionary<string, string> values = ReadPrefsFile(cloudPath);
                PlayerPrefs.DeleteAll();
                foreach (KeyValuePair<string, string> pair in values)
                {
                    PlayerPrefs.SetString(pair.Key, pair.Value);
                }
                Debug.Log("GPS: game loaded from " + cloudPath);
                return true;
            }
            catch (IOException e)
            {
                Debug.LogWarning("GPS: cloud save failed: " + e.Message);
                return false;
            }
        }

        // Where PlayerPrefs keeps its file: $GAME_PREFS, else PlayerPrefs.txt in the working folder.
        private static string PrefsPath()
        {
            string env = Environment.GetEnvironmentVariable("GAME_PREFS");
            return string.IsNullOrEmpty(env) ? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt") : env;
        }

        // PlayerPrefs file format: "key=value" a line; '\' escapes '\', '=', newline (\n) and carriage return (\r).
        private static Dictionary<string, string> ReadPrefsFile(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                StringBuilder key = new StringBuilder();
                StringBuilder value = new StringBuilder();
                StringBuilder current = key;
                for (int i = 0; i < line.Length; ++i)
                {
                    char c = line[i];
                    if (c == '\\' && i + 1 < line.Length)
                    {
                        c = line[++i];
                        current.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                    }
                    else if (c == '=' && current == key)
                    {
                        current = value;
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
                if (current == value && key.Length > 0) values[key.ToString()] = value.ToString();
            }
            return values;
        }
    }
}
