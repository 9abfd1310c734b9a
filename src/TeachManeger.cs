/*
 * Drives a numbered, multi-stage tutorial from two values held on the GameDataManager singleton:
 * the current stage and a per-stage sub-step counter. Together they decide which hint finger,
 * window change, pause or reward happens next. Callers ask for progress with SendStepBeginMsg or
 * SendStepEndMsg, which post "TeachStepBegin" or "TeachStepEnd" through MsgManager. Once Init has
 * registered OnMessage, those messages come back here and go to HandleStepBegin or HandleStepEnd.
 * Most stage handlers act on the current sub-step and then advance it through AddSecondStep, so
 * each begin message moves one sub-step further, while HandleStepEnd moves the stage on.
 * ButtonIsEnabled lets UI code ask whether a named button may respond, given the current stage and
 * sub-step.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Shared as one instance through Singleton&lt;TeachManeger&gt; and holds no fields of its own,
    /// so every decision below reads or writes GameDataManager's TeachStep, TeachSecondaryStep and
    /// IsInTeachStep.
    /// </summary>
    public sealed class TeachManeger : Singleton<TeachManeger>
    {
        /// <summary>
        /// The constructor does nothing; message handling only starts once Init has been called.
        /// </summary>
        public TeachManeger()
        {

        }

        /// <summary>
        /// Must run before any Send...Msg call can have an effect here, because until OnMessage is
        /// registered the posted messages reach no handler in this class.
        /// </summary>
        public void Init()
        {
            // Both message names are routed to the same callback, and OnMessage tells them apart
            // by msg.Name.
            Singleton<MsgManager>.Instance.Register("TeachStepBegin", OnMessage);
            Singleton<MsgManager>.Instance.Register("TeachStepEnd", OnMessage);
        }

        /// <summary>
        /// 消息回调
        /// </summary>
        public void OnMessage(Message msg)
        {
            // Names other than the two registered ones fall to the default branch, so such a
            // message changes no tutorial state.
            switch (msg.Name)
            {
                case "TeachStepBegin":
                    HandleStepBegin();
                    break;
                case "TeachStepEnd":
                    HandleStepEnd();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 发送新手引导开始消息
        /// </summary>
        public void SendStepBeginMsg(int step)
        {
            // Nothing is sent once the stage has reached MaxTeachStep, so after the last stage no
            // begin message goes out.
            if (Singleton<GameDataManager>.Instance.TeachStep >= GameDataManager.MaxTeachStep)
                return;
            // Only the caller's own stage triggers the message. For example, a screen calling
            // SendStepBeginMsg(4) while TeachStep is 3 sends nothing, so a hook for a later stage
            // only fires once the tutorial reaches that stage.
            if (Singleton<GameDataManager>.Instance.TeachStep != step)
                return;
            // The message carries no step number; HandleStepBegin re-reads TeachStep and the
            // sub-step counter when the message arrives.
            Message msg = new Message("TeachStepBegin");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Variant for a hook shared by several stages: the message is sent when the current
        /// TeachStep equals any listed value. For example, SendStepBeginMsg(3, 5, 7) fires at stage
        /// 5 but not at stage 6. An empty argument list never matches, so nothing is sent.
        /// </summary>
        public void SendStepBeginMsg(params int[] steps)
        {
            // Same upper bound as the single-step overload.
            if (Singleton<GameDataManager>.Instance.TeachStep >= GameDataManager.MaxTeachStep)
                return;
            bool bInStep = false;
            for (int i = 0; i < steps.Length; ++i)
            {
                // The loop stops at the first match and keeps only a yes/no result, so duplicate
                // values in the list make no difference.
                if (Singleton<GameDataManager>.Instance.TeachStep == steps[i])
                {
                    bInStep = true;
                    break;
                }
            }
            if (bInStep)
            {
                Message msg = new Message("TeachStepBegin");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }
        }

        /// <summary>
        /// Unlike the begin overloads, no stage match is required: any caller can end whatever
        /// stage is current, as long as TeachStep is still below MaxTeachStep.
        /// </summary>
        public void SendStepEndMsg()
        {
            if (Singleton<GameDataManager>.Instance.TeachStep >= GameDataManager.MaxTeachStep)
                return;
            // When delivered, this message reaches HandleStepEnd, which calls TeachStepIncrease
            // and clears IsInTeachStep.
            Message msg = new Message("TeachStepEnd");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

		/// <summary>
		/// Advances the sub-step counter of stage index by one. The statistics call runs first, so
		/// it reports the value being left rather than the new one: with TeachSecondaryStep[2] at 1
		/// it sends ("2", "1"), and only then does the counter become 2.
		/// </summary>
		public void AddSecondStep(int index)
        {
            //埋点触发上传tutroial_new事件

            DataStatisticOperator.OnTutorialNew(index.ToString(), Singleton<GameDataManager>.Instance.TeachSecondaryStep[index].ToString());

			// The counter has no upper bound here. Handlers that see a value past their last case
			// fall to default and still call this method, so the counter keeps growing on later
			// begin messages.
			Singleton<GameDataManager>.Instance.TeachSecondaryStep[index]++;
		}
		
        /// <summary>
        /// 第一步
        /// </summary>
        private void TeachFirstStep()
        {
            // Stage 1 opens the advertisement window, shows its first ad widget and sets its
            // discount from AwardCurTime[1], truncated to int by the cast.
            Window<WndAdvertisement>.Instance.Open();

            Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#0", true);
            Window<WndAdvertisement>.Instance.SetDiscount((int)Singleton<GameDataManager>.Instance.AwardCurTime[1], 0);

            // Index -1 with false hides the hint finger; every handler below uses this same call
            // to clear it.
            Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
            // Stage 1 is reported directly with sub-step "0" because this handler never calls
            // AddSecondStep, so repeated begin messages repeat the same actions. HandleStepEnd
            // closes the window opened here when stage 1 ends.
            DataStatisticOperator.OnTutorialNew("1", "0");

        }

        /// <summary>
        /// 第二步
        /// </summary>
        private void TeachSecondStep()
        {
            // Each begin message during stage 2 moves the finger one place: counters 0, 1 and 2
            // show positions 0, 1 and 2. From counter 3 onward nothing is shown, and that is
            // exactly when ButtonIsEnabled starts allowing "Button_Fight" during stage 2.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[2])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(0, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(1, true);
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(2, true);
                    break;
                default: break;
            }
			// Runs for every case, including default, so the third begin message leaves the
			// counter at 3.
			AddSecondStep(2);
        }

        /// <summary>
        /// 第三步
        /// </summary>
        private void TeachThirdStep()
        {
            // Sub-step 0 is consumed at once instead of waiting for another message. Trace from 0:
            // AddSecondStep makes it 1, and the recursive call takes case 1 (finger at 3, game
            // paused) and makes it 2. Control then returns here, the joystick is disabled, and the
            // return skips the trailing AddSecondStep. One begin message therefore moves the
            // counter from 0 to 2.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[3])
            {
                case 0:
                    {
						AddSecondStep(3);

                        TeachThirdStep();

                        // This runs after the recursive call has already set the pause, so the
                        // joystick stays off for the whole pause.
                        Singleton<InputManager>.Instance.EnableJoystick = false;

                        return;
                    }
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(3, true);
                    // A Time.timeScale of 0 stops time-scaled updates. While stage 3's counter is
                    // 1 or 2, ButtonIsEnabled also refuses the listed combat buttons, except
                    // "Button_PropAddHp".
                    Time.timeScale = 0;
                    break;
                case 2:
                    // The next begin message finds counter 2 and undoes case 1: it hides the
                    // finger, grants one unit through AddProp(0, 1), sets time back to 1 and turns
                    // the joystick back on. The trailing AddSecondStep then sets the counter to 3,
                    // which lifts the button block in ButtonIsEnabled.
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(0, 1);

                    Time.timeScale = 1;

                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    break;
                default: break;
            }
			// Stage 3 never calls HandleStepEnd itself; it stays current until a TeachStepEnd
			// message arrives.
			AddSecondStep(3);
        }

        /// <summary>
        /// 第四步
        /// </summary>
        private void TeachFourthStep()
        {
            // Stage 4 takes three begin messages. Counter 0 shows finger 4. Counter 1 shows finger
            // 5 and selects the weapon item with resource id "WQ02001" for the player. Counter 2
            // hides the finger and ends the stage.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[4])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(4, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(5, true);
                    // The returned item is used without a check, so the weapon window must already
                    // list "WQ02001" when this sub-step runs.
                    var itemWeapontw = Window<WndWeapon>.Instance.GetItemWeaponForResID("WQ02001");
                    itemWeapontw.SelectWeaponItem();
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    // The stage is ended by calling HandleStepEnd directly instead of posting a
                    // message, so TeachStep has already moved on when AddSecondStep(4) runs below.
                    // That increment still lands on index 4 and leaves that counter at 3.
                    HandleStepEnd();
                    break;
                default: break;
            }
			AddSecondStep(4);
        }

        /// <summary>
        /// 第五步
        /// </summary>
        private void TeachFifthStep()
        {
            // Same pattern as stage 3. The first begin message jumps the counter from 0 to 2,
            // pausing the game with finger 6 shown and the joystick off. The next one hides the
            // finger, grants one unit of prop 1, restores time and input, and leaves the counter
            // at 3.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[5])
            {
                case 0:
                    {

						AddSecondStep(5);

                        TeachFifthStep();

                        Singleton<InputManager>.Instance.EnableJoystick = false;
                        return;
                    }
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(6, true);
                    // During this pause ButtonIsEnabled keeps "Button_PropAddBullet" usable while
                    // refusing the other listed combat buttons.
                    Time.timeScale = 0;
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(1, 1);

                    Time.timeScale = 1;

                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    break;
                default: break;
            }
			// Like stages 3 and 7, stage 5 never ends itself; it needs a TeachStepEnd message.
			AddSecondStep(5);
        }

        /// <summary>
        /// 第六步
        /// </summary>
        private void TeachSixthStep()
        {
            // Stage 6 takes four begin messages. Counter 0 shows finger 7. Counter 1 shows finger
            // 8 and disables the weapon scroll view. Counter 2 re-enables the scroll view and
            // shows finger 9. Counter 3 hides the finger and ends the stage.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[6])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(7, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(8, true);
                    // Within this file, only case 2 below turns the weapon scroll view back on.
                    Window<WndWeapon>.Instance.ScrollViewWepaon.enabled = false;
                    break;
                case 2:
                    Window<WndWeapon>.Instance.ScrollViewWepaon.enabled = true;
                    Window<WndTeachSecond>.Instance.ShowFingerPos(9, true);
                    break;
                case 3:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    // As in stage 4, the stage ends directly; the trailing AddSecondStep(6) then
                    // leaves counter 6 at 4.
                    HandleStepEnd();
                    break;
                default: break;
            }
			AddSecondStep(6);

        }


        /// <summary>
        /// 检查是否引导到了六步免费升阶
        /// </summary>
        public bool CheckTeachSixthStepAndFreeLevelUp()
        {
            // True only between the third and fourth begin messages of stage 6. Counter 3 is the
            // value left after case 2 has run, and the next begin message ends the stage.
            return Singleton<GameDataManager>.Instance.TeachStep.Equals(6) && Singleton<GameDataManager>.Instance.TeachSecondaryStep[6].Equals(3);
        }

        /// <summary>
        /// 第七步
        /// </summary>
        private void TeachSeventhStep()
        {
            // Stage 7 repeats the pause-and-reward pattern of stages 3 and 5 with finger 10 and
            // prop 2. During its pause ButtonIsEnabled leaves "Button_PropBomb" usable.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[7])
            {
                case 0:
                    {

						AddSecondStep(7);

                        TeachSeventhStep();

                        Singleton<InputManager>.Instance.EnableJoystick = false;
                        return;
                    }
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(10, true);
                    Time.timeScale = 0;
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(2, 1);

                    Time.timeScale = 1;
                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    break;
                default: break;
            }
			AddSecondStep(7);
        }

        /// <summary>
        /// 第八步
        /// </summary>
        private void TeachEighthStep()
        {
           
        }

        /// <summary>
        /// 第九步
        /// </summary>
        private void TeachNinthStep()
        {
            // Stage 9 mirrors stage 4 on the weapon screen: fingers 11 and 12, with weapon
            // "WQ04002" selected for the player, then a direct end at counter 2. The selected item
            // is used unchecked, so it must be listed.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[9])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(11, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(12, true);
                    var itemWeaponzx = Window<WndWeapon>.Instance.GetItemWeaponForResID("WQ04002");
                    itemWeaponzx.SelectWeaponItem();
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    HandleStepEnd();
                    break;
                default: break;
            }
			AddSecondStep(9);
        }

        /// <summary>
        /// 第十步
        /// </summary>
        private void TeachTenthStep()
        {
      
        }

        /// <summary>
        /// 第十一步
        /// </summary>
        private void TeachEleventhStep()
        {
            // Stage 11 ends as soon as it begins. The begin message moves TeachStep straight on
            // and clears IsInTeachStep, but HandleStepBegin then sets IsInTeachStep back to true
            // after this returns.
            HandleStepEnd();
        }

        /// <summary>
        /// 第十二步
        /// </summary>
        private void TeachTwelfthStep()
        {
            
        }

        /// <summary>
        /// 第十三步
        /// </summary>
        private void TeachThirteenthStep()
        {
            // Stage 13 works on the role screen. At counter 0, if role "5" is already unlocked the
            // stage ends at once; otherwise finger 15 points at it. Either way AddSecondStep(13)
            // runs, so the early exit also leaves the counter at 1.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[13])
            {
                case 0:
                    if (Singleton<GameDataManager>.Instance.RoleIsUnLock("5"))
                    {
                        Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                        HandleStepEnd();
                    }
                    else
                        Window<WndTeachSecond>.Instance.ShowFingerPos(15, true);
                    break;
                case 1:
                    // Selects role "5" for the player, then positions the role scroll view by
                    // hand. Its local position becomes (429, 313, 0), since -667 + 980 = 313, and
                    // its panel's clip offset becomes (0, -335). The item is used unchecked, so
                    // the role list must already contain "5".
                    var itemRole = Window<WndRole>.Instance.GetItemRoleForResID("5");
                    itemRole.SelectRoleItem();
                    var tempScrollRole = Window<WndRole>.Instance.ScrollViewRole;
                    tempScrollRole.transform.localPosition = new Vector3(429, -667 + 980, 0);
                    tempScrollRole.panel.clipOffset = new Vector2(0, -335);

                    Window<WndTeachSecond>.Instance.ShowFingerPos(16, true);
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    HandleStepEnd();
                    break;
                default: break;
            }
			AddSecondStep(13);
        }

        /// <summary>
        /// 第十四步
        /// </summary>
        private void TeachFourteenthStep()
        {
            
        }

        /// <summary>
        /// 第十五步
        /// </summary>
        private void TeachFifteenthStep()
        {
            // Stage 15 walks the lottery. Counter 0 hides the main window's lottery lock sprite
            // and shows finger 17. Counter 1 shows finger 18. Counter 2 hides the lucky-draw
            // window and the equipment lock sprite, then chains straight into the next stage.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[15])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(17, true);
                    Window<WndMain>.Instance.Sprite_LotteryLock.gameObject.SetActive(false);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(18, true);
                    break;
                case 2:
                    Window<WndLuckDraw>.Instance.Hide();
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);

                    Window<WndMain>.Instance.Sprite_EquipLock.gameObject.SetActive(false);

                    // End and begin run back to back without messages. HandleStepEnd moves
                    // TeachStep on, then HandleStepBegin dispatches on the new value. If
                    // TeachStepIncrease took it from 15 to 16, TeachSixteenthStep runs inside this
                    // same call with its counter at 0 and shows finger 19.
                    HandleStepEnd();
                    HandleStepBegin();
                    break;
                default: break;
            }
			// This runs after the chained begin, so counter 15 only becomes 3 once the next stage
			// has already started.
			AddSecondStep(15);
        }

        /// <summary>
        /// True only during stage 15 at counter 2. That is the point after the second begin message
        /// and before the third, which hides the lucky-draw window and ends the stage.
        /// </summary>
        public bool CheckTeachFifteenthStepAndFreeLottery() 
        {
            return Singleton<GameDataManager>.Instance.TeachStep.Equals(15) && Singleton<GameDataManager>.Instance.TeachSecondaryStep[15].Equals(2);
        }

        /// <summary>
        /// 第十六步
        /// </summary>
        private void TeachSixteenthStep()
        {
            // Stage 16 walks the equipment screen. Finger 19, then finger 20 with both equipment
            // scroll views disabled, then finger 21 with an item preview, then finger 22. The last
            // beat re-enables the scroll views, hides the backpack lock sprite and ends the stage.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[16])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(19, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(20, true);
                    Window<WndEquipment>.Instance.ScrollViewEquipmentList.enabled = false;
                    Window<WndEquipment>.Instance.ScrollViewEquipment.enabled = false;
                    // If CurEquiped is non-empty, sub-steps 1 and 2 happen in one message: the
                    // counter goes from 1 to 2, the recursive call fills the preview and sets it
                    // to 3, and the return skips the trailing increment. With nothing equipped,
                    // the break leaves the counter at 2 and the preview waits for the next
                    // message.
                    if (Singleton<GameDataManager>.Instance.CurEquiped.Count == 0)
                    {
                    }
                    else
                    {
                        AddSecondStep(16);
                        TeachSixteenthStep();
                        return;
                    }
                    break;
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(21, true);
                    var instane = Window<WndTeachSecond>.Instance;
                    // The preview copies id, level, icon, quality and star level from the first
                    // entry of BeEquipItems onto the hint window, so that list must hold at least
                    // one item when this runs.
                    var beEquipItem = Window<WndEquipment>.Instance.BeEquipItems[0];

                    instane.EquipID.text = beEquipItem.EquipID.text;
                      instane.Level.text = beEquipItem.Level.text;
                      instane.Icon.spriteName = beEquipItem.Icon.spriteName;
                    instane.Quality.spriteName = beEquipItem.Quality.spriteName;
                  instane.StarLevel.text = beEquipItem.StarLevel.ToString();

                        break;
                case 3:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(22, true);
                    break;
                case 4:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    // Only this case turns the two equipment scroll views back on after sub-step 1
                    // disabled them.
                    Window<WndEquipment>.Instance.ScrollViewEquipmentList.enabled = true;
                    Window<WndEquipment>.Instance.ScrollViewEquipment.enabled = true;
                    Window<WndMain>.Instance.Sprite_BackpackLock.gameObject.SetActive(false);

                    HandleStepEnd();
                    break;
                default: break;
            }
			AddSecondStep(16);
		}

        /// <summary>
        /// 第十七步
        /// </summary>
        private void TeachSeventeenthStep()
        {
            // Stage 17 never calls AddSecondStep, so its counter does not change here. Repeated
            // begin messages keep showing the same finger: 23 while the counter is 0, and 24 if it
            // is 1. This stage does not end itself.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[17])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(23, true);
                    break;
                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(24, true);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 处理新手引导步骤开始事件
        /// </summary>
        private void HandleStepBegin()
        {
            // The hint window is opened only when absent and is reused after that; the stage
            // handlers place their finger on it.
            if (!Window<WndTeachSecond>.Exist)
                Window<WndTeachSecond>.Instance.Open();
            // Dispatches on the current stage only. Values outside 1 to 17, including 0, fall to
            // default and do nothing apart from setting the flag below.
            switch (Singleton<GameDataManager>.Instance.TeachStep)
            {
                case 1:
                    TeachFirstStep();
                    break;
                case 2:
                    TeachSecondStep();
                    break;
                case 3:
                    TeachThirdStep();
                    break;
                case 4:
                    TeachFourthStep();
                    break;
                case 5:
                    TeachFifthStep();
                    break;
                case 6:
                    TeachSixthStep();
                    break;
                case 7:
                    TeachSeventhStep();
                    break;
                case 8:
                    // Stages 8, 10, 12 and 14 have empty handlers. For them a begin message only
                    // opens the hint window and sets IsInTeachStep, and their sub-step counters
                    // stay as they are.
                    TeachEighthStep();
                    break;
                case 9:
                    TeachNinthStep();
                    break;
                case 10:
                    TeachTenthStep();
                    break;
                case 11:
                    TeachEleventhStep();
                    break;
                case 12:
                    TeachTwelfthStep();
                    break;
                case 13:
                    TeachThirteenthStep();
                    break;
                case 14:
                    TeachFourteenthStep();
                    break;
                case 15:
                    TeachFifteenthStep();
                    break;
                case 16:
                    TeachSixteenthStep();
                    break;
                case 17:
                    TeachSeventeenthStep();
                    break;
                default:
                    break;
            }

            // This is set after the handler returns. It is therefore true on return even when the
            // handler ended the stage through HandleStepEnd, which had just cleared it; stages 4,
            // 6, 9, 11, 13, 15 and 16 can do this.
            Singleton<GameDataManager>.Instance.IsInTeachStep = true;
        }

        /// <summary>
        /// 处理新手引导步骤结束事件
        /// </summary>
        private void HandleStepEnd()
        {
            // The switch sees the stage being left, before the increment. Ending stage 0 saves
            // account data and posts "EnterMainCity"; ending stage 1 closes the advertisement
            // window that TeachFirstStep opened. Other stages have no extra teardown here.
            switch (Singleton<GameDataManager>.Instance.TeachStep)
            {
                case 0:
                    Singleton<GameDataManager>.Instance.SaveAccountData();

                    Message msg = new Message("EnterMainCity");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    break;
                case 1:
                    Window<WndAdvertisement>.Instance.Close();
                    break;
                default:
                    break;
            }

            // This method resets no sub-step counter; each stage keeps reading its own slot of
            // TeachSecondaryStep.
            Singleton<GameDataManager>.Instance.TeachStepIncrease();
            Singleton<GameDataManager>.Instance.IsInTeachStep = false;

            // Logs the stage number after the increment to the Unity console.
            Debug.Log(Singleton<GameDataManager>.Instance.TeachStep);
        }

        /// <summary>
        /// Answers whether a named control may react right now. The name is looked up in two
        /// switches: a passing condition returns true at once, and a failing one breaks out. The
        /// two switches share no names, so any name not listed, including a misspelt one, reaches
        /// return false. A newly added button therefore stays disabled until it is listed here.
        /// </summary>
        public bool ButtonIsEnabled(string name, WindowItem item = null)
        {
            switch (name)  //有解锁条件的按钮
            {
                case "Button_CommonLevel":
                    // Allowed from stage 2 on, except at stages 4, 6, 9, 11, 13, 15 and 16. For
                    // example, stage 5 returns true, while stage 4 falls through to false.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 2 && Singleton<GameDataManager>.Instance.TeachStep != 4 &&
                        Singleton<GameDataManager>.Instance.TeachStep != 6 && Singleton<GameDataManager>.Instance.TeachStep != 11 &&
                        Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13 &&
                        Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_EndlessLevel":

                    // Unlocked from stage 11 on, except while stage 13, 15 or 16 is current.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 11 && Singleton<GameDataManager>.Instance.TeachStep != 9
                        && Singleton<GameDataManager>.Instance.TeachStep != 13 && Singleton<GameDataManager>.Instance.TeachStep != 15
                        && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;

                case "Button_Role":
                    // Allowed from stage 3, but not at 4, 6, 9, 11, 15 or 16. Unlike most buttons
                    // here, it stays available at stage 13, the stage that works on the role
                    // screen.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9
                        && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Weapon":
                    // Stays available during the weapon stages 4, 6 and 9; blocked at 11, 13, 15
                    // and 16 and before stage 3.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 11
                        && Singleton<GameDataManager>.Instance.TeachStep != 13
                         && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Pay":
                    // The buttons from here through "Button_VideoAd" share one rule: stage 3 or
                    // later, excluding stages 4, 6, 9, 11, 13, 15 and 16.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9
                        && Singleton<GameDataManager>.Instance.TeachStep != 13
                         && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                         && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_MoreGift":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                        && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Set":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Task":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gold":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Ranking":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift_1":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift_2":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift_3":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift_4":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Gift_5":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Sign":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Award#0":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Award#1":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_VideoAd":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                       && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 13
                       && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Lottery":
                    // Allowed at stage 15 and from 17 on, and refused silently at 16. Below 15, a
                    // refusal also shows a prompt from localization key "1350019" with its "$"
                    // replaced by "15", except at stages 2, 4, 6, 9, 11 and 13. For example, stage
                    // 3 shows the prompt and returns false.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        return true;
                    }
                    else if (Singleton<GameDataManager>.Instance.TeachStep != 2 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 13
                        && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    break;
                case "Button_Equipment":
                    // Allowed from stage 16. Below that, the same prompt with "15" appears on
                    // refusal, except at stages 2, 4, 6, 9, 11, 13 and 15.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 16)
                    {
                        return true;
                    }
                    else if (Singleton<GameDataManager>.Instance.TeachStep != 2 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 13
                        && Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    break;
                case "Button_Backpack":
                    // Allowed only after stage 16 (strictly greater). The prompt is suppressed at
                    // the same stages as for equipment, plus 16.
                    if (Singleton<GameDataManager>.Instance.TeachStep > 16)
                    {
                        return true;
                    }
                    else if (Singleton<GameDataManager>.Instance.TeachStep != 2 && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6
                        && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 13
                        && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
                    {
                        Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    break;
                case "Button_Level":
                    // The level-screen buttons need stage 3, except "Button_LevelBegin", which is
                    // already allowed at stage 2.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_LevelReturn":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_LevelBegin":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 2)
                    {
                        return true;
                    }
                    break;
                case "Button_LevelRight":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_Fight":
                    // Allowed from stage 3. During stage 2 it is allowed only once TeachSecondStep
                    // has run three times and left counter 2 at 3 or more, that is, after finger
                    // position 2 has been shown.
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    else if (Singleton<GameDataManager>.Instance.TeachStep == 2 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[2] >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_LevelReadyReturn":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_Buy#0":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_Buy#1":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_Buy#2":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 3)
                    {
                        return true;
                    }
                    break;
                case "Button_Buy":
                    // These checks look at stage 6 alone: the button is blocked while stage 6 is
                    // current, whatever its sub-step.
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_Equip":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_UnLock":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_Uplv":
                    // Always allowed, regardless of stage.
                    return true;
                case "Button_UnLockTry":
                    // Trial buttons are blocked during stages 4 and 9, the two stages that select
                    // a weapon for the player.
                    if (Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 9)
                    {
                        return true;
                    }
                    break;
                case "Button_Try":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 9)
                    {
                        return true;
                    }
                    break;
                case "Button_PlayVideo":
                    return true;
                case "Button_Select":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_UpLvReturn":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_SuperUpLv":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 6)
                    {
                        return true;
                    }
                    break;
                case "Button_CommonUpLv":
                    return true;
                case "Button_Return":
                    if (Singleton<GameDataManager>.Instance.TeachStep >= 11)
                    {
                        return true;
                    }
                    break;
                case "Button_next":
                    // The lottery-window controls here are blocked only during stage 15; the
                    // ten-times button below is always allowed.
                    if (Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        return true;
                    }
                    break;
                case "Button_pre":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        return true;
                    }
                    break;
                case "Button_normalchest_btn_onetimes":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        return true;
                    }
                    break;
                case "Button_seniorchest_btn_onetimes":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        return true;
                    }
                    break;
                case "Button_seniorchest_btn_tentimes":
                    return true;
                case "Button_close":
                    if (Singleton<GameDataManager>.Instance.TeachStep != 15)
                    {
                        return true;
                    }
                    break;
                case "Button_Close":
                    // These are allowed strictly after stage 16. "Button_Close" and "Button_close"
                    // above are separate cases, because the switch compares strings
                    // case-sensitively.
                    if (Singleton<GameDataManager>.Instance.TeachStep > 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Left":
                    if (Singleton<GameDataManager>.Instance.TeachStep > 16)
                    {
                        return true;
                    }
                    break;
                case "Button_Right":
                    if (Singleton<GameDataManager>.Instance.TeachStep > 16)
                    {
                        return true;
                    }
                    break;
                case "Sprite_Lock":
                    if (Singleton<GameDataManager>.Instance.TeachStep > 16)
                    {
                        return true;
                    }
                    break;

            }

            switch (name)  //有解锁条件的按钮
            {
                case "Button_Prop":
                case "Button_Attack":
                case "Button_Roll":
                case "Button_CarrierSkill":
                case "Button_Pause":
                case "Button_BuyWeapon":
                case "Button_BuyGift":
                case "Button_PlayVideo#0":
                case "Button_PlayVideo#1":
                case "Button_PlayVideo#2":
                case "Button_Reload":
                case "Button_OK":
                    // In-battle controls are refused only while stage 3, 5 or 7 is current and its
                    // counter is 1 or 2. That span runs from the pause set by that stage's first
                    // begin message until the next begin message restores time. For example, stage
                    // 5 with counter 2 gives false, stage 5 with counter 3 gives true, and stage 4
                    // gives true at any counter.
                    if ((Singleton<GameDataManager>.Instance.TeachStep != 3 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 2))
                    && (Singleton<GameDataManager>.Instance.TeachStep != 5 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 2))
                    && (Singleton<GameDataManager>.Instance.TeachStep != 7 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 2)))
                    {
                        return true;
                    }
                    break;
                // Each prop button drops one stage from that check: this one stays usable during
                // stage 3's pause, "Button_PropAddBullet" during stage 5's and "Button_PropBomb"
                // during stage 7's.
                case "Button_PropAddHp":
                    if ((Singleton<GameDataManager>.Instance.TeachStep != 5 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 2))
                    && (Singleton<GameDataManager>.Instance.TeachStep != 7 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 2)))
                    {
                        return true;
                    }
                    break;
                case "Button_PropAddBullet":
                    if ((Singleton<GameDataManager>.Instance.TeachStep != 3 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 2))
                    && (Singleton<GameDataManager>.Instance.TeachStep != 7 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[7] != 2)))
                    {
                        return true;
                    }
                    break;
                case "Button_PropBomb":
                    if ((Singleton<GameDataManager>.Instance.TeachStep != 3 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[3] != 2))
                    && (Singleton<GameDataManager>.Instance.TeachStep != 5 ||
                        (Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 1 && Singleton<GameDataManager>.Instance.TeachSecondaryStep[5] != 2)))
                    {
                        return true;
                    }
                    break;
                case "Button_TryReturn":
                    // Always allowed, regardless of stage.
                    return true;
            }

            // Reached by every name not matched above and by every condition that failed.
            return false;
        }

        /// <summary>
        /// Shows text in the cost prompt window. If the window already exists, only its label is
        /// replaced and ReastTween is called on it; otherwise Open runs first and the label is
        /// written afterwards.
        /// </summary>
        private void Prompt(string text)
        {
            if (Window<WndCostPrompt>.Exist)
            {
                Window<WndCostPrompt>.Instance.LabelPrompt.text = text;
                Window<WndCostPrompt>.Instance.ReastTween();
            }
            else
            {
                Window<WndCostPrompt>.Instance.Open();
                Window<WndCostPrompt>.Instance.LabelPrompt.text = text;
            }
        }
    }
}
