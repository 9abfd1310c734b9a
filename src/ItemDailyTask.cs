/*
 * Shows one daily task row: its name, progress, description, reward and a button chosen by the
 * task's finish state. The constructor and ResetInfo both store a TaskDataEntity and call SetInfo,
 * which redraws every widget from it. Clicking Get claims the reward through GameDataManager,
 * shows it in WndLevelGetSpoils and refreshes the task and main windows. Clicking Go closes the
 * task window and opens the window where that kind of task makes progress.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemDailyTask : WindowItem
    {
        UILabel mLabel_TaskName;
        UILabel mLabel_CurValue;
        UILabel mLabel_TargetValue;
        UISprite mSprite_TargetType;
        UILabel mLabel_TaskText;
        UISprite mSprite_RewardType;
        UILabel mLabel_RewardNumber;
        UISprite mSprite_Get;
        UISprite mSprite_Got;
        UISprite mSprite_Go;

        /// <summary>
        /// The task shown. It must be set by the constructor or ResetInfo before SetInfo reads it.
        /// </summary>
        TaskDataEntity mCurEntity = null;

        public ItemDailyTask(WindowBase owner, GameObject parent, string name, TaskDataEntity entity)
            : base(owner, parent, name)
        {
            mLabel_TaskName = Label("Label_TaskName");
            mLabel_CurValue = Label("Label_CurValue");
            mLabel_TargetValue = Label("Label_TargetValue");
            mSprite_TargetType = Sprite("Sprite_TaskType");
            mLabel_TaskText = Label("Label_TaskText");
            mSprite_RewardType = Sprite("Sprite_RewardType");
            mLabel_RewardNumber = Label("Label_RewardNumber");
            mSprite_Get = Sprite("Sprite_Get");
            mSprite_Got = Sprite("Sprite_Got");
            mSprite_Go = Sprite("Sprite_Go");

            mCurEntity = entity;

            SetInfo();
        }
        public override string PrefabName
        {
            get
            {
                return "ItemDailyTask";
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Sprite_Get":
                    // The claim happens first. The spoils window then shows one reward: coins when
                    // Award is above zero, otherwise diamonds when AwardDiamond is. Nothing is
                    // filled in when both are zero.
                    GameDataManager.Instance.GetRewardOfDailyTask(mCurEntity.ResID);
                    Window<WndLevelGetSpoils>.Instance.Open(true);                  
                    if (mCurEntity.Award > 0)
                    {
                        Window<WndLevelGetSpoils>.Instance.SetShowInfo(
                         new string[1] { "ui_hud_js_jb" },
                         new string[1] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance["1"]) },
                         new string[1] { Localization.Get("1320001") },
                         new uint[1] { mCurEntity.Award },
                         260, 200, 0, 0, 0, 0);
                    }
                    else if (mCurEntity.AwardDiamond > 0)
                    {
                        Window<WndLevelGetSpoils>.Instance.SetShowInfo(
                        new string[1] { "ui_hud_js_zs" },
                        new string[1] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance["1"]) },
                        new string[1] { Localization.Get("1320002") },
                        new uint[1] { mCurEntity.AwardDiamond },
                        260, 200, 0, 0, 0, 0);
                    }
                   
                   
                    
                    // WndDailyTask is hidden and shown again after the claim, the same cycle used
                    // to refresh the equipment detail page. The main window's player data is
                    // refreshed only when that window exists.
                    Window<WndDailyTask>.Instance.Hide();
                    Window<WndDailyTask>.Instance.Show();

                    if (Window<WndMain>.Exist)
                    {
                        Window<WndMain>.Instance.RefreshPlayerData();
                    }
                    break;
                case "Sprite_Go":
                    // Level, prop, kill and gold tasks lead to the common level window, and
                    // ETT_UpRoleOrWeapon leads to the weapon window; other task types do nothing.
                    // The task window is hidden even when WndMain is absent.
                    switch ((ETaskType)mCurEntity.TaskType)
                    {
                        case ETaskType.ETT_CommonLevelTimes:
                        case ETaskType.ETT_UsePropTimes:
                        case ETaskType.ETT_KillMonsterNum:
                        case ETaskType.ETT_CollectGold:
                            Window<WndDailyTask>.Instance.Hide();
                            if (Window<WndMain>.Exist)
                            {
                                Window<WndMain>.Instance.OpenCommonLevel();
                            }
                            break;
                        case ETaskType.ETT_UpRoleOrWeapon:
                            Window<WndDailyTask>.Instance.Hide();
                            if (Window<WndMain>.Exist) 
                            {
                                Window<WndMain>.Instance.OpenWeaponWindow(); 
                            }                          
                            break;
                    }
                    break;
            }
        }


        protected override void OnDestroy()
        {
            // Drops the widget and entity references held by this row.
            mLabel_TaskName = null;
            mLabel_CurValue = null;
            mLabel_TargetValue = null;
            mSprite_TargetType = null;
            mLabel_TaskText = null;
            mSprite_RewardType = null;
            mLabel_RewardNumber = null;
            mSprite_Get = null;
            mSprite_Got = null;
            mSprite_Go = null;

            mCurEntity = null;
        }

        public void ResetInfo(TaskDataEntity entity)
        {
            mCurEntity = entity;
            SetInfo();
        }
        private void SetInfo()
        {
            mLabel_TaskName.text = Localization.Get(mCurEntity.TaskName);
            mLabel_CurValue.text = mCurEntity.DailyCurrentDegree.ToString();
            mLabel_TargetValue.text = mCurEntity.CompletionValue.ToString();
            mSprite_TargetType.spriteName = mCurEntity.Icon;
            // Each "$" in the localized description becomes the target value: with CompletionValue
            // 30, "Kill $ monsters" reads "Kill 30 monsters".
            mLabel_TaskText.text = Localization.Get(mCurEntity.TaskDescribe).Replace("$", mCurEntity.CompletionValue.ToString());
            // Award wins over AwardDiamond when both are set. When both are zero, the reward
            // sprite and number keep what they showed before, which after ResetInfo is the
            // previous task's reward.
            if (mCurEntity.Award > 0)
            {
                mSprite_RewardType.spriteName = "hud_jb";
                mLabel_RewardNumber.text = mCurEntity.Award.ToString();
            }
            else if (mCurEntity.AwardDiamond > 0)
            {
                mSprite_RewardType.spriteName = "ui_zjm_zs";
                mLabel_RewardNumber.text = mCurEntity.AwardDiamond.ToString();
            }

            // All three buttons are hidden first so that one shows per finish state: Go while
            // unfinished, Get when finished, Got after the reward is taken. Any other state shows
            // none.
            mSprite_Get.gameObject.SetActive(false);
            mSprite_Got.gameObject.SetActive(false);
            mSprite_Go.gameObject.SetActive(false);

            ETaskFinishType type = GameDataManager.Instance.GetDailyTaskFinishType(mCurEntity.ResID);
            switch (type)
            {
                case ETaskFinishType.ETFT_NoFinished:
                    mSprite_Go.gameObject.SetActive(true);
                    break;
                case ETaskFinishType.ETFT_Finished:
                    mSprite_Get.gameObject.SetActive(true);
                    break;
                case ETaskFinishType.ETFT_GotReward:
                    mSprite_Got.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
