using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// One language the language window offers: the system language it stands for, the
    /// Localization code and font, and the sprite of its flag button.
    /// </summary>
    [Serializable]
    public class LanguageSelecteData
    {
        public SystemLanguage eLanguage;
        public string sLanguage;
        public string sFontName;
        public string sButtonSpriteName;

        public LanguageSelecteData(SystemLanguage language, string code, string font, string sprite)
        {
            eLanguage = language;
            sLanguage = code;
            sFontName = font;
            sButtonSpriteName = sprite;
        }
    }
}
