/*
 * Drives the first tutorial level by showing one hint widget per step and reporting the player's
 * action back through messages. HandleTeachBeginStep reveals the hint for a step, and pressing or
 * clicking that hint sends GDS_TEACHSTEPEND on MsgManager. HandleTeachEndStep then hides the hint,
 * hands the real control back on WndCombat and issues the matching game command. End steps 0 and 1
 * send GDS_TEACHSTEPBEGIN themselves to move on; steps 2, 3 and 5 do not. A gift bag button grants
 * a fixed starter reward and shows it in WndLevelGetSpoils.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndTeach : Window<WndTeach>
    {
        UIWidget mMoveWidget;
        UIButton mButtonRoll;
        UIButton mButtonAttack;
        UIButton mButtonProp;
        UISprite mSpriteRoll;
        UISprite mSpriteAttack;
        UISprite mSpriteProp;

        UIWidget mPickPromptWidget;
        UISprite mPick_Prompt;
        UISprite mPick_Arrow;
        UISprite mSpriteBackground;

        UIWidget mWidgetEnd;
        UIWidget mWidgetDead;

        UIButton mButtonMove;

        UIWidget mWidgetGiftBag;

        public override string PrefabName
        {
            get
            {
                return "WndTeach";
            }
        }

        public UIWidget WidgetDead { get { return mWidgetDead; } }

        /// <summary>
        /// Binds every widget by name and hides all of them, so no part of the tutorial is visible
        /// until HandleTeachBeginStep turns one on.
        /// </summary>
        protected override bool OnOpen()
        {
            mMoveWidget = UWidget("Widget_Move");
            mButtonRoll = UButton("Button_Roll");
            mButtonAttack = UButton("Button_Attack");
            mButtonProp = UButton("Button_Prop");
            mSpriteRoll = Sprite("Sprite_Roll");
            mSpriteAttack = Sprite("Sprite_Attack");
            mSpriteProp = Sprite("Sprite_Prop");

            mPickPromptWidget = UWidget("Widget_PickPrompt");
            mPick_Prompt = Sprite("Sprite_Pick");
            mPick_Arrow = Sprite("Sprite_Arrow");
            mSpriteBackground = Sprite("Sprite_Background");

            mWidgetEnd = UWidget("Widget_End");
            mWidgetDead = UWidget("Widget_Dead");

            mButtonMove = UButton("Button_Move");

            mWidgetGiftBag = UWidget("Widget_GiftBag");

            mMoveWidget.gameObject.SetActive(false);
            mPickPromptWidget.gameObject.SetActive(false);
            mButtonRoll.gameObject.SetActive(false);
            mButtonAttack.gameObject.SetActive(false);
            mButtonProp.gameObject.SetActive(false);
            mSpriteRoll.gameObject.SetActive(false);
            mSpriteAttack.gameObject.SetActive(false);
            mSpriteProp.gameObject.SetActive(false);
            mWidgetEnd.gameObject.SetActive(false);
            mWidgetDead.gameObject.SetActive(false);
            mButtonMove.gameObject.SetActive(false);
            mWidgetGiftBag.gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// Hides the combat window's prop effect only when it is currently active; nothing in this
        /// class turns it back on.
        /// </summary>
        protected override bool OnShow()
        {
            if (Window<WndCombat>.Exist && Window<WndCombat>.Instance.PropEffect.Active)
            {
                Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(false);
            }

            return true;
        }

        protected override bool OnHide()
        {
            return true;
        }

        /// <summary>
        /// The move hint ends its step on press down (state true) rather than on click, so the
        /// release is ignored.
        /// </summary>
        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                switch (go.name)
                {
                    case "Button_Move":
                        {
                            Message msg = new Message("GDS_TEACHSTEPEND");
                            MsgManager.Instance.SendMessage(msg);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Roll, attack, prop and end hints all end the current step the same way; which step ends
        /// is not decided here.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Roll":
                case "Button_Attack":
                case "Button_Prop":
                case "Button_End":
                    {
                        Message msg = new Message("GDS_TEACHSTEPEND");
                        MsgManager.Instance.SendMessage(msg);
                    }
                    break;
                // Grants 5000 gold, 5 of prop 1 and 3 relive currency, then shows the same rewards
                // in the spoils window. The icon, quality, name and count arrays are parallel:
                // index 0 is the prop with count 5, index 1 relive currency with 3 and index 2
                // gold with 5000.
                case "Button_GetGiftBag":
                    { 
                        GameDataManager.Instance.BugNewcomerGiftBag();

                        mWidgetGiftBag.gameObject.SetActive(false);
                        DataStatisticOperator.OnReward(10, "新手");

                        GameDataManager.Instance.AddGold(5000);
                        GameDataManager.Instance.AddProp(1, 5);
                        GameDataManager.Instance.AddReliveCurrency(3);

                        Window<WndLevelGetSpoils>.Instance.Open(true);
                        Window<WndLevelGetSpoils>.Instance.SetShowInfo(
                        new string[] { "ui_tt_dj_2", "ui_hud_js_fhb", "ui_hud_js_jb" },
                        new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.STRATEGIC_PROP>.Instance["6"]), WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["121"]), WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]) },
                        new string[] { Localization.Get("1230002"),
                                Localization.Get("1280004"),
                                Localization.Get("1320001"),},
                        new uint[] { 5, 3, 5000 },
                        260, 200, 0, 0, 0, 0);

                        // Game time is unpaused, and after the 0.4 second timer fires the time
                        // scale is set back to 0, leaving the game paused again.
                        Time.timeScale = 1;
                        TimerManager.Instance.AddTimer(0.4f, false, 0, (object[] obj) =>
                        {
                            Time.timeScale = 0;
                        });
                    }
                    break;
            }
        }


        /// <summary>
        /// Every begin step is logged to analytics with its number before the switch, including
        /// numbers that match no case.
        /// </summary>
        public void HandleTeachBeginStep(int step)
        {
            GoogleAnalyticsV4.getInstance().LogEvent("TeachLevel", "TeachLevel_step_" + step, "step", step);

            switch (step)
            {
                // Step 0 shows the combat window with its attack, roll, prop and reload buttons
                // hidden; end steps 1 to 3 turn roll, attack and prop back on one at a time.
                case 0:
                    Window<WndCombat>.Instance.Show();

                    Window<WndCombat>.Instance.AttackButton.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.RollButton.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.PropButton.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.Button_Reload.gameObject.SetActive(false);

                    mMoveWidget.gameObject.SetActive(true);
                    mButtonMove.gameObject.SetActive(true);
                    break;
                case 1:
                    mButtonRoll.gameObject.SetActive(true);
                    mSpriteRoll.gameObject.SetActive(true);
                    break;
                case 2:
                    mButtonAttack.gameObject.SetActive(true);
                    mSpriteAttack.gameObject.SetActive(true);
                    break;
                case 3:
                    mButtonProp.gameObject.SetActive(true);
                    mSpriteProp.gameObject.SetActive(true);
                    break;
                // Step 4 has no end case: the pick prompt hides itself after 3 seconds through
                // HidePickWeaponPointUI, which also hides the whole window.
                case 4:
                    ShowPickWeaponPointUI();
                    TimerManager.Instance.AddTimer(3, false, 0, HidePickWeaponPointUI);
                    DataStatisticOperator.OnTutorialNew("0", "4");
                    break;
                case 5:
                    mWidgetEnd.gameObject.SetActive(true);
                    break;
            }
        }

        public void HandleTeachEndStep(int step)
        {
            switch (step)
            {
                case 0:
                    mMoveWidget.gameObject.SetActive(false);
                    mButtonMove.gameObject.SetActive(false);
                    {
                        Message msg = new Message("GDS_TEACHSTEPBEGIN");
                        MsgManager.Instance.SendMessage(msg);
                    }
                    DataStatisticOperator.OnTutorialNew("0", "0");
                    break;
                // Roll is handed back and a dodge is issued before the next step is begun, so
                // CMD_DODGE goes out ahead of GDS_TEACHSTEPBEGIN.
                case 1:
                    mButtonRoll.gameObject.SetActive(false);
                    mSpriteRoll.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.RollButton.gameObject.SetActive(true);
                    {
                        Message msg = new Message("CMD_DODGE");
                        MsgManager.Instance.SendMessage(msg);
                    }
                    {
                        Message msg = new Message("GDS_TEACHSTEPBEGIN");
                        MsgManager.Instance.SendMessage(msg);
                    }
                    DataStatisticOperator.OnTutorialNew("0", "1");
                    break;
                // Unlike steps 0 and 1, this step and step 3 send no GDS_TEACHSTEPBEGIN.
                case 2:
                    mButtonAttack.gameObject.SetActive(false);
                    mSpriteAttack.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.AttackButton.gameObject.SetActive(true);
                    {
                        Message msg = new Message("CMD_SIMPLETAPATTACK");
                        MsgManager.Instance.SendMessage(msg);
                    }

                    DataStatisticOperator.OnTutorialNew("0", "2");
                    break;
                case 3:
                    mButtonProp.gameObject.SetActive(false);
                    mSpriteProp.gameObject.SetActive(false);
                    Window<WndCombat>.Instance.PropButton.gameObject.SetActive(true);
                    Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(false);

                    //切换道具武器ID.
                    {
                        Message msg = new Message("CMD_SWITCHWEAPON");
                        // The weapon ID is read from the local player's prop entity, so a local
                        // player must exist when step 3 ends.
                        msg.AddArg("ID", Singleton<UnitManager>.Instance.LocalPlayer.PropEntity.WeaponResID);
                        MsgManager.Instance.SendMessage(msg);
                    }

                    DataStatisticOperator.OnTutorialNew("0", "3");
                    break;
                // Turns the joystick off, then leaves the tutorial: a TeachStep of 0 hides combat
                // and opens the login window, and any other value sends EnterMainCity.
                case 5:
                    InputManager.Instance.EnableJoystick = false;

                    if (GameDataManager.Instance.TeachStep == 0)
                    {
                        Window<WndCombat>.Instance.Hide();
                        Window<WndLogin>.Instance.Open(true);
                        Window<WndLogin>.Instance.SetWndLogin(true);
                    }
                    else
                    {
                        Message msg = new Message("EnterMainCity");
                        MsgManager.Instance.SendMessage(msg);
                    }
                    break;
            }
        }

        /// <summary>
        /// Points an arrow from the prompt toward a fixed world position, using the on-screen
        /// direction from the player to that position.
        /// </summary>
        void ShowPickWeaponPointUI()
        {
            Vector3 desPos = Camera.main.WorldToScreenPoint(new Vector3(-23.14f, 0, 15.88f));
            // A negative z means the point lies behind the camera; in that case the code negates
            // the projected x and y before using them.
            if (desPos.z < 0)
            {
                desPos.x *= -1;
                desPos.y *= -1;
            }
            // Both z values are zeroed so the normalized direction lies in the screen plane.
            desPos.z = 0;

            Vector3 myPos = Camera.main.WorldToScreenPoint(Singleton<UnitManager>.Instance.LocalPlayer.Position);
            myPos.z = 0;

            Vector3 dir = (desPos - myPos).normalized;

            // The window root is made visible with its background hidden, so only the pick prompt
            // shows over the game.
            mWndObject.SetActive(true);
            mSpriteBackground.gameObject.SetActive(false);
            mPickPromptWidget.gameObject.SetActive(true);
            // The arrow is placed 50 units from the prompt along that direction.
            mPick_Arrow.transform.localPosition = mPick_Prompt.transform.localPosition + dir * 50;

            dir = (mPick_Arrow.transform.localPosition - mPick_Prompt.transform.localPosition).normalized;
            // Atan2 gives the angle from the +x axis; for a direction of (0, 1) that is π/2
            // radians, 90 degrees, so the arrow is rotated to point straight up.
            float angle = Mathf.Atan2(dir.y, dir.x);
            float degree = angle * Mathf.Rad2Deg;
            mPick_Arrow.transform.localEulerAngles = new Vector3(0f, 0f, degree);
        }

        /// <summary>
        /// The params object[] signature lets this be passed straight to AddTimer as the callback.
        /// mWndObject is hidden even when the prompt was already inactive.
        /// </summary>
        public void HidePickWeaponPointUI(params object[] param)
        {
            if (mPickPromptWidget.gameObject.activeInHierarchy)
            {
                mPickPromptWidget.gameObject.SetActive(false);
            }
            mWndObject.SetActive(false);
        }


    }
}
