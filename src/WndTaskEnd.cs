/*
 * Shows the end-of-level result screen and plays it out in phases. OnOpen binds the child widgets
 * and fills the drop grid for the current level, and OnShow blanks the counters and disables the
 * three buttons. Init records the win flag, the fight time and the experience and gold earned,
 * then starts the phase state. UpDate, fed a tick each frame, counts the timer up to the fight
 * time, then counts gold up and experience down, and finally calls ShowEnd, which reveals
 * level-type panels and re-enables the buttons. OnClicked then restarts the level or leaves for
 * the main city.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VALLANIA;

namespace BeldeVia
{
    /// <summary>
    /// 关卡结算界面
    /// </summary>
    public class WndTaskEnd : Window<WndTaskEnd>
    {
        public override string PrefabName
        {
            get
            {
                return "WndTaskEnd";
            }
        }

        // 掉落奖励界面
        private GameObject mDropPanel;

        // 失败文字
        private UILabel mLabelLose;

        // 作战失败或成功图片
        private UISprite mSpriteDeathTips;

        // 完成关卡奖励显示
        private UIWidget mWidgetAward;

        // 领取积分奖励时
        private UIWidget mWidgetIntegral;

        // 分
        private UILabel mLabelMinutes;

        // 秒
        private UILabel mLabelSeconds;

        // 关卡金币奖励
        private UILabel mLabelGold;

        // 等级
        private UILabel mLabelLevel;

        // 经验条
        private UIProgressBar mProgressBarExp;

        // 重新开始按钮
        private UIButton mButtonRestart;

        // 返回按钮
        private UIButton mButtonReturn;

        // 继续征程按钮
        private UIButton mButtonContinue;

        // 战利品格子
        private UIGrid mGridsDrops;

        // 掉落奖励界面
        private UISprite[] mSpriteAwards = new UISprite[2];

        // 掉落奖励界面
        private UISprite[] mSpriteAwardIcons = new UISprite[2];

        /// <summary>
        /// 物品展示
        /// </summary>
        private List<ItemDropShow> mShowDrops = new List<ItemDropShow>();

        /// <summary>
        /// 计时刷新状态
        /// </summary>
        private UIHelper.ECountWndState mState;

        // 获胜
        private bool mWin;

        // 共用的当前时间
        private float mCurTime;

        // 关卡所花时间
        private float mMaxTime;

        // 当前金币数量
        private uint mCurGold;

        // 总金币数目
        private uint mMaxGold;

        // 当前经验数量
        private uint mCurExp;

        // 总经验数量
        private uint mMaxExp;

        /// <summary>
        /// 打开后的相关初始化
        /// </summary>
        /// <returns></returns>
        protected override bool OnOpen()
        {
            this.mDropPanel = Helper.Find(this.mWndObject.transform, "DropPanel", false).gameObject;
            this.mLabelLose = this.Label("Label_Lose");
            for (int index = 0; index < this.mSpriteAwards.Length; index++)
            {
                // Child names carry the array index as a suffix, so the prefab must contain
                // "Sprite_Award#0", "Sprite_Award#1" and the matching icon names to fill both
                // slots of the length-2 arrays.
                this.mSpriteAwards[index] = this.Sprite("Sprite_Award#" + index);
                this.mSpriteAwardIcons[index] = this.Sprite("Sprite_AwardIcon#" + index);
            }
            this.mSpriteDeathTips = this.Sprite("Sprite_DeathTips");
            this.mWidgetAward = this.UWidget("Widget_Award");
            this.mWidgetIntegral = this.UWidget("Widget_Integral");
            this.mLabelMinutes = this.Label("Label_LevelTimeM");
            this.mLabelSeconds = this.Label("Label_LevelTimeS");
            this.mLabelGold = this.Label("Label_Gold");
            this.mLabelLevel = this.Label("Label_Level");
            this.mProgressBarExp = this.Progressbar("ProgressBar_Exp");
            this.mButtonRestart = this.UButton("Button_Restart");
            this.mButtonReturn = this.UButton("Button_Return");
            this.mButtonContinue = this.UButton("Button_Continue");
            this.mGridsDrops = this.Grid("Grid_Drop");
            // The drop-item views are created into mShowDrops under the grid here and released by
            // OnClose. The same list is then filled with the drops looked up for
            // Data.Global.LevelName.
            UIHelper.CreateShowDropItem("ItemDropShow_2", this.mShowDrops, this, this.mGridsDrops);
            //变为从LevelSID获取相关掉落信息
            UIHelper.SetShowDropItem(this.mShowDrops, LevelHelper.GetLevelDropsUI(Data.Global.LevelName), this.mGridsDrops);
            return true;
        }

        /// <summary>
        /// 关闭的相关清除
        /// </summary>
        /// <returns></returns>
        protected override bool OnClose()
        {
            UIHelper.DestroyShowDropItem(this.mShowDrops);
            return true;
        }

        /// <summary>
        /// 打开后的相关清除
        /// </summary>
        /// <returns></returns>
        protected override bool OnShow()
        {
            Singleton<AudioManager>.Instance.Play("Audio_GameEnd_Enter", 3);

            this.mLabelMinutes.text = string.Empty;
            this.mLabelSeconds.text = string.Empty;
            this.mLabelGold.text = string.Empty;
            // Shows progress within the current level as experience past the previous threshold
            // divided by the span to the next. For example, Exp 150, ExpToPreLevel 100 and
            // ExpToNextLevel 300 give 50 / 200 = 0.25.
            this.mProgressBarExp.value = (float)(Singleton<AccountDataManager>.Instance.Exp - Singleton<AccountDataManager>.Instance.ExpToPreLevel) / (float)(Singleton<AccountDataManager>.Instance.ExpToNextLevel - Singleton<AccountDataManager>.Instance.ExpToPreLevel);
            this.mLabelLevel.text = "Lv." + Singleton<AccountDataManager>.Instance.Level;
            // The buttons stay disabled until ShowEnd runs after the count-up, so the player
            // cannot restart or leave while the totals are still counting.
            this.mButtonRestart.isEnabled = false;
            this.mButtonReturn.isEnabled = false;
            this.mButtonContinue.isEnabled = false;
            return true;
        }

        /// <summary>
        /// 按钮的点击事件
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // 重新开始按钮
                case "Button_Restart":
                    // The window stays open until StartLevel answers through StartFightCallback,
                    // and only a successful start hides it.
                    Singleton<SettleAccountManager>.Instance.StartLevel(Data.Global.LevelName, new Action<RETURN_CODE, List<ItemMapCell>>(this.StartFightCallback));
                    break;

                // 返回按钮
                case "Button_Return":
                    // 在主界面

                    Message msgReturn = new Message("CMD_ENTERMAINCITY");
                    Singleton<MsgManager>.Instance.SendMessage(msgReturn);

                    this.Hide();
                    // Clearing WndSwitch means no follow-up window name is recorded after entering
                    // the main city.
                    Data.Global.WndSwitch = null;
                    DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), false, "default");
                    break;

                // 继续征程按钮
                case "Button_Continue":
                    // 在主界面

                    Message msgContinue = new Message("CMD_ENTERMAINCITY");
                    Singleton<MsgManager>.Instance.SendMessage(msgContinue);

                    this.Hide();
                    // 根据关卡类型进入对应界面
                    if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Daily)
                    {
                        // Continue differs from Return only here: daily and weekly levels record
                        // the matching activity window name in WndSwitch, and any other level type
                        // leaves it null, the same as Return.
                        Data.Global.WndSwitch = "WndActivityDaily";
                    }
                    else if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Week)
                    {
                        Data.Global.WndSwitch = "WndActivityWeek";
                    }else
                    {
                        Data.Global.WndSwitch = null;
                    }
                    DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), false, "default");
                    break;
            }
        }

        /// <summary>
        /// 启动关卡回调函数
        /// </summary>
        private void StartFightCallback(RETURN_CODE ret, List<ItemMapCell> items)
        {
            // A negative code counts as failure. The drop data is replaced with an empty list
            // rather than keeping the previous run's items, the code is logged, and the window
            // stays visible with its buttons usable.
            if (ret < 0)
            {
                Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                Debug.Log(ret);
                return;
            }

            // On success the returned items are stored as the drop data before CMD_ENTERSKIP is
            // dispatched.
            Singleton<DropItemManager>.Instance.DropData = items;
            Message msgLoadLevel = new Message("CMD_ENTERSKIP");
            Singleton<MsgManager>.Instance.SendMessage(msgLoadLevel);

            this.Hide();
        }

        /// <summary>
        ///  获得奖励和等级越界的流程结束，继续接下来的逻辑
        /// </summary>
        private void ShowEnd()
        {
            // 关卡类型是日常
            if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Daily)
            {
                // Reveals the panel that Init hid for this level type: the drop panel for daily
                // levels, the integral widget for weekly ones. Other types leave the panels as
                // they were.
                this.mDropPanel.SetActive(true);
            }
            // 关卡类型是周常
            else if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Week)
            {
                this.mWidgetIntegral.gameObject.SetActive(true);
            }

            this.mButtonRestart.isEnabled = true;
            this.mButtonReturn.isEnabled = true;
            this.mButtonContinue.isEnabled = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isWin"></param>
        /// <param name="fightTime"></param>
        /// <param name="items"></param>
        public void Init(bool isWin, float fightTime, List<ItemMapCell> items)
        {
            // 是否获胜
            if (isWin)
            {
                this.mSpriteDeathTips.spriteName = "ui_hdb_rwwc";
                this.mLabelLose.gameObject.SetActive(false);
            }
            else        // 作战失败
            {
                this.mSpriteDeathTips.spriteName = "ui_hdb_rwsb";
                this.mLabelLose.gameObject.SetActive(true);
            }

            // Resizes the widget to the native size of whichever result sprite was just assigned.
            this.mSpriteDeathTips.MakePixelPerfect();

            // 关卡类型是日常
            if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Daily)
            {
                // For daily levels the completion award shows at once, but the drop panel waits
                // for ShowEnd. Weekly levels hide both widgets, and ShowEnd later reveals only the
                // integral widget. Other level types leave all three untouched.
                this.mWidgetAward.gameObject.SetActive(true);
                this.mWidgetIntegral.gameObject.SetActive(false);
                this.mDropPanel.SetActive(false);
            }
            // 关卡类型是周常
            else if (Data.Global.SCLevelType == BeldeVia.Deploy.LevelType.ELT_Week)
            {
                this.mWidgetAward.gameObject.SetActive(false);
                this.mWidgetIntegral.gameObject.SetActive(false);
            }

            this.mWin = isWin;
            this.mCurTime = 0;
            this.mMaxTime = fightTime;
            this.mCurGold = 0;

            // Fills mMaxExp and mMaxGold from the items. Experience then counts down from the full
            // earned amount to zero while gold counts up from zero to the total.
            UIHelper.GetClearLevelExpAndGold(items, out this.mMaxExp, out this.mMaxGold);
            this.mCurExp = mMaxExp;

            // Setting this state is what makes UpDate start counting, so Init must be called
            // before the ticks matter.
            this.mState = UIHelper.ECountWndState.EWS_FightTime;
        }

        public void UpDate(float fTick)
        {
            switch (this.mState)
            {
                case UIHelper.ECountWndState.EWS_FightTime:
                    // The helper gets the current time and its formatted text, advances toward
                    // mMaxTime by fTick and returns the new time. The phase changes only when that
                    // result equals mMaxTime exactly, so the helper must stop right on that value.
                    this.mCurTime = UIHelper.SetUITimeCount(this.mLabelMinutes, this.mLabelSeconds, Helper.FormatTime(this.mCurTime), fTick, this.mMaxTime, this.mCurTime);
                    if (this.mCurTime == this.mMaxTime)
                        this.mState = UIHelper.ECountWndState.EWS_ExpAndGold;
                    break;

                case UIHelper.ECountWndState.EWS_ExpAndGold:
                    if (this.mWin)
                    {
                        // Each helper call returns the next value to show. The guards stop calling
                        // once gold reaches mMaxGold or experience drains to 0, which can happen
                        // on different ticks. If no gold and no experience were earned, neither
                        // helper runs and the phase ends on the first tick.
                        if (this.mCurGold < this.mMaxGold)
                        {
                            this.mCurGold = UIHelper.SetUIGoldCount(this.mLabelGold, this.mCurGold, this.mMaxGold);
                        }

                        if (this.mCurExp > 0)
                        {
                            this.mCurExp = UIHelper.SetUIExpAndLvCount(this.mProgressBarExp, this.mLabelLevel, this.mCurExp, this.mMaxExp);
                        }

                        if (this.mCurGold == this.mMaxGold && this.mCurExp == 0)
                        {
                            // Switching to EWS_Nothing before calling ShowEnd makes later ticks
                            // fall through the switch, so ShowEnd runs once.
                            this.mState = UIHelper.ECountWndState.EWS_Nothing;
                            this.ShowEnd();
                        }
                    }
                    else
                    {
                        // A loss skips the count-up: gold shows "0", the experience bar keeps what
                        // OnShow set, and the screen goes straight to ShowEnd.
                        this.mLabelGold.text = "0";
                        this.mState = UIHelper.ECountWndState.EWS_Nothing;
                        this.ShowEnd();
                    }

                    break;
            }
        }
    }
}
