/*
 * Level helpers: reading LitJson values that may be stored as numbers or strings, and writing
 * key/value pairs. Also adding names to lists and dictionaries only once, searching live units
 * around a point by camp, and formatting time and art-font numbers through UIHelper.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 关卡用的辅助方法:JSON取值,预加载列表,搜索单位,时间文字
    /// </summary>
    public static partial class Helper
    {
        public static string GetStringByJson(JsonData jd)
        {
            if (jd == null) return null;
            // A null JsonData gives null; a non-string value gives its text, so a number 5 becomes
            // "5".
            return jd.IsString ? (string)jd : jd.ToString();
        }

        public static int GetIntByJson(JsonData jd)
        {
            // Tries int, long and double in turn; a double is truncated toward zero (2.9 gives 2),
            // and anything else must be a string that int.Parse accepts.
            if (jd.IsInt) return (int)jd;
            if (jd.IsLong) return (int)(long)jd;
            if (jd.IsDouble) return (int)(double)jd;
            return int.Parse((string)jd);
        }

        public static float GetFloatByJson(JsonData jd)
        {
            if (jd.IsInt) return (int)jd;
            if (jd.IsLong) return (long)jd;
            if (jd.IsDouble) return (float)(double)jd;
            // Invariant culture, so "1.5" parses with a dot whatever the device locale.
            return float.Parse((string)jd, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool GetBooleanByJson(JsonData jd)
        {
            if (jd.IsBoolean) return (bool)jd;
            if (jd.IsString) return bool.Parse((string)jd);
            // A string must be "true" or "false" in any letter case; a number gives false for 0
            // and true for anything else.
            return GetIntByJson(jd) != 0;
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, string value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, int value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, float value)
        {
            writer.WritePropertyName(key);
            writer.Write((double)value);
        }

        public static void WriterJsonValue(ref JsonWriter writer, string key, bool value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        /// <summary>
        /// Adds a name once; null and empty names are skipped.
        /// </summary>
        public static void StringListAdd(List<string> list, string value)
        {
            if (string.IsNullOrEmpty(value) || list.Contains(value)) return;
            list.Add(value);
        }

        public static void StringDictionaryAdd(Dictionary<string, int> dic, string key, int value)
        {
            // The first value for a key wins; later adds with that key are ignored, as are null
            // and empty keys.
            if (string.IsNullOrEmpty(key) || dic.ContainsKey(key)) return;
            dic.Add(key, value);
        }

        /// <summary>
        /// Live units within dist of pos (on the ground plane), not excluded; enemy selects units of
        /// another camp than camp, otherwise units of that camp.
        /// </summary>
        public static Unit[] Search(Vector3 pos, float dist, int layerMask, Transform[] exclude, ECampType camp, bool enemy)
        {
            List<Unit> result = new List<Unit>();
            foreach (var unit in Singleton<UnitManager>.Instance.UnitList)
            {
                // Dead units are skipped. The camp test keeps units whose camp differs from camp
                // when enemy is true, and units of that camp when it is false.
                if (unit.IsDead || (unit.Camp != camp) != enemy) continue;
                if (exclude != null && System.Array.IndexOf(exclude, unit.UObject) >= 0) continue;
                Vector3 d = unit.Position - pos;
                d.y = 0;
                // Height is ignored and the edge counts as inside: with dist 5, an offset of (3,
                // 8, 4) has squared length 25 and is kept.
                if (d.sqrMagnitude <= dist * dist) result.Add(unit);
            }
            return result.ToArray();
        }

        public static float DistanceSqr(Vector3 a, Vector3 b)
        {
            // Unlike Search, this includes the height difference.
            return (a - b).sqrMagnitude;
        }

        /// <summary>
        /// Seconds as "hh:mm:ss".
        /// </summary>
        public static string FormatTime(float time)
        {
            // Fractions are dropped, so 59.9 seconds shows as 59.
            return UIHelper.FormatTime((int)time);
        }

        /// <summary>
        /// A number in an art font (font prefix before each digit).
        /// </summary>
        public static string GetStringByValue(string font, int value)
        {
            // Negative values are shown as 0.
            return UIHelper.SetStaticFigure((uint)Mathf.Max(value, 0), font);
        }
    }
}
