/*
 * Runs the tutorial level. Enter registers step, death and leave messages and loads "level_teach",
 * and the load callback creates the tutorial player and sends the first step-begin message. Each
 * step begin waits a step-specific delay, then pauses time and the joystick and shows the teach
 * window for the current step. A step end resumes time, advances mCurTeachStep and hides the
 * window. Death revives the tutorial role in place after 2.5 s, and EnterMainCity leaves for the
 * login or main city state.
 */
using UnityEngine;
namespace BeldeVia
{
    public sealed class TeachState : GameState
    {
        /// <summary>
        /// 当前教学步数
        /// </summary>
        int mCurTeachStep = 0;

        /// <summary>
        /// 最大教学步数
        /// </summary>
        int mMaxTeachStep = 5;

        #region GameState 成员函数
        public TeachState() { }

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_Teach; }
        }

        public void Init() {}

        /// <summary>
        /// Closes only the two tutorial windows; the message handlers are removed in Exit.
        /// </summary>
        public void Destroy()
        {
            Window<WndCombat>.Instance.Close();
            Window<WndTeach>.Instance.Close();
        }

        public void Enter()
        {
            // Both counters are reset, so entering the tutorial again starts at step 0.
            mMaxTeachStep = 5;
            mCurTeachStep = 0;
            Singleton<GameDataManager>.Instance.AutoPresent = true;
            // Handlers are registered before the level loads, and Exit removes the same four
            // names.
            Singleton<MsgManager>.Instance.Register("GDS_TEACHSTEPBEGIN", OnMessage);
            Singleton<MsgManager>.Instance.Register("GDS_TEACHSTEPEND", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Register("EnterMainCity", OnMessage);

            Window<WndLoading>.Instance.Show();
            Singleton<LevelManager>.Instance.Load("level_teach", OnSceneLoadFinished);
        }

        public void Exit() 
        {
            Singleton<MsgManager>.Instance.Unregister("GDS_TEACHSTEPBEGIN", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("GDS_TEACHSTEPEND", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("EnterMainCity", OnMessage);

            Window<WndCombat>.Instance.Close();
            Window<WndTeach>.Instance.Close();
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            // Update DropItem
            Singleton<DropThingManager>.Instance.Update(fTick);
            Singleton<LevelManager>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick) { }

        public void LateUpdate(float fTick) 
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        public void OnMessage(Message msg) 
        {
            switch (msg.Name)
            {
                case "GDS_TEACHSTEPBEGIN":          // 教学步骤开始
                    {
                        TeachStepBeginHandle();
                    }
                    break;
                case "GDS_TEACHSTEPEND":            // 教学步骤结束
                    {
                        TeachStepEndHandle();
                    }
                    break;
                case "EnterMainCity":
                    {
                        // The login window is closed only if it exists, and the game manager is
                        // reset before the state change.
                        if (Window<WndLogin>.Exist)
                        {
                            Window<WndLogin>.Instance.Close();
                        }
                        GameManager.Instance.Reset();
                        // Online, the login state logs the player in and opens the online hub.
                        Singleton<GameStateManager>.Instance.ChangeState(WndMainCity.Online ? EGameStateType.EGST_Login : EGameStateType.EGST_MainCity);
                    }
                    break;
                case "CMD_DEAD":
                    {
                        // Gold and position are read when the 2.5 s timer fires, not at the moment
                        // of death. The old unit is then replaced at that spot by a tutorial-role
                        // unit that keeps the gold and is invulnerable for 4.167 s.
                        LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
                        Window<WndTeach>.Instance.Show();
                        Window<WndTeach>.Instance.WidgetDead.gameObject.SetActive(true);
                        Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0,
                        delegate(object[] obj)
                        {
                            Window<WndTeach>.Instance.WidgetDead.gameObject.SetActive(false);
                            Window<WndTeach>.Instance.Hide();
                            int gold = player.Attrib.CurGold;
                            Vector3 position = player.Position;
                            RoleDataEntity teachRole = Singleton<GameDataManager>.Instance.TeachRole;
                            Singleton<UnitManager>.Instance.DestroyUnit(player);
                            Unit unit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, teachRole.ResID, position, 180,
                                teachRole.CurrentLevel, teachRole.CurrentStarLevel, teachRole.CurrentSuperLevel, true, false);
                            unit.ActionStatus.ChangeAction(ActionCommon.Relive, 0);
                            Singleton<LevelManager>.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);
                            unit.Attrib.CurGold = gold;
                            Window<WndCombat>.Instance.PropButton.isEnabled = true;
                            Window<WndCombat>.Instance.PropEffect.Active = true;
                            Window<WndCombat>.Instance.PropCD.fillAmount = 0;
                            unit.ActionStatus.IsGod = true;
                            Singleton<TimerManager>.Instance.AddTimer(4.167f, false, 0, 
                                delegate(object[] objs)
                                {
                                    // Clears IsGod on the local player at that time, not on the
                                    // unit created above.
                                    Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.IsGod = false;
                                });
                        });
                    }
                    break;
            }
        }
        #endregion

        #region 内部函数
        void OnSceneLoadFinished()
        {
            Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "9",
                Vector3.zero, 180f, 1, 1, 0);
            Singleton<UnitManager>.Instance.Destroy();

            Singleton<DropThingManager>.Instance.Destroy();

            WeaponDataEntity tEntity = new WeaponDataEntity("WQ12003", 1, 0, 1, false);
			tEntity.PhysicalAttack.ToString();

            Window<WndCombat>.Instance.Open(false);
            // The pause button and the three prop buttons are shielded in the combat window for
            // the tutorial.
            Window<WndCombat>.Instance.ShieldingButton("Button_Pause");
            Window<WndCombat>.Instance.ShieldingButtonParent("Button_PropAddHp", "Button_PropAddBullet", "Button_PropBomb");
            Window<WndTeach>.Instance.Open(false);

            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash();
            Window<WndLoading>.Instance.Hide();
            // The joystick stays off until the first step end turns it back on.
            Singleton<InputManager>.Instance.EnableJoystick = false;
            // The tutorial registers no unit spawner: its player is made here, then step 0 begins.
            RoleDataEntity teachRole = Singleton<GameDataManager>.Instance.TeachRole;
            Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, teachRole.ResID, Vector3.zero, 180,
                teachRole.CurrentLevel, teachRole.CurrentStarLevel, teachRole.CurrentSuperLevel);
            // mCurTeachStep is 0 here, so this message schedules step 0's 0.75 s delay.
            Singleton<MsgManager>.Instance.SendMessage(new Message("GDS_TEACHSTEPBEGIN"));
        }

        /// <summary>
        /// Timer callback shared by the delayed steps. Setting Time.timeScale to 0 freezes scaled
        /// game time while the teach window shows the current step.
        /// </summary>
        void TimerHandlTeachStep(params object[] param)
        {
            Time.timeScale = 0;
            Singleton<InputManager>.Instance.EnableJoystick = false;
            Window<WndTeach>.Instance.Show();
            Window<WndTeach>.Instance.HandleTeachBeginStep(mCurTeachStep);
        }

        void TeachStepBeginHandle()
        {
            // Delays in seconds by step: 0 waits 0.75, 1 waits 2, 2 waits 4, 3 waits 2.5 and 5
            // waits 3. Step 4 has no delay and no pause, and any other value matches no case and
            // does nothing.
            switch (mCurTeachStep)
            {
                case 0:
                    {
                        Singleton<TimerManager>.Instance.AddTimer(0.75f, false, 0, TimerHandlTeachStep);
                    }
                    break;
                case 1:
                    {
                        Singleton<TimerManager>.Instance.AddTimer(2.0f, false, 0, TimerHandlTeachStep);
                    }
                    break;
                case 2:
                    {
                        Singleton<TimerManager>.Instance.AddTimer(4.0f, false, 0, TimerHandlTeachStep);
                    }
                    break;
                case 3:
                    {
                        Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0, TimerHandlTeachStep);
                    }
                    break;
                case 4:
                    {
                        // Step 4 is shown without pausing time. The counter then moves to 5, and
                        // the recursive call schedules step 5's 3 s timer.
                        Window<WndTeach>.Instance.HandleTeachBeginStep(mCurTeachStep);
                        mCurTeachStep++;
                        // No weapon to pick up headless: step 5 follows at once.
                        TeachStepBeginHandle();
                        break;
                    }
                case 5:
                    {
                        Singleton<TimerManager>.Instance.AddTimer(3.0f, false, 0, TimerHandlTeachStep);
                        break;
                    }
            }

        }

        /// <summary>
        /// The end handler receives the step that just ended. For example, ending step 2 moves the
        /// counter to 3, calls HandleTeachEndStep(2) and, because 3 matches, sends a begin message
        /// that starts step 3's 2.5 s delay.
        /// </summary>
        void TeachStepEndHandle()
        {
            // Time scale and joystick are restored first, undoing the pause set by the timer
            // callback.
            Time.timeScale = 1;
            Singleton<InputManager>.Instance.EnableJoystick = true;
            mCurTeachStep++;
            
            Window<WndTeach>.Instance.HandleTeachEndStep(mCurTeachStep-1);
            Window<WndTeach>.Instance.Hide();
            // Steps 2 and 3 do not begin the next step themselves.
            if (mCurTeachStep == 3 || mCurTeachStep == 4)
                Singleton<MsgManager>.Instance.SendMessage(new Message("GDS_TEACHSTEPBEGIN"));
        }
        #endregion

    }
}
