// Stand-in for NGUI's Localization and UILocalize: keyed texts from Resources/Localization (CSV).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    // Short language codes the game uses, by the CSV column they read.
    private static readonly Dictionary<string, string> mAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "en", "English" },
        { "cn", "Chinese" },
        { "ch", "Chinese" },
    };

    private static Dictionary<string, string[]> mDictionary;
    private static string[] mLanguages = new string[0];
    private static string mLanguage;
    private static int mIndex = -1;

    /// <summary>Name of the font chosen with the language (project extension; fonts are not drawn).</summary>
    public static string font { get; set; }

    /// <summary>The current language; kept in PlayerPrefs "Language". Setting it re-localizes active labels.</summary>
    public static string language
    {
        get
        {
            if (mLanguage == null)
            {
                mLanguage = PlayerPrefs.GetString("Language", "en");
                mIndex = -1;
            }
            return mLanguage;
        }
        set
        {
            if (string.IsNullOrEmpty(value) || value == language) return;
            mLanguage = value;
            mIndex = -1;
            PlayerPrefs.SetString("Language", value);

            foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(UILocalize)))
            {
                UILocalize loc = obj as UILocalize;
                if (loc != null) loc.OnLocalize();
            }
        }
    }

    /// <summary>The text of <paramref name="key"/> in the current language (English when that cell is empty); the key when missing.</summary>
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        Load();
        string[] values;
        if (!mDictionary.TryGetValue(key, out values)) return key;

        int index = LanguageIndex();
        if (index < values.Length && !string.IsNullOrEmpty(values[index])) return values[index];
        if (values.Length > 0 && !string.IsNullOrEmpty(values[0])) return values[0];
        return key;
    }

    // Column of the current language among the value columns; the first one when none matches.
    private static int LanguageIndex()
    {
        string lang = language;
        if (mIndex >= 0) return mIndex;
        string column;
        if (!mAliases.TryGetValue(lang, out column)) column = lang;
        mIndex = 0;
        for (int i = 0; i < mLanguages.Length; ++i)
        {
            if (string.Equals(mLanguages[i], column, StringComparison.OrdinalIgnoreCase))
            {
                mIndex = i;
                break;
            }
        }
        return mIndex;
    }

    private static void Load()
    {
        if (mDictionary != null) return;
        mDictionary = new Dictionary<string, string[]>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: Resources/Localization not found");
            return;
        }

        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        // Header: KEY, then one column per language.
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, Math.Max(header.Count - 1, 0)).ToArray();
        mIndex = -1;
        for (int r = 1; r < rows.Count; ++r)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string[] values = new string[row.Count - 1];
            for (int i = 1; i < row.Count; ++i)
            {
                values[i - 1] = row[i].Replace("\\n", "\n");
            }
            mDictionary[row[0]] = values;
        }
    }

    // Comma-separated fields; a quoted field may hold commas, line breaks and "" for a quote.
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool any = false;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        ++i;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                any = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
                any = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
                if (any || field.Length > 0)
                {
                    row.Add(field.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                field.Clear();
                any = false;
            }
            else
            {
                field.Append(c);
                any = true;
            }
        }
        if (any || field.Length > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    private bool mStarted;

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    /// <summary>Shows the text of <c>key</c> on the label of this node (the label's text is the key when none is set).</summary>
    public void OnLocalize()
    {
        UILabel lbl = GetComponent<UILabel>();
        if (lbl == null) return;
        if (string.IsNullOrEmpty(key)) key = lbl.text;
        if (!string.IsNullOrEmpty(key)) lbl.text = Localization.Get(key);
    }

    /// <summary>Switches to another key and shows its text at once (project extension).</summary>
    public void ReSetKey(string key)
    {
        this.key = key;
        OnLocalize();
    }
}
