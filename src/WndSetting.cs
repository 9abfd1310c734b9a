/*
 * Settings window that shows the music, sound-effect and auto-page states on pairs of plain and
 * highlighted sprites. Button clicks go to audio toggles, the tutorial, sign-in, language and
 * Google Play Games actions. OnOpen looks up twelve sprites, paints the toggles from AudioManager
 * and GameDataManager, picks the login/logout label key from the current connection state and
 * hides the main window's award widget. OnClose drops the sprite references and shows that widget
 * again. Each toggle click flips the stored flag first and then repaints, so the sprites follow
 * the flag rather than keeping their own state.
 */
using Facebook.Unity;
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndSetting : Window<WndSetting>
    {
        private UISprite mSpriteOnMusic;
        private UISprite mSpriteOnMusicHighlight;
        private UISprite mSpriteOffMusic;
        private UISprite mSpriteOffMusicHighlight;

        private UISprite mSpriteOnSound;
        private UISprite mSpriteOnSoundHighlight;
        private UISprite mSpriteOffSound;
        private UISprite mSpriteOffSoundHightlight;

        private UISprite mSpriteOnPresent;
        private UISprite mSpriteOnPresentHighlight;
        private UISprite mSpriteOffPresent;
        private UISprite mSpriteOffPresentHightlight;

        private UISprite mSpriteSavegame;
        private UISprite mSpriteLoadgame;

        private UILabel mLabel_LoginOrLogout;
        private UILocalize mUILocalize_LoginOrLogout;

        private UILabel Label_LoginOrLogout { get { return mLabel_LoginOrLogout; } }

        public UILocalize UILocalize_LoginOrLogout
        {
            get { return mUILocalize_LoginOrLogout; }
        }

        #region implemented abstract members of WindowBase
        public override string PrefabName
        {
            get
            {
                return "WndSetting";
            }
        }

        protected override bool OnOpen()
        {
            mSpriteOnMusic = Sprite("Sprite_OnMusic");
            mSpriteOnMusicHighlight = Sprite("Sprite_OnMusicHighlight");
            mSpriteOffMusic = Sprite("Sprite_OffMusic");
            mSpriteOffMusicHighlight = Sprite("Sprite_OffMusicHighlight");
            mSpriteOnSound = Sprite("Sprite_OnSound");
            mSpriteOnSoundHighlight = Sprite("Sprite_OnSoundHighlight");
            mSpriteOffSound = Sprite("Sprite_OffSound");
            mSpriteOffSoundHightlight = Sprite("Sprite_OffSoundHighlight");
            mSpriteOnPresent = Sprite("Sprite_OnPresent");
            mSpriteOnPresentHighlight = Sprite("Sprite_OnPresentHighlight");
            mSpriteOffPresent = Sprite("Sprite_OffPresent");
            mSpriteOffPresentHightlight = Sprite("Sprite_OffPresentHighlight");

            OnAudioSetting();
            OnPresentSetting();


            mLabel_LoginOrLogout = Label("Label_LoginOrLogout");
            mUILocalize_LoginOrLogout = mLabel_LoginOrLogout.GetComponent<UILocalize>();
            // The label key is chosen from the connection state at the moment the window opens;
            // the login button handler below does not change it.
            if (!GPSManager.Instance.IsConnectedToGoogleServices)
            {
                mUILocalize_LoginOrLogout.ReSetKey("1160004");
            }
            else
            {
                mUILocalize_LoginOrLogout.ReSetKey("1160005");
            }

            // 隐藏签到
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);

            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            // Only the twelve toggle sprites are released here, and they are fetched again on the
            // next OnOpen. The toggle painters therefore must not run while the window is closed.
            mSpriteOnMusic = null;
            mSpriteOnMusicHighlight = null;
            mSpriteOffMusic = null;
            mSpriteOffMusicHighlight = null;
            mSpriteOnSound = null;
            mSpriteOnSoundHighlight = null;
            mSpriteOffSound = null;
            mSpriteOffSoundHightlight = null;
            mSpriteOnPresent = null;
            mSpriteOnPresentHighlight = null;
            mSpriteOffPresent = null;
            mSpriteOffPresentHightlight = null;

            // 显示签到
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            return base.OnClose();
        }
        #endregion

        /// <summary>
        /// 初始化音频
        /// </summary>
        private void OnAudioSetting()
        {
            // Each toggle has four sprites, and exactly two are shown. When music is muted, the
            // Off highlight and the plain On sprite show; otherwise the On highlight and the plain
            // Off sprite show, so the highlighted half marks the current state. The sound-effect
            // block below follows the same pattern using MuteOfAudioEffect.
            if (Singleton<AudioManager>.Instance.MuteOfMusic)
            {
                //音乐关闭
                mSpriteOffMusic.gameObject.SetActive(false);
                mSpriteOffMusicHighlight.gameObject.SetActive(true);

                mSpriteOnMusic.gameObject.SetActive(true);
                mSpriteOnMusicHighlight.gameObject.SetActive(false);

            }
            else {
                //音乐开启
                mSpriteOffMusic.gameObject.SetActive(true);
                mSpriteOffMusicHighlight.gameObject.SetActive(false);

                mSpriteOnMusic.gameObject.SetActive(false);
                mSpriteOnMusicHighlight.gameObject.SetActive(true);

            }

            if (Singleton<AudioManager>.Instance.MuteOfAudioEffect)
            {
                //音效关闭
                mSpriteOffSound.gameObject.SetActive(false);
                mSpriteOffSoundHightlight.gameObject.SetActive(true);

                mSpriteOnSound.gameObject.SetActive(true);
                mSpriteOnSoundHighlight.gameObject.SetActive(false);
            }
            else
            {//音效开启
                mSpriteOffSound.gameObject.SetActive(true);
                mSpriteOffSoundHightlight.gameObject.SetActive(false);

                mSpriteOnSound.gameObject.SetActive(false);
                mSpriteOnSoundHighlight.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 自动翻页设置
        /// </summary>
        private void OnPresentSetting()
        {
            // Same four-sprite scheme as the audio toggles: AutoPresent true lights the On
            // highlight with the plain Off sprite, and false lights the Off highlight with the
            // plain On sprite.
            if (GameDataManager.Instance.AutoPresent)
            {
                mSpriteOffPresent.gameObject.SetActive(true);
                mSpriteOffPresentHightlight.gameObject.SetActive(false);

                mSpriteOnPresent.gameObject.SetActive(false);
                mSpriteOnPresentHighlight.gameObject.SetActive(true);
            }
            else
            {
                mSpriteOffPresent.gameObject.SetActive(false);
                mSpriteOffPresentHightlight.gameObject.SetActive(true);

                mSpriteOnPresent.gameObject.SetActive(true);
                mSpriteOnPresentHighlight.gameObject.SetActive(false);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            // While a tutorial is running, every button except save and load is ignored, so the
            // guided flow can only advance through those two; tapping Button_Close during the
            // tutorial does nothing.
            if (Singleton<GameDataManager>.Instance.IsInTeachStep && go.name != "Button_SaveGame" && go.name != "Button_LoadGame")
            {
                return;
            }
            switch (go.name)
            {
                //关闭
                case "Button_Close":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Close();
                    break;
                //音乐设置
                case "Button_OnMusic":
                    // The flag is flipped on AudioManager first, then both current mute flags are
                    // handed to GameDataManager together, then the sprites are repainted.
                    // Reversing the order would persist or paint the old value.
                    Singleton<AudioManager>.Instance.MuteOfMusic = !Singleton<AudioManager>.Instance.MuteOfMusic;
                    Singleton<GameDataManager>.Instance.SetAudioControl(Singleton<AudioManager>.Instance.MuteOfMusic, Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    OnAudioSetting();
                    break;
                //音效设置
                case "Button_OnSound":
                    Singleton<AudioManager>.Instance.MuteOfAudioEffect = !Singleton<AudioManager>.Instance.MuteOfAudioEffect;
                    Singleton<GameDataManager>.Instance.SetAudioControl(Singleton<AudioManager>.Instance.MuteOfMusic, Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    OnAudioSetting();
                    break;
                //签到
                case "Button_Sign":
                    Window<WndSign>.Instance.Open(true);
                    break;
                //新手教学
                case "Button_Xinshou":
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Teach);
                    Close();
                    break;

                // google登入
                case "Button_LoginOrLogout":
                    // Acts as a toggle on the current connection: connect when disconnected, exit
                    // when connected.
                    if (!GPSManager.Instance.IsConnectedToGoogleServices)
                    {
                        Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    }
                    else
                    {
                        Singleton<GPSManager>.Instance.ExitToGoogleServices();
                    }
                    break;

                //成就条件
                case "Button_Achievements":
                    // ShowAchievement returning false is treated as not signed in and triggers a
                    // connection attempt. The panel is not reopened after connecting in this code.
                    if (!GPSManager.Instance.ShowAchievement())
                    {//打开成就面板失败，则说明未登入
                        Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    }
                    break;
                //排行榜
                case "Button_Leaderboard":
                    if (!GPSManager.Instance.ShowLeaderboard())
                    {//打开排行榜面板失败，则说明未登入
                        Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    }
                    break;

                //保存游戏
                case "Button_SaveGame":
                    // True opens the saved-game UI in save mode; the load branch below passes
                    // false. When the tutorial is on step 17, a secondary step for 17 is
                    // registered and its begin message sent. The load branch also keys its
                    // tutorial handling on step 17.
                    if (!GPSManager.Instance.OpenSavedGameToSaveOrLoad(true))
                    {//打开保存游戏面板失败，则说明未登入
                        Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    }
                    //引导
                    if (GameDataManager.Instance.IsInTeachStep)
                        if (GameDataManager.Instance.TeachStep == 17)
                    {
                        TeachManeger.Instance.AddSecondStep(17);
                        TeachManeger.Instance.SendStepBeginMsg(17);
                    }
                    break;
                //读取游戏
                case "Button_LoadGame":
                    // The result is kept because it is used twice: false triggers the sign-in
                    // fallback, and only true reloads GameDataManager and refreshes the main
                    // window's gold and diamond counters. The tutorial check for step 17 with
                    // secondary step 1 sits between the two, so it runs whether or not the load UI
                    // opened.
                    bool loaded = GPSManager.Instance.OpenSavedGameToSaveOrLoad(false);
                    if (!loaded)
                    {//打开保存游戏面板失败，则说明未登入
                        Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    }

                    //引导
                    if (GameDataManager.Instance.IsInTeachStep)
                        if (GameDataManager.Instance.TeachStep == 17)
                            if (GameDataManager.Instance.TeachSecondaryStep[17] == 1)
                        {
                            Window<WndTeachSecond>.Instance.ShowFingerPos(24);
                            TeachManeger.Instance.SendStepEndMsg();
                        }
                    if (loaded)
                    {// the loaded save replaces the one read at start (after the tutorial check above)
                        GameDataManager.Instance.Init();
                        Window<WndMain>.Instance.SetPlayerGold();
                        Window<WndMain>.Instance.SetPlayerDiamond();
                    }
                    break;

                case "Button_Language":
                    Window<WndLanguage>.Instance.Open();
                    break;

                //自动翻页
                case "Button_Present":
                    // Flips the flag and repaints the sprites; unlike the audio toggles, no
                    // separate persistence call is made here.
                    GameDataManager.Instance.AutoPresent = !GameDataManager.Instance.AutoPresent;
                    OnPresentSetting();
                    break;

            }
        }

        private void FaceBookShareCallback(IResult result)
        {
            string title = string.Empty;
            string message = string.Empty;
            if (result == null)
            {
                message = "Null Response\n";
                return;
            }

            // Some platforms return the empty string instead of null.
            if (!string.IsNullOrEmpty(result.Error))
            {
                title = "Error - Check log for details";
                message = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                title = "Cancelled - Check log for details";
                message = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                title = "Success - Check log for details";
                message = "Success Response:\n" + result.RawResult;
            }
            else
            {
                message = "Empty Response\n";
            }
        }
    }
}
