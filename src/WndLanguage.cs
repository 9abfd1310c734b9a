/*
 * A language-picker window that builds one button per entry in the language data component on its
 * window object, by cloning a hidden template button into two columns. OnOpen and OnShow run Init
 * once per open cycle, then RefreshLanguageInfo moves the selection marker to the button for the
 * stored language and copies that entry's language and font into Localization. Clicking a language
 * button only moves the marker and records the pick. Apply writes the pick to GameDataManager and
 * re-localizes the scene. OnClose clears data and the init flag so the next open rebuilds from the
 * component.
 */
using UnityEngine;
using System;

namespace BeldeVia
{
    public class WndLanguage : Window<WndLanguage>
    {
        private UIButton Button_Language;
        private Transform theAnchor;                    //语言层级锚点
        private Transform theSelected_Flag;             //选择标识

        /// <summary>
        /// Pending choice, set by language-button clicks and by RefreshLanguageInfo; Apply compares
        /// it with the stored LanguageEnum.
        /// </summary>
        private SystemLanguage thetheSelected_Language;
        /// <summary>
        /// Indexes match data indexes; OnClicked relies on this through the numeric suffix in each
        /// clone's name.
        /// </summary>
        private UIButton[] language_Buttons = null;
        /// <summary>
        /// Starts empty so lookups return -1 rather than failing before Init assigns the
        /// component's array.
        /// </summary>
        private LanguageSelecteData[] data = new LanguageSelecteData[0];

        private bool hasInit = false;
        public void Init()
        {
            if (!hasInit)
            {
                theSelected_Flag = mWndObject.transform.FindChild("Selected_Flag");
                theAnchor = mWndObject.transform.FindChild("Anchor");
                Button_Language = UButton("Button_Language");
                // Assumes the window object carries ULanguageDatas; the array is used as-is.
                data = mWndObject.GetComponent<ULanguageDatas>().data;

                InitLanguageBtns();
                // Hides the template after cloning; each clone was activated separately.
                Button_Language.gameObject.SetActive(false);
                hasInit = true;
            }
        }

        private void InitLanguageBtns()
        {
            //Buttons
            if (language_Buttons != null && language_Buttons.Length > 0)
            {
                for (int i = 0; i < language_Buttons.Length; i++)
                {
                    if (language_Buttons[i] != null)
                    {
                        UnityEngine.Object.Destroy(language_Buttons[i].gameObject);
                    }
                }
            }
            language_Buttons = new UIButton[data.Length];
            GameObject g = null;
            for (int i = 0; i < data.Length; i++)
            {
                g = UnityEngine.Object.Instantiate(Button_Language.gameObject) as GameObject;
                g.transform.parent = theAnchor;
                g.SetActive(true);
                // The suffix is parsed back to an index in OnClicked, so this naming must stay in
                // step with that parse.
                g.name = "Button_Language_" + i;
                language_Buttons[i] = g.GetComponent<UIButton>();
                language_Buttons[i].normalSprite = data[i].sButtonSpriteName;
                language_Buttons[i].hoverSprite = data[i].sButtonSpriteName;
                language_Buttons[i].pressedSprite = data[i].sButtonSpriteName;
                language_Buttons[i].disabledSprite = data[i].sButtonSpriteName;
                g.GetComponent<UISprite>().MakePixelPerfect();

                Vector3 localPos = Button_Language.transform.localPosition;
                // Even indexes keep the template x, odd ones mirror it to -x; row i/2 drops 100
                // units per row. For example, i=3 gives row 1 at (-x, y-100).
                if (i % 2 == 0)
                {
                    g.transform.localPosition = new Vector3(localPos.x, localPos.y - (i / 2) * 100, 0);
                }
                else
                {
                    g.transform.localPosition = new Vector3(-1.0f * localPos.x, localPos.y - (i / 2) * 100, 0);
                }

                // Language clones share OnClicked with the other window buttons.
                g.GetComponent<UIEventListener>().onClick += OnClicked;
            }
        }


        public override string PrefabName { get { return "WndLanguage"; } }
        protected override bool OnOpen()
        {
            Init();
            RefreshLanguageInfo();
            return true;
        }

        protected override bool OnShow()
        {
            Init();
            RefreshLanguageInfo();
            return true;
        }

