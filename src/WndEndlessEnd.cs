/*
 * The endless-mode results window. OnOpen builds three task rows. OnShow clears the labels,
 * disables both buttons, credits the gold shown in the combat window's drop label, adds level
 * experience while the player is below the max level, saves account and task data, and fills the
 * task rows with the grid hidden. Init sets the targets for an animated count-up, and UpDate,
 * called with a tick, runs it as a small state machine: fight time first, then gold and score
 * together, and finally it shows the task grid and enables the buttons. Return sends
 * CMD_ENTERMAINCITY, and Again clears drop data and sends CMD_ENTERSKIP; both then hide the
 * window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// 无尽模式结算界面
    /// </summary>
    public sealed class WndEndlessEnd : Window<WndEndlessEnd>
    {
        #region 结算窗口的UI物体对象
        private UILabel mLabelMinutes;
        private UILabel mLabelSeconds;
        private UILabel mLabelGold;
        private UILabel mLabelScore;
        #endregion

        #region 计数相关的
        /// <summary>
        /// The current phase of the count-up. UpDate acts only in EWS_FightTime and EWS_ExpAndGold,
        /// so EWS_Nothing leaves everything as it is.
        /// </summary>
        UIHelper.ECountWndState mState;
        /// <summary>
        /// The Cur fields hold what the labels show so far, and the Max fields hold the final
        /// figures set by Init.
        /// </summary>
        float mCurTime;
        float mMaxTime;
        uint mCurGold;
        uint mMaxGold;
        uint mCurScore;
        uint mMaxScore;
        #endregion


        /// <summary>
        /// Three ItemTask rows, built once in OnOpen and destroyed in OnClose.
        /// </summary>
        private List<WindowItem> mTaskItems = new List<WindowItem>();
        private UIButton mButtonReturn;
        private UIButton mButtonAgain;
        private UIGrid mGridTask;

        public override string PrefabName { get { return "WndEndlessEnd"; } }
        
        #region 重写函数
        protected override bool OnOpen()
        {
            mLabelMinutes = Label("Label_LevelTimeM");
            mLabelSeconds = Label("Label_LevelTimeS");
            mLabelGold = Label("Label_Gold");
            mLabelScore = Label("Label_Score");
            mButtonReturn = UButton("Button_Return");
            mButtonAgain = UButton("Button_Again");

            mGridTask = Grid("Grid_Task");
            // SetTask indexes a three-entry task array by row position, so this count and that
            // array must stay in step.
            for (int i = 0; i < 3; ++i)
            {
                ItemTask it = new ItemTask(this, mGridTask.gameObject, "ItemTask" + i);
                mTaskItems.Add(it);
            }

            return true;
        }

        protected override bool OnClose()
        {
            foreach (WindowItem item in mTaskItems)
            {
                item.Destroy();
            }

            mTaskItems.Clear();

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch(go.name)
            {
                case "Button_Return":
                    {
                        // In both branches Hide runs only after the message is sent.
                        Message reEvent = new Message("CMD_ENTERMAINCITY");
                        Singleton<MsgManager>.Instance.SendMessage(reEvent);
                        Hide();
                    }
                    break;
                //无尽模式再次挑战
                case "Button_Again":
                    {
                        // The drop data is replaced with a new empty list before the retry, so
                        // drops from the finished run do not carry over.
                        Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();

                        Message reEvent = new Message("CMD_ENTERSKIP");
                        Singleton<MsgManager>.Instance.SendMessage(reEvent);
                        Hide();
                    }
                    break;
                default:
                    break;
            }
        }

        protected override bool OnShow()
        {
            mLabelMinutes.text = string.Empty;
            mLabelSeconds.text = string.Empty;
            mLabelGold.text = string.Empty;
            mLabelScore.text = string.Empty;
            // The buttons stay disabled until UpDate finishes the count-up, so neither action can
            // start while the numbers are still animating.
            mButtonReturn.isEnabled = false;
            mButtonAgain.isEnabled = false;

            #region 添加账号数据
            // The gold credited is parsed from the text of the combat window's drop-gold label.
            // Convert.ToUInt32 throws if that text is not a valid unsigned number.
            Singleton<GameDataManager>.Instance.AddGold(Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));
            //关卡经验统计
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                // The experience gain is 1% of the current integral, truncated by the uint cast.
                // For example, an integral of 250 gives 2.5, so 2 experience is added. The player
                // entity is then rebuilt from the new total.
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)((float)Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
            // Both saves happen on every show, before the count-up plays.
            Singleton<GameDataManager>.Instance.SaveAccountData();
            Singleton<GameDataManager>.Instance.SaveTaskData();
            #endregion

            SetTask();

            return true;
        }
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="fightTime"></param>
        /// <param name="score"></param>
        /// <param name="gold"></param>
        public void Init(float fightTime, uint score, uint gold)
        {
            // Resets each counter to zero and stores the targets. This must run before UpDate,
            // which reads these fields and mState.
            mCurTime = 0;
            mMaxTime = fightTime;

            mCurScore = 0;
            mMaxScore = score;

            mCurGold = 0;
            mMaxGold = gold;

            // Starting in EWS_FightTime begins with the time phase. The audio started below is
            // stopped when gold and score both reach their targets.
            mState = UIHelper.ECountWndState.EWS_FightTime;

            Singleton<AudioManager>.Instance.Play("Audio_Number", 1);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fTick"></param>
        public void UpDate(float fTick)
        {
            switch (mState)
            {
                case UIHelper.ECountWndState.EWS_FightTime:
                    {
                        // SetUITimeCount returns the new current time. The phase advances only
                        // when that value equals mMaxTime.
                        mCurTime = UIHelper.SetUITimeCount(mLabelMinutes, mLabelSeconds, Helper.FormatTime(mCurTime), fTick, mMaxTime, mCurTime);

                        if (mCurTime == mMaxTime)
                        {
                            mState = UIHelper.ECountWndState.EWS_ExpAndGold;
                        }
                    }
                    break;

                case UIHelper.ECountWndState.EWS_ExpAndGold:
                    {
                        // Gold and score advance in the same tick, and each helper returns the
                        // updated count.
                        if (mCurGold <= mMaxGold)
                        {
                            mCurGold = UIHelper.SetUIGoldCount(mLabelGold, mCurGold, mMaxGold);
                        }

                        if (mCurScore < mMaxScore)
                        {
                            mCurScore = UIHelper.SetUIScoreCount(mLabelScore, mCurScore, mMaxScore);
                        }

                        // The task grid, hidden by SetTask, is shown and the buttons are enabled
                        // only once both counts equal their targets.
                        if (mCurGold == mMaxGold
                            && mCurScore == mMaxScore)
                        {
                            mGridTask.gameObject.SetActive(true);
                            mGridTask.enabled = true;
                            mState = UIHelper.ECountWndState.EWS_Nothing;

                            mButtonReturn.isEnabled = true;
                            mButtonAgain.isEnabled = true;

                            Singleton<AudioManager>.Instance.Stop("Audio_Number");
                        }
                    }
                    break;
            }
        }

        private void SetTask()
        {
            // The order of this array decides which row shows which task: row 0 the monster task,
            // row 1 the gold task, row 2 the integral task.
            TaskDataEntity[] tasks = new TaskDataEntity[] { Singleton<GameDataManager>.Instance.MonsterTask, Singleton<GameDataManager>.Instance.GoldTask, Singleton<GameDataManager>.Instance.IntegralTask };

            int i = 0;
            foreach (WindowItem item in mTaskItems)
            {
                ItemTask it = item as ItemTask;
                if (it != null)
                {
                    it.SetItemTask(tasks[i]);
                }

                ++i;
            }

            // The grid stays hidden until UpDate completes the count-up.
            mGridTask.gameObject.SetActive(false);
        }
    }
}
