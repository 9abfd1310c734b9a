/*
 * Runs the in-level play state. Enter registers six command messages and loads the level, and a
 * load-finished callback opens the combat windows and starts the spawner. The per-frame methods
 * tick the loader, units, drops and level. OnMessage handles leave requests, an animation event,
 * death, revive and level settlement. Exit removes the handlers Enter added, closes the windows
 * and clears the temporary role, weapon and level type, while Destroy only closes windows. Leaving
 * goes through the game state manager, either straight to the main city or through SkipState with
 * its EnterPlayStata flag set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
    public sealed class PlayState : GameState
    {
        /// <summary>
        /// Unit destroyed when an "AniEvt_End" animation event arrives; while it is null that event
        /// changes nothing.
        /// </summary>
        Monster mBoss;

        public PlayState() { }

        #region GameState ╝╠│ą║»╩²
        /// <summary>
        /// Explicit interface implementation, so StateType can only be read through a GameState
        /// reference, not through a PlayState variable.
        /// </summary>
        EGameStateType GameState.StateType
        {
            get { return EGameStateType.EGST_Play; }
        }

        public void Init()
        {            
        }

        /// <summary>
        /// Closes the in-level windows but unregisters no messages. Unlike Exit it does not close
        /// WndTaskEnd and keeps the temporary role and weapon, and it also closes
        /// WndBuyStrategyProp. Windows tested with Exist are disposed or closed only when they have
        /// already been created.
        /// </summary>
        public void Destroy()
        {
            Window<WndReady>.Instance.Close();
            Window<WndCombat>.Instance.Close();
            Window<WndRevive>.Instance.Close();
            Window<WndPause>.Instance.Close();
            Window<WndEndlessEnd>.Instance.Close();
            Window<WndGiftInGame>.Instance.Close();
            Window<WndDialogue>.Instance.Close();
            Window<WndVictory>.Instance.Close();
            Window<WndPaymentOptions>.Instance.Close();
            if(Window<WndTeachSecond>.Exist)
            {
                Window<WndTeachSecond>.Instance.Dispose();
            }

            if (Window<WndAdvertisement>.Exist)
            {
                Window<WndAdvertisement>.Instance.Dispose();
            }
            if(Window<WndBuyStrategyProp>.Exist)
            {
                Window<WndBuyStrategyProp>.Instance.Close();
            }            
        }

        /// <summary>
        /// Handlers are registered before loading starts so messages raised while the level builds
        /// are not lost. "level_test" and a level the server started load by name, every other
        /// level by its ID from the level table.
        /// </summary>
        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERSKIP", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ANIEVT", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_REVIVE", OnMessage);
            // Rolling tips are switched on before the loading window shows; each load-finished
            // callback hides the window again.
            Window<WndLoading>.Instance.SetRollTip(true);
            Window<WndLoading>.Instance.Show();
            if(Global.LevelName == "level_test")
            {
                // The test level has its own callback, which opens fewer windows, turns the
                // joystick on and counts no daily task.
                Singleton<LevelManager>.Instance.Load("level_test", OnTestLoadFinished);
            }
            else if (WndMainCity.ServerLevel)
            {
                // a level the server started is the one its LEVEL row (LevelName) names
                Singleton<LevelManager>.Instance.Load(Global.LevelName, OnSceneLoadFinished);
            }
            else
            {
                Singleton<LevelManager>.Instance.LoadByExcel(Global.LevelID, OnSceneLoadFinished);
            }
        }

        /// <summary>
        /// Unregisters the same six names Enter registered, closes the play windows, drops the
        /// temporary role and weapon, and sets the level type back to ELT_None.
        /// </summary>
        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERSKIP", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ANIEVT", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_REVIVE", OnMessage);

            Window<WndReady>.Instance.Close();
            Window<WndCombat>.Instance.Close();
            Window<WndRevive>.Instance.Close();
            Window<WndPause>.Instance.Close();
            Window<WndEndlessEnd>.Instance.Close();
            Window<WndTaskEnd>.Instance.Close();
            Window<WndGiftInGame>.Instance.Close();
            Window<WndDialogue>.Instance.Close();
            Window<WndVictory>.Instance.Close();
            Window<WndPaymentOptions>.Instance.Close();
            if (Window<WndTeachSecond>.Exist)
            {
                Window<WndTeachSecond>.Instance.Dispose();
            }

            if (Window<WndAdvertisement>.Exist)
            {
                Window<WndAdvertisement>.Instance.Dispose();
            }

            Singleton<GameDataManager>.Instance.TempRole = null;
            Singleton<GameDataManager>.Instance.TempWeapon = null;

            Singleton<LevelManager>.Instance.LevelType = ELevelType.ELT_None;
        }

        /// <summary>
        /// Ticks the async loader, units, drops and level manager in that order each frame.
        /// </summary>
        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            // Update DropItem
            Singleton<DropThingManager>.Instance.Update(fTick);
            Singleton<LevelManager>.Instance.Update(fTick);
        }

        /// <summary>
        /// Only the end-of-level and ready windows are ticked here, each one only when it exists
        /// and is visible. Exist comes first in every test, so Instance is reached only for a
        /// window that has been created.
        /// </summary>
        public void FixedUpdate(float fTick)
        {
            if (Window<WndEndlessEnd>.Exist && Window<WndEndlessEnd>.Instance.IsVisible)
            {
                Window<WndEndlessEnd>.Instance.UpDate(fTick);
            }
            if (Window<WndTaskEnd>.Exist && Window<WndTaskEnd>.Instance.IsVisible)
            {
                Window<WndTaskEnd>.Instance.UpDate(fTick);
            }
            if (Window<WndReady>.Exist && Window<WndReady>.Instance.IsVisible)
            {
                Window<WndReady>.Instance.UpDate(fTick);
            }

            if (Window<WndLevelEnd>.Exist && Window<WndLevelEnd>.Instance.IsVisible)
            {
                Window<WndLevelEnd>.Instance.Update(fTick);
            }

            if (Window<WndBossChallengeLevelEnd>.Exist && Window<WndBossChallengeLevelEnd>.Instance.IsVisible)
            {
                Window<WndBossChallengeLevelEnd>.Instance.Update(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        /// <summary>
        /// Dispatches the six names registered in Enter; any other name falls to the default case
        /// and does nothing.
        /// </summary>
        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                // Closes combat and resets the game manager before switching straight to the main
                // city state.
                case "CMD_ENTERMAINCITY":
                    {
                        Window<WndCombat>.Instance.Close();
                        GameManager.Instance.Reset();
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    }
                    break;
                case "CMD_ENTERSKIP":
                    {
                        Window<WndCombat>.Instance.Close();
                        GameManager.Instance.Reset();
                        // The static flag tells SkipState, once it has loaded the MainCity scene,
                        // to switch back to the play state and start mission statistics instead of
                        // going to the main city.
                        SkipState.EnterPlayStata = true;
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Skip);
                    }
                    break;
                case "CMD_ANIEVT":
                    {
                        // The event name is read from the message's "EventName" argument; only
                        // "AniEvt_End" is handled, and other names pass through unchanged.
                        string tEvtName = msg.GetArg("EventName") as string;
                        switch(tEvtName)
                        {
                            case "AniEvt_End":
                                {
                                    // With a boss present, this closes the warning, destroys the
                                    // boss, rebinds the camera, starts the spawner, and shows
                                    // combat plus the ready window with a 5 s delay.
                                    if (mBoss != null)
                                    {
                                        Window<WndWarning>.Instance.Close();
                                        Singleton<UnitManager>.Instance.DestroyUnit(mBoss);
                                        Singleton<InputManager>.Instance.BindGameCamera();
                                        Singleton<LevelManager>.Instance.InitSpawner();

                                        Window<WndCombat>.Instance.Show();
                                        Window<WndReady>.Instance.SetDelayTime(5f);
                                        Window<WndReady>.Instance.Show();
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case "CMD_DEAD":
                    {
                        // The player is captured when the message arrives. The one-shot timer
                        // shows the revive window 2.5 s later and passes this unit's resource ID
                        // and the position it holds when the timer fires.
                        LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
                        Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0,
                        delegate(object[] obj) 
                        {
                            Window<WndRevive>.Instance.Show();
                            Window<WndRevive>.Instance.SetPlayer(player, player.ResID, player.Position);
                        });
                    }
                    break;
                case "CMD_REVIVE":
                    {
                        // 清除玩家单位，创建新的玩家单位
                        Unit unit = msg.GetArg("Unit") as Unit;
                        // Gold is read before the old unit is destroyed and written onto the new
                        // unit after it is created.
                        int tGold = unit.Attrib.CurGold;
                        string strWeaponInfo = string.Empty;
                        // A picked-up weapon is kept only while it has bullets left in total. Its
                        // ID, level, current bullets and total bullets are packed into one string;
                        // for example ID "W1", level 2, 30 and 120 give "W1|2|30|120".
                        if(unit.PickupWeapon != null && unit.PickupWeapon.CurTotalBullets > 0)
                        {
                            strWeaponInfo = string.Format("{0}|{1}|{2}|{3}", unit.PickupWeapon.Entity.ID, 
                                                            unit.PickupWeapon.Entity.CurrentLevel,
                                                            unit.PickupWeapon.CurBullets,
                                                            unit.PickupWeapon.CurTotalBullets);
                        }
                        Singleton<UnitManager>.Instance.DestroyUnit(unit);
                        // The new local player takes its resource ID and position from the message
                        // arguments, and its level, star level and super level from the current
                        // role.
                        Unit player = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                            (string)msg.GetArg("ResID"), (Vector3)msg.GetArg("Position"), 180f,
                            Singleton<GameDataManager>.Instance.CurRole.CurrentLevel, Singleton<GameDataManager>.Instance.CurRole.CurrentStarLevel, Singleton<GameDataManager>.Instance.CurRole.CurrentSuperLevel, true, false);
                        player.Attrib.CurGold = tGold;

                        // 当玩家复活后，要根据复活玩家购买的武器数据去设置武器属性
                        if (!string.IsNullOrEmpty(strWeaponInfo))
                        {
                            // Splitting the sample string gives "W1", "2", "30" and "120". The ID
                            // and level re-equip the pickup weapon, then the two counts restore
                            // its bullets and the combat window's bullet display.
                            string[] strValues = strWeaponInfo.Split('|');
                            player.SwitchWeapon(strValues[0], Unit.ESwitchWeaponType.ESWT_Pickup, 
                                                Convert.ToInt32(strValues[1]), 0, 0);
                            player.PickupWeapon.SetCurBullets(Convert.ToInt32(strValues[2]), Convert.ToInt32(strValues[3]));
                            Window<WndCombat>.Instance.SetBullets(player.PickupWeapon);
                        }

                        // The game result goes back to Continue, and the prop button, effect and
                        // cooldown fill are reset before the relive action starts.
                        Singleton<LevelManager>.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);
                        Window<WndCombat>.Instance.PropButton.isEnabled = true;
                        Window<WndCombat>.Instance.PropEffect.Active = true;
                        Window<WndCombat>.Instance.PropCD.fillAmount = 0;
                        player.ActionStatus.ChangeAction(ActionCommon.Relive, 0);
                        // Invincibility lasts 4.167 s. The timer clears IsGod on whichever unit is
                        // the local player when it fires, not on this captured reference.
                        player.ActionStatus.IsGod = true;
                        Singleton<TimerManager>.Instance.AddTimer(4.167f,
                        false, 0, delegate(object[] objs) 
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.IsGod = false;
                            });
                    }
                    break;
                case "CMD_SETTLEACCOUNT":
                    {
                        Window<WndCombat>.Instance.Hide();
                        // Win, Time, Integral and MaxSpawnTimes are unboxed with direct casts, so
                        // each argument must hold exactly a bool, float, int and int.
                        bool bResult = (bool)msg.GetArg("Win");
                        float fTime = (float)msg.GetArg("Time");
                        int integral = (int)msg.GetArg("Integral");
                        int maxSpawnTimes = (int)msg.GetArg("MaxSpawnTimes");

                        if(bResult)
                        {
                            DataStatisticOperator.EndMission(Global.LevelID.ToString(), false, "default");
                        }
                        else
                        {
                            DataStatisticOperator.EndMission(Global.LevelID.ToString(), true, "default");
                        }

                        // Endless mode always shows its own end window whatever the result. Boss
                        // challenge shows its end window only on a win. Other levels except the
                        // tutorial show the level-end window only on a win; on a loss the
                        // recommended-weapon offer opens.
                        // A daily or weekly level the server started is settled with it and ends in WndTaskEnd.
                        if (WndMainCity.ServerLevel && (Global.SCLevelType == Deploy.LevelType.ELT_Daily || Global.SCLevelType == Deploy.LevelType.ELT_Week))
                        {
                            // Time is sent in milliseconds (12.5 s becomes 12500), and the score
                            // and max spawn count are cast to uint. The task-end window opens only
                            // when EndLevel invokes the callback, which passes it the reward
                            // items.
                            Singleton<SettleAccountManager>.Instance.EndLevel(bResult ? VALLANIA.MISSION_REQ_CODE.MISSION_WIN : VALLANIA.MISSION_REQ_CODE.MISSION_LOSE,
                                (uint)integral, (uint)(fTime * 1000), (uint)maxSpawnTimes, delegate(VALLANIA.RETURN_CODE ret, List<ItemMapCell> items, uint stars, uint score)
                            {
                                Window<WndTaskEnd>.Instance.Open();
                                Window<WndTaskEnd>.Instance.Init(bResult, fTime, items);
                            });
                        }
                        else if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
                        {
                            // an endless run the server started is settled with it too (its score, waves and seconds)
                            if (WndMainCity.ServerLevel)
                                Singleton<SettleAccountManager>.Instance.EndLevel(VALLANIA.MISSION_REQ_CODE.MISSION_WIN, (uint)integral, (uint)(fTime * 1000), (uint)maxSpawnTimes, null);
                            Window<WndEndlessEnd>.Instance.Show();
                            // The gold shown is parsed from the combat window's drop-gold label
                            // text, so that label must hold a plain unsigned number.
                            Window<WndEndlessEnd>.Instance.Init(fTime, (uint)integral, Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));
                        }
                        else if(Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_BossChallenge && bResult)
                        {
                            // The score is added to the local record of the current challenge
                            // level before the award list for the current week index is fetched.
                            int currentLevelID = BossChallengeNativeData.CurrentChallengeLevelID;
                            BossChallengeNativeData.AddIntegral(currentLevelID, integral);
                            List<Deploy.DAILYEQUIPMENT_DATA> awardItemsData = GetCurrentChallengeData().GetWeekAwardItems(BossChallengeNativeData.CurrentWeekAwardIndex);
                            // The receive index is clamped to the last award; for example index 5
                            // with three awards gives Mathf.Min(5, 2) = 2.
                            int currentRecieveAwardsIndex = Mathf.Min(BossChallengeNativeData.GetRecieveAwardsIndex(currentLevelID), awardItemsData.Count - 1);
                            // While drops are being absorbed, the end window opens from a 2 s
                            // one-shot timer; otherwise it opens at once. Both paths pass the same
                            // arguments.
                            if(Singleton<DropThingManager>.Instance.AbsorbedDropThings())
                            {
                                Singleton<TimerManager>.Instance.AddTimer(2, false, 0, delegate(object[] obj) 
                                {
                                    Window<WndBossChallengeLevelEnd>.Instance.Open();
                                    Window<WndBossChallengeLevelEnd>.Instance.SetGameResult(fTime, (uint)integral, Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text), awardItemsData[currentRecieveAwardsIndex].Integral);
                                });
                            }
                            else
                            {
                                Window<WndBossChallengeLevelEnd>.Instance.Open();
                                Window<WndBossChallengeLevelEnd>.Instance.SetGameResult(fTime, (uint)integral, Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text), awardItemsData[currentRecieveAwardsIndex].Integral);
                            }
                        }
                        else if(Singleton<LevelManager>.Instance.LevelType != ELevelType.ELT_Teach)
                        {
                            if (bResult)
                            {
                                // 玩家胜利之后，看看是否要打开广告页面
                                Deploy.Outline localLevelOutline = DataContainer<string, Deploy.Outline>.Instance.Items[Global.LevelID.ToString()];
                                // The outline row is keyed by the level ID string. Its JumpAD
                                // value selects the AD row, which supplies the gift bag's AdID.
                                Deploy.AD ad = DataContainer<string, Deploy.AD>.Instance[localLevelOutline.JumpAD.Value.ToString()];
                                // The ad opens only when TargetType converts to true and that
                                // AdID's bought count is 0. The widget is named from the value (3
                                // gives "Widget_Ad#3"), and only values 0 and 7 get a discount
                                // taken from AwardCurTime[1].
                                if (Convert.ToBoolean(localLevelOutline.JumpAD.TargetType)
                                    && 0 == Singleton<GameDataManager>.Instance.ADBeenBoughts[Convert.ToInt32(ad.ToGiftBag.AdID)])
                                {
                                    Window<WndAdvertisement>.Instance.Open();
                                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + localLevelOutline.JumpAD.Value, true);
                                    if (localLevelOutline.JumpAD.Value == 0 || localLevelOutline.JumpAD.Value == 7)
                                    {
                                        Window<WndAdvertisement>.Instance.SetDiscount((int)Singleton<GameDataManager>.Instance.AwardCurTime[1], (int)localLevelOutline.JumpAD.Value);
                                    }
                                }

                                // After any ad, the level-end window follows the same timing as in
                                // boss challenge: a 2 s delay while drops are absorbed, otherwise
                                // immediately.
                                if (Singleton<DropThingManager>.Instance.AbsorbedDropThings())
                                {
                                    Singleton<TimerManager>.Instance.AddTimer(2, false, 0, delegate(object[] obj) 
                                    {
                                        Window<WndLevelEnd>.Instance.Open();
                                        Window<WndLevelEnd>.Instance.SetGameResult(fTime, (uint)integral, Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));
                                    });
                                    Debug.Log("absorb");
                                }
                                else
                                {
                                    Window<WndLevelEnd>.Instance.Open();
                                    Window<WndLevelEnd>.Instance.SetGameResult(fTime, (uint)integral, Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));
                                    Debug.Log("no absorb");
                                }
                            }
                            else
                            {
                                // A lost level opens the recommended-weapon offer instead of a
                                // result window.
                                Window<WndRecommendWeapon>.Instance.Open(true);
                            }
                        }
                        // Runs after every branch, including tutorial levels, which show no end
                        // window.
                        Window<WndVictory>.Instance.Hide();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds an entity for each DAILYEQUIPMENT ID in order and returns the first whose LevelID
        /// matches the current challenge level. If none matches it returns the last one built, and
        /// it returns null only when there are no IDs.
        /// </summary>
        private DailyequipmentDataEntity GetCurrentChallengeData()
        {
            DailyequipmentDataEntity data = null;
            List<string> ids = DataContainer<string, Deploy.DAILYEQUIPMENT>.Instance.IDs;
            for(int i = 0; i < ids.Count; ++i)
            {
                data = new DailyequipmentDataEntity(ids[i]);
                if(data.LevelID == BossChallengeNativeData.CurrentChallengeLevelID)
                {
                    return data;
                }
            }

            return data;
        }

        /// <summary>
        /// Runs once the level scene has loaded. It creates monster "1" at the origin and then
        /// calls the unit and drop managers' Destroy. It then opens the play windows, wires task
        /// callbacks, builds drop items, binds the camera, starts spawning, builds the unit hash
        /// and hides the loading window.
        /// </summary>
        void OnSceneLoadFinished() 
        {
            Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, 
                "1", 
                Vector3.zero, 180f, 1, 1, 0);
            Singleton<UnitManager>.Instance.Destroy();

            Singleton<DropThingManager>.Instance.Destroy();

            WeaponDataEntity tEntity = new WeaponDataEntity("WQ12003", 1, 0, 1, false);
			tEntity.PhysicalAttack.ToString();

            Window<WndPaymentOptions>.Instance.Open(false);
            Window<WndCombat>.Instance.Open();
            Window<WndReady>.Instance.Open(false);
            Window<WndRevive>.Instance.Open(false);
            Window<WndPause>.Instance.Open(false);
            Window<WndEndlessEnd>.Instance.Open(false);
            Window<WndGiftInGame>.Instance.Open(false);
            Window<WndDialogue>.Instance.Open(false);
            Window<WndVictory>.Instance.Open();

            // Each task that exists reports completion through the combat window's prompt; null
            // tasks are left without a callback.
            if (Singleton<GameDataManager>.Instance.GoldTask != null)
            {
                Singleton<GameDataManager>.Instance.GoldTask.TaskFinish = Window<WndCombat>.Instance.SendPromptMassage;
            }
            if (Singleton<GameDataManager>.Instance.IntegralTask != null)
            {
                Singleton<GameDataManager>.Instance.IntegralTask.TaskFinish = Window<WndCombat>.Instance.SendPromptMassage;
            }
            if (Singleton<GameDataManager>.Instance.MonsterTask != null)
            {
                Singleton<GameDataManager>.Instance.MonsterTask.TaskFinish = Window<WndCombat>.Instance.SendPromptMassage;
            }

            Singleton<DropItemManager>.Instance.BuildDropItem();

            // The camera is bound and the spawner started only after every play window has been
            // opened.
            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash();
            Window<WndLoading>.Instance.Hide();

            //只要不是无尽 和 教学 ，就增加一次通关次数任务
            if (Singleton<LevelManager>.Instance.LevelType != ELevelType.ELT_WuJin
                && Singleton<LevelManager>.Instance.LevelType != ELevelType.ELT_Teach)
            {
                // One common-level run is counted toward the daily task as soon as the level is
                // ready, not when it is won.
                Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_CommonLevelTimes, 1);
            }
        }

        // 用于自定义关卡
        void OnTestLoadFinished()
        {
            // Compared with the scene callback, this skips the ready, endless-end, gift and
            // victory windows, the task wiring, the monster and manager reset, and the daily
            // count. It turns the joystick on itself.
            Window<WndCombat>.Instance.Open();
            Window<WndRevive>.Instance.Open(false);
            Window<WndPause>.Instance.Open(false);
            Window<WndDialogue>.Instance.Open(false);
            Window<WndPaymentOptions>.Instance.Open(false);
            Singleton<DropItemManager>.Instance.BuildDropItem();

            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash();
            Window<WndLoading>.Instance.Hide();
            Singleton<InputManager>.Instance.EnableJoystick = true;
        }
        #endregion
    }
}
