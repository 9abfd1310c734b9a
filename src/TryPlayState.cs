/*
 * Runs the try-play game state. Entering registers three command messages, shows a loading window
 * and loads the level given by Global.LevelID; the load callback then opens the combat windows and
 * starts spawning. While the state is active, the per-frame updates drive async loading, units,
 * drops and the level. A death respawns the local player after a delay, and a settle command leads
 * back to the main city by posting the enter-main-city command that this state also handles. Exit
 * undoes the registrations, closes the windows and resets the try-play globals.
 */
using BeldeVia.Data;
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    /// <summary>
    /// 体验模式状态
    /// </summary>
    public sealed class TryPlayState : GameState
    {
        public TryPlayState()
        {

        }

        public EGameStateType StateType { get { return EGameStateType.EGST_TryPlay; } }

        public void Init()
        {
        }

        public void Destroy()
        {
            Window<WndDialogue>.Instance.Close();
            Window<WndReady>.Instance.Close();
            Window<WndCombat>.Instance.Close();
            Window<WndVictory>.Instance.Close();
        }

        /// <summary>
        /// The loading window shown here stays up until OnSceneLoadFinished hides it after the
        /// level has loaded.
        /// </summary>
        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);

            Window<WndLoading>.Instance.Show();
            Singleton<LevelManager>.Instance.LoadByExcel(Global.LevelID, OnSceneLoadFinished);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);

            Window<WndReady>.Instance.Close();
            Window<WndCombat>.Instance.Close();
            Window<WndDialogue>.Instance.Close();
            Window<WndVictory>.Instance.Close();

            Singleton<InputManager>.Instance.EnableJoystick = false;
            // Clearing the try-play role and weapon IDs and setting the level type to none resets
            // this mode's globals for the next state.
            Global.TryPlayRoleID = string.Empty;
            Global.TryPlayWeaponID = string.Empty;
            Singleton<LevelManager>.Instance.LevelType = ELevelType.ELT_None;
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            Singleton<DropThingManager>.Instance.Update(fTick);
            Singleton<LevelManager>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {
            // Exist is tested first, and && stops there when it is false, so Instance is read only
            // when the window exists.
            if (Window<WndReady>.Exist && Window<WndReady>.Instance.IsVisible)
            {
                Window<WndReady>.Instance.UpDate(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "CMD_ENTERMAINCITY":
                    Window<WndCombat>.Instance.Close();

                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "CMD_DEAD":
                    LocalPlayer unit = Singleton<UnitManager>.Instance.LocalPlayer;
                    // The dead unit is captured now but read 2.5 seconds later, when the timer
                    // fires. Its gold, position and resource ID are copied before DestroyUnit
                    // removes it, and a fresh local player is created at the same position with
                    // level data from a new RoleDataEntity.
                    Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0, (object[] obj) =>
                    {
                        int oldAssets = unit.Attrib.CurGold;
                        Vector3 pos = unit.Position;
                        RoleDataEntity data = new RoleDataEntity(unit.Entity.ResID);
                        Singleton<UnitManager>.Instance.DestroyUnit(unit);

                        Unit newLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                            data.ResID, pos, 180.0f, data.CurrentLevel, data.CurrentStarLevel, data.CurrentSuperLevel, true, false);
                        newLocalPlayer.ActionStatus.ChangeAction(ActionCommon.Relive);

                        Singleton<LevelManager>.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);

                        // Carries the gold the dead player held over to the respawned one.
                        newLocalPlayer.Attrib.CurGold = oldAssets;

                        Window<WndCombat>.Instance.PropButton.isEnabled = true;
                        Window<WndCombat>.Instance.PropEffect.Active = true;
                        Window<WndCombat>.Instance.PropCD.fillAmount = 0;

                        // The new player is invulnerable for 4.167 seconds. The inner timer clears
                        // the flag on whichever unit is the local player when it fires.
                        newLocalPlayer.ActionStatus.IsGod = true;
                        Singleton<TimerManager>.Instance.AddTimer(4.167f, false, 0, objs =>
                        {
                            Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.IsGod = false;
                        });
                    });
                    break;
                case "CMD_SETTLEACCOUNT":
                    // After two seconds this posts CMD_ENTERMAINCITY, which this same handler
                    // receives and turns into the change to the main-city state.
                    Singleton<TimerManager>.Instance.AddTimer(2.0f, false, 0, objs =>
                    {
                        Singleton<MsgManager>.Instance.PostMessage(new Message("CMD_ENTERMAINCITY"));
                    });
                    break;
            }
        }

        void OnSceneLoadFinished()
        {
            Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "9", Vector3.zero, 180.0f, 1u, 1u);
            Singleton<UnitManager>.Instance.Destroy();
            Singleton<DropThingManager>.Instance.Destroy();

            WeaponDataEntity data = new WeaponDataEntity("WQ12003", 1u, 0, 1u);
            uint baseAttack = data.PhysicalAttack;

            Window<WndCombat>.Instance.Open(true);
            Window<WndReady>.Instance.Open(false);
            Window<WndDialogue>.Instance.Open(false);
            Window<WndVictory>.Instance.Open(true);

            // The pause button and the parents of the three prop buttons are passed to the
            // shielding calls, and the return button is switched on.
            Window<WndCombat>.Instance.ShieldingButton(new[] { "Button_Pause" });
            Window<WndCombat>.Instance.ShieldingButtonParent(new[] { "Button_PropAddHp", "Button_PropAddBullet", "Button_PropBomb" });
            Window<WndCombat>.Instance.Button_Return.gameObject.SetActive(true);

            Singleton<DropItemManager>.Instance.BuildDropItem();

            // Camera binding, spawner setup and the unit hash come after the windows and drop
            // items. The loading window is hidden only after these steps.
            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash(true);

            Window<WndLoading>.Instance.Hide();
        }
    }
}
