/*
 * Pause menu shown during a level. OnOpen disables the joystick, sets Time.timeScale to 0, hides
 * the combat window, binds the widgets and fills them through SetInfo. Back applies the level's
 * gold and experience, saves, and returns to the main city. Continue undoes what OnOpen did. The
 * music, sound-effect and present buttons toggle a setting and then redraw its open/close sprite
 * pair. Every exit path through the buttons restores Time.timeScale to 1 before closing.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndLevelPause : Window<WndLevelPause>
    {
        private UILabel mLabel_TimeS;
        private UILabel mLabel_TimeM;
        private UILabel mLabel_Score;
        private UILabel mLabel_Gold;

        /// <summary>
        /// Four fixed slots, filled by SetInfo from the first four MaterialDrop entries of the
        /// current level.
        /// </summary>
        private UISprite mSprite_Item0_Icon;
        private UISprite mSprite_Item1_Icon;
        private UISprite mSprite_Item2_Icon;
        private UISprite mSprite_Item3_Icon;

        private UISprite mSprite_Quality0_Icon;
        private UISprite mSprite_Quality1_Icon;
        private UISprite mSprite_Quality2_Icon;
        private UISprite mSprite_Quality3_Icon;

        private UILabel mLabel_Item0_Name;
        private UILabel mLabel_Item1_Name;
        private UILabel mLabel_Item2_Name;
        private UILabel mLabel_Item3_Name;

        /// <summary>
        /// Each toggle has an open and a close sprite; SetAudioInfo and SetPresentInfo keep exactly
        /// one of each pair active.
        /// </summary>
        private UISprite mSprite_Music_Open;
        private UISprite mSprite_Music_Close;

        private UISprite mSprite_MusicEffect_Open;
        private UISprite mSprite_MusicEffect_Close;

        private UISprite mSprite_Present_Open;
        private UISprite mSprite_Present_Close;

        public override string PrefabName { get { return "WndLevelPause"; } }

        protected override bool OnOpen()
        {
            InputManager.Instance.EnableJoystick = false;

            // Freezes scaled time for as long as the menu is open; both Back and Continue set it
            // back to 1.
            Time.timeScale = 0;

            Window<WndCombat>.Instance.Hide();

            mLabel_TimeS = Label("Label_TimeS");
            mLabel_TimeM = Label("Label_TimeM");
            mLabel_Score = Label("Label_Score");
            mLabel_Gold = Label("Label_Gold");

            mSprite_Item0_Icon = Sprite("Sprite_Item0_Icon");
            mSprite_Item1_Icon = Sprite("Sprite_Item1_Icon");
            mSprite_Item2_Icon = Sprite("Sprite_Item2_Icon");
            mSprite_Item3_Icon = Sprite("Sprite_Item3_Icon");

            mSprite_Quality0_Icon = Sprite("Sprite_Quality0_Icon");
            mSprite_Quality1_Icon = Sprite("Sprite_Quality1_Icon");
            mSprite_Quality2_Icon = Sprite("Sprite_Quality2_Icon");
            mSprite_Quality3_Icon = Sprite("Sprite_Quality3_Icon");

            mLabel_Item0_Name = Label("Label_Item0_Name");
            mLabel_Item1_Name = Label("Label_Item1_Name");
            mLabel_Item2_Name = Label("Label_Item2_Name");
            mLabel_Item3_Name = Label("Label_Item3_Name");

            mSprite_Music_Open = Sprite("Sprite_MusicOpen");
            mSprite_Music_Close = Sprite("Sprite_MusicClose");

            mSprite_MusicEffect_Open = Sprite("Sprite_MusicEffectOpen");
            mSprite_MusicEffect_Close = Sprite("Sprite_MusicEffectClose");

            mSprite_Present_Open = Sprite("Sprite_PresentOpen");
            mSprite_Present_Close = Sprite("Sprite_PresentClose");

            SetInfo();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Back":
                    {
                        // Time is unfrozen before the level is left so the main city does not
                        // start paused.
                        Time.timeScale = 1.0f;

                        //获取金币
                        GameDataManager.Instance.AddGold(System.Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));

                        //获取经验
                        if (GameDataManager.Instance.Player.CurrentLevel < GameDataManager.Instance.Player.MaxLevel)
                        {
                            // Experience gained is 1% of the level score, truncated to uint: a
                            // score of 1250 gives 12.5, which becomes 12. Nothing is gained at or
                            // above MaxLevel.
                            GameDataManager.Instance.PlayerExp += (uint)(LevelManager.Instance.CurIntegral * 0.01f);
                            // Player is replaced with an entity built from the new total
                            // experience, after PlayerExp has been updated.
                            GameDataManager.Instance.Player = new PlayerDataEntity("normal", GameDataManager.Instance.PlayerExp);
                        }

                        // Saved after the gold and experience changes and before the main-city
                        // command is sent.
                        GameDataManager.Instance.SaveAccountData();


                        Message msg = new Message("CMD_ENTERMAINCITY");
                        MsgManager.Instance.SendMessage(msg);

                        // Recorded as a successful end with reason "quit", unlike the "dead"
                        // reason used by WndLevelGetSpoils.
                        DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), true, "quit");
                        Close();
                        break;
                    }
                case "Button_Continue":
                    {
                        Time.timeScale = 1.0f;
                        // Reverses the joystick, time and combat-window changes made in OnOpen.
                        InputManager.Instance.EnableJoystick = true;
                        Window<WndCombat>.Instance.Show();
                        Close();
                        break;
                    }
                case "Button_Music":
                    {
                        // Flips only the music mute and passes the effect mute through unchanged.
                        // SetAudioInfo then reads AudioManager's flags to redraw both pairs.
                        GameDataManager.Instance.SetAudioControl(
                            !AudioManager.Instance.MuteOfMusic,
                            AudioManager.Instance.MuteOfAudioEffect
                        );
                        SetAudioInfo();
                        break;
                    }
                case "Button_AudioEffect":
                    {
                        // The mirror of the music case: flips only the sound-effect mute.
                        GameDataManager.Instance.SetAudioControl(
                            AudioManager.Instance.MuteOfMusic,
                            !AudioManager.Instance.MuteOfAudioEffect
                        );
                        SetAudioInfo();
                        break;
                    }
                case "Button_Present":
                    {
                        // Toggles the flag, then SetPresentInfo swaps the visible sprite to match.
                        GameDataManager.Instance.AutoPresent = !GameDataManager.Instance.AutoPresent;
                        SetPresentInfo();
                        break;
                    }
            }
        }

        protected override bool OnClose()
        {
            // Drops the widget references bound in OnOpen; OnOpen binds them again on every open.
            mLabel_TimeS = null;
            mLabel_TimeM = null;
            mLabel_Score = null;
            mLabel_Gold = null;

            mSprite_Item0_Icon = null;
            mSprite_Item1_Icon = null;
            mSprite_Item2_Icon = null;
            mSprite_Item3_Icon = null;

            mSprite_Quality0_Icon = null;
            mSprite_Quality1_Icon = null;
            mSprite_Quality2_Icon = null;
            mSprite_Quality3_Icon = null;

            mLabel_Item0_Name = null;
            mLabel_Item1_Name = null;
            mLabel_Item2_Name = null;
            mLabel_Item3_Name = null;

            mSprite_Music_Open = null;
            mSprite_Music_Close = null;
            mSprite_MusicEffect_Open = null;
            mSprite_MusicEffect_Close = null;

            return true;
        }

        private void SetInfo()
        {
            // The playing time is formatted once and split into minute and second labels, both
            // drawn with NGUI's white color code.
            UIHelper.SetUITime(mLabel_TimeM, mLabel_TimeS, Helper.FormatTime(LevelManager.Instance.CurPlayingTime), "[ffffff]", "[ffffff]");
            mLabel_Score.text = LevelManager.Instance.CurIntegral.ToString();
            // Shows the same combat label text that Back later converts to a uint for AddGold.
            mLabel_Gold.text = Window<WndCombat>.Instance.LabelDropGold.text;

            SetAudioInfo();
            SetPresentInfo();

            // The drop list of the current level is read by indexes 0 to 3, so each level's
            // MaterialDrop needs at least four entries or this throws.
            var dropDatas = DataContainer<string, Outline>.Instance.Items[Data.Global.LevelID.ToString()].MaterialDrop;

            // Each drop ID is looked up in the ITEM_MAP table; the icon, quality frame and
            // localized name all come from that row.
            mSprite_Item0_Icon.spriteName = DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[0].DropID].IconValue;
            mSprite_Item1_Icon.spriteName = DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[1].DropID].IconValue;
            mSprite_Item2_Icon.spriteName = DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[2].DropID].IconValue;
            mSprite_Item3_Icon.spriteName = DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[3].DropID].IconValue;

            // The quality frame uses the same WndLuckDraw helper that the prop screens use.
            mSprite_Quality0_Icon.spriteName = WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[0].DropID]);
            mSprite_Quality1_Icon.spriteName = WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[1].DropID]);
            mSprite_Quality2_Icon.spriteName = WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[2].DropID]);
            mSprite_Quality3_Icon.spriteName = WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[3].DropID]);

            mLabel_Item0_Name.text = Localization.Get(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[0].DropID].Name);
            mLabel_Item1_Name.text = Localization.Get(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[1].DropID].Name);
            mLabel_Item2_Name.text = Localization.Get(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[2].DropID].Name);
            mLabel_Item3_Name.text = Localization.Get(DataContainer<string, ITEM_MAP>.Instance.Items[dropDatas[3].DropID].Name);
        }

        private void SetAudioInfo()
        {
            // Muted shows the close sprite; unmuted shows the open sprite.
            if (AudioManager.Instance.MuteOfMusic)
            {
                mSprite_Music_Close.gameObject.SetActive(true);
                mSprite_Music_Open.gameObject.SetActive(false);
            }
            else
            {
                mSprite_Music_Open.gameObject.SetActive(true);
                mSprite_Music_Close.gameObject.SetActive(false);
            }

            if (AudioManager.Instance.MuteOfAudioEffect)
            {
                mSprite_MusicEffect_Close.gameObject.SetActive(true);
                mSprite_MusicEffect_Open.gameObject.SetActive(false);
            }
            else
            {
                mSprite_MusicEffect_Open.gameObject.SetActive(true);
                mSprite_MusicEffect_Close.gameObject.SetActive(false);
            }
        }

        private void SetPresentInfo()
        {
            // AutoPresent on shows the open sprite, off shows the close sprite.
            if (GameDataManager.Instance.AutoPresent)
            {
                mSprite_Present_Open.gameObject.SetActive(true);
                mSprite_Present_Close.gameObject.SetActive(false);
            }
            else
            {
                mSprite_Present_Close.gameObject.SetActive(true);
                mSprite_Present_Open.gameObject.SetActive(false);
            }
        }
    }
}
