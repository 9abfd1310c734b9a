using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The languages list carried by the language window's view. The view format cannot hold a
    /// list of records, so the list the game ships is set here; codes and fonts are the ones
    /// WndLanguage applies.
    /// </summary>
    public class ULanguageDatas : MonoBehaviour
    {
        public LanguageSelecteData[] data = new LanguageSelecteData[]
        {
            new LanguageSelecteData(SystemLanguage.English, "en", "font_th", "ui_language_en"),
            new LanguageSelecteData(SystemLanguage.ChineseTraditional, "ch", "font_ch", "ui_language_ch"),
            new LanguageSelecteData(SystemLanguage.Korean, "kr", "font_kr", "ui_language_kr"),
            new LanguageSelecteData(SystemLanguage.Japanese, "jp", "font_jp", "ui_language_jp"),
            new LanguageSelecteData(SystemLanguage.Thai, "th", "font_th", "ui_language_th"),
        };
    }
}