        protected override bool OnClose()
        {
            data = null;
            hasInit = false;
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)AudioManager.eAutoToAudioSource.eATAS_UIAudioSource);
            switch (go.name)
            {
                case "Button_Close":
                    Close();
                    break;
                case "Button_Apply":
                    // Applying the language already stored does nothing, and skips the re-localize
                    // pass.
                    if (thetheSelected_Language == (SystemLanguage)Singleton<GameDataManager>.Instance.LanguageEnum) { return; }
                    // Fonts and language codes set here are overwritten by RefreshLanguageInfo
                    // below whenever the stored language has a data entry. Any language without
                    // its own case is stored as English.
                    switch (thetheSelected_Language)
                    {
                        case SystemLanguage.Korean:
                            Localization.font = "font_kr";
                            Localization.language = "kr";
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.Korean;
                            break;
                        case SystemLanguage.Thai:
                            Localization.font = "font_th";
                            Localization.language = "th";
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.Thai;
                            break;
                        case SystemLanguage.Japanese:
                            Localization.font = "font_jp";
                            Localization.language = "jp";
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.Japanese;
                            break;
                        case SystemLanguage.ChineseTraditional:
                            Localization.font = "font_ch";
                            Localization.language = "ch";
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)thetheSelected_Language;
                            break;
                        // Same result as the default branch, plus a logged warning.
                        case SystemLanguage.Unknown:
                            Localization.font = "font_th";
                            Localization.language = "en";
                            Singleton<LogManager>.Instance.Log("Unknown system language!!!", LogManager.ELogLevel.ELL_Core, LogManager.ELogType.ELT_Warning);
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.English;
                            break;
                        default:
                            Localization.font = "font_th";
                            Localization.language = "en";
                            Singleton<GameDataManager>.Instance.LanguageEnum = (int)SystemLanguage.English;
                            break;
                    }
                    RefreshLanguageInfo();
                    // Refreshes every active UILocalize so existing text shows the new language.
                    ResetAllUILocalizeActiveTrue();
                    break;
            }

            // Checked after the switch; close and apply names never carry this prefix.
            if (go.name.StartsWith("Button_Language_"))
            {
                // For example, "Button_Language_3" yields index 3.
                int iIndex = int.Parse(go.name.Substring("Button_Language_".Length));
                SetParentStandard(theSelected_Flag, language_Buttons[iIndex].transform);
                thetheSelected_Language = data[iIndex].eLanguage; 
            }
        }

        //language
        public void RefreshLanguageInfo()
        {
            // Returns -1 if the stored language has no data entry; the marker, the pending choice
            // and Localization are then left unchanged.
            int iIndex = GetDataIndexBySystemLanguage((SystemLanguage)Singleton<GameDataManager>.Instance.LanguageEnum);
            if (iIndex >= 0)
            {
                SetParentStandard(theSelected_Flag, language_Buttons[iIndex].transform);
                thetheSelected_Language = (SystemLanguage)Singleton<GameDataManager>.Instance.LanguageEnum;
                Localization.language = data[iIndex].sLanguage;
                Localization.font = data[iIndex].sFontName;
            }
        }

        private int GetDataIndexBySystemLanguage(SystemLanguage theSystemLanguage)
        {
            // Data is null after OnClose, so this guard keeps lookups from throwing.
            if (data != null && data.Length > 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] != null && data[i].eLanguage == theSystemLanguage)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Parents the marker under the button with zero local offset and unit scale, so it sits on
        /// the button's origin. Does nothing if either transform is missing.
        /// </summary>
        void SetParentStandard(Transform tempT, Transform tParent)
        {
            if (!tempT || !tParent) { return; }
            tempT.parent = tParent;
            tempT.localPosition = Vector3.zero;
            tempT.localScale = Vector3.one;
        }

        public static void ResetAllUILocalizeActiveTrue()
        {
            // FindObjectsOfType returns only active objects, so inactive UILocalize components are
            // not refreshed here.
            object[] paObj = UnityEngine.Object.FindObjectsOfType(typeof(UILocalize));
            UILocalize theCurUILocalize = null;
            for (int i = 0; i < paObj.Length; i++)
            {
                if (paObj[i] != null)
                {
                    theCurUILocalize = paObj[i] as UILocalize;
                    if (theCurUILocalize != null)
                    {
                        theCurUILocalize.OnLocalize();
                    }
                }
            }
        }
    }
}
