/*
 * Shows the end-of-level results for a boss challenge and runs a four-card pick. SetGameResult is
 * the entry point after OnOpen has bound the widgets: it stores the totals that Update counts up
 * each tick, grants gold and experience, saves, and starts ShowCanGetItems. ShowCanGetItems
 * previews the level's first four drop entries, flips the cards face down and moves them along
 * their position tweens, and OnTweenFinished enables the cards once that motion has run back. Each
 * card click goes through CostOfClickTimes, where the first pick is free and later picks cost gold
 * or diamonds from the level table, and a pick that is free or paid reveals a weighted-random
 * drop. OnClose nulls the widget fields, and pending timers check one of them to stop.
 */
using System.Collections.Generic;

/**
*  关卡结束
*/
using UnityEngine;

namespace BeldeVia
{
    public class WndBossChallengeLevelEnd : Window<WndBossChallengeLevelEnd>
    {
        // 关卡信息
        private UIWidget mWidget_Win;
        // 所用时间
        private UILabel mLabel_TimeS;
        private UILabel mLabel_TimeM;
        // 总积分
        private UILabel mLabel_Score;
        // 总金币
        private UILabel mLabel_Gold;


        // 奖励
        private UILabel mLabel_Consume;
        private UISprite mSprite_Consume;

        /// <summary>
        /// Drop entries for the current level, filled in SetGameResult; the first four are
        /// previewed on the cards, and GetMaterialDrop removes each entry it awards so the same
        /// entry is not awarded twice in one visit.
        /// </summary>
        private List<Deploy.DropMsg> mCurLevelDropMsg = new List<Deploy.DropMsg>(); 

        //Drop--------------------
        private UIButton mButton_Item0;
        private UISprite mSprite_Item0_Icon;
        private UILabel mLabel_Item0_Name;
        private UILabel mLabel_Item0_Num;
        private UISprite mSprite_Quality0_Icon;
        /// <summary>
        /// Position tween on each card button; SetGameResult disables them and only the reveal
        /// sequence enables them, and only Item0's finish is acted on in OnTweenFinished.
        /// </summary>
        private TweenPosition mTweenPos_Item0;

        private UIButton mButton_Item1;
        private UISprite mSprite_Item1_Icon;
        private UILabel mLabel_Item1_Name;
        private UILabel mLabel_Item1_Num;
        private UISprite mSprite_Quality1_Icon;
        private TweenPosition mTweenPos_Item1;

        private UIButton mButton_Item2;
        private UISprite mSprite_Item2_Icon;
        private UILabel mLabel_Item2_Name;
        private UILabel mLabel_Item2_Num;
        private UISprite mSprite_Quality2_Icon;
        private TweenPosition mTweenPos_Item2;

        private UIButton mButton_Item3;
        private UISprite mSprite_Item3_Icon;
        private UILabel mLabel_Item3_Name;
        private UILabel mLabel_Item3_Num;
        private UISprite mSprite_Quality3_Icon;
        private TweenPosition mTweenPos_Item3;

        /// <summary>
        /// Set when Item0's position tween first finishes, so the next finish (the reverse run)
        /// enables the cards instead of reversing again; reset in OnClose.
        /// </summary>
        private bool mTweenPosIsPlayOnce;
        /// <summary>
        /// Locks card clicks from the click until CostOfClickTimes runs, so another click during
        /// the half-flip delay cannot start a second pick.
        /// </summary>
        private bool mItemClick;
        //左上角------------------
        private UIProgressBar intergralProgress;

        private UILabel awardIntergralLabel;

        //BUTTON-------------------
        private UILabel integralReelLabel;


        // Tween表现导致的缩放时间
        private static float mOverturnTime = 0.4f;
        // 展示武器时间
        private static float mShowAwardTime = 1.5f;
        // Time
        private float mCurTime;
        /// <summary>
        /// Level duration passed to SetGameResult; Update stops counting once mCurTime reaches it.
        /// </summary>
        private float mTotalTime;


        // Gold
        private uint mCurGold;
        /// <summary>
        /// Gold total the gold label counts up to; Update writes it exactly when the time count
        /// ends.
        /// </summary>
        private uint mTotalGold;

        // Score
        private uint mCurIntegral;
        /// <summary>
        /// Score total the score label counts up to; also written exactly when the time count ends.
        /// </summary>
        private uint mTotalIntegral;

        // 奖励Score
        private uint mAwardIntergral;

        // 状态
        private UIHelper.ECountWndState mState;

        // Drop结算剩余点击次数
        private int mCurClickTimes;

        // Drop条目按钮
        private UIWidget mWidget_Button;

        /// <summary>
        /// The reveal for the pick in progress: set by a card click, run directly for the free
        /// first pick or handed to the gold or diamond cost call, then cleared at the end of
        /// CostOfClickTimes.
        /// </summary>
        private System.Action mClickCostSuccessCall;

        public override string PrefabName
        {
            get
            {
                return "WndBossChallengeLevelEnd";
            }
        }

        /// <summary>
        /// Binds every widget by its prefab name; each card button needs a TweenPosition component,
        /// or GetComponent leaves the tween field null.
        /// </summary>
        protected override bool OnOpen()
        {
            //关卡信息
            mWidget_Win = UWidget("Widget_Win");

            mLabel_TimeS = Label("Label_TimeS");
            mLabel_TimeM = Label("Label_TimeM");



            mLabel_Score = Label("Label_Score");
            mLabel_Gold = Label("Label_Gold");

            // 奖励
            mLabel_Consume = Label("Label_Consume");
            mSprite_Consume = Sprite("Sprite_Consume");

            //Drop
            mButton_Item0 = UButton("Button_Item0");
            mTweenPos_Item0 = mButton_Item0.GetComponent<TweenPosition>();
            mSprite_Quality0_Icon = Sprite("Sprite_Quality0_Icon");
            mSprite_Item0_Icon = Sprite("Sprite_Item0_Icon");
            mLabel_Item0_Name = Label("Label_Item0_Name");
            mLabel_Item0_Num = Label("Label_Item0_Num");

            mButton_Item1 = UButton("Button_Item1");
            mTweenPos_Item1 = mButton_Item1.GetComponent<TweenPosition>();
            mSprite_Quality1_Icon = Sprite("Sprite_Quality1_Icon");
            mSprite_Item1_Icon = Sprite("Sprite_Item1_Icon");
            mLabel_Item1_Name = Label("Label_Item1_Name");
            mLabel_Item1_Num = Label("Label_Item1_Num");

            mButton_Item2 = UButton("Button_Item2");
            mTweenPos_Item2 = mButton_Item2.GetComponent<TweenPosition>();
            mSprite_Quality2_Icon = Sprite("Sprite_Quality2_Icon");
            mSprite_Item2_Icon = Sprite("Sprite_Item2_Icon");
            mLabel_Item2_Name = Label("Label_Item2_Name");
            mLabel_Item2_Num = Label("Label_Item2_Num");

            mButton_Item3 = UButton("Button_Item3");
            mTweenPos_Item3 = mButton_Item3.GetComponent<TweenPosition>();
            mSprite_Quality3_Icon = Sprite("Sprite_Quality3_Icon");
            mSprite_Item3_Icon = Sprite("Sprite_Item3_Icon");
            mLabel_Item3_Name = Label("Label_Item3_Name");
            mLabel_Item3_Num = Label("Label_Item3_Num");

            mWidget_Button = UWidget("Widget_Button");
            // The paid-pick cost area stays hidden until SetClickInfo shows it for the second pick
            // onward.
            mWidget_Button.gameObject.SetActive(false);

            //左上角
            intergralProgress = Progressbar("ProgressBar_IntergralProgress");
            integralReelLabel = Label("Label_IntegralReelCount");            
            awardIntergralLabel = Label("Label_Intergral");

            mItemClick = false;
            // Shows owned versus needed integral reels as soon as the window opens.
            RefreshIntegralAmount();

            return true;
        }

        /// <summary>
        /// Resets the pick count, flip flag and drop list so a later open starts from the free
        /// pick, and nulls the widget fields; timers still pending from ShowCanGetItems test
        /// mTweenPos_Item0 for null and stop.
        /// </summary>
        protected override bool OnClose()
        {
            mTweenPosIsPlayOnce = false;
            mCurClickTimes = 0;
            mCurLevelDropMsg.Clear();

            // 关卡信息
            mWidget_Win = null;
            // 用时
            mLabel_TimeS = null;
            mLabel_TimeM = null;
            // 总积分
            mLabel_Score = null;
            // 总奖励
            mLabel_Gold = null;

            //Drop初始显示的按钮
            mLabel_Consume = null;

            mButton_Item0 = null;
            mSprite_Quality0_Icon = null;
            mSprite_Item0_Icon = null;
            mLabel_Item0_Name = null;
            mLabel_Item0_Num = null;
            mTweenPos_Item0 = null;

            mButton_Item1 = null;
            mSprite_Quality1_Icon = null;
            mSprite_Item1_Icon = null;
            mLabel_Item1_Name = null;
            mLabel_Item1_Num = null;
            mTweenPos_Item1 = null;

            mButton_Item2 = null;
            mSprite_Quality2_Icon = null;
            mSprite_Item2_Icon = null;
            mLabel_Item2_Name = null;
            mLabel_Item2_Num = null;
            mTweenPos_Item2 = null;

            mButton_Item3 = null;
            mSprite_Quality3_Icon = null;
            mSprite_Item3_Icon = null;
            mLabel_Item3_Name = null;
            mLabel_Item3_Num = null;
            mTweenPos_Item3 = null;

            mWidget_Button = null;

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_PlayAgain":
                    // Replaying costs integral reels from the level's daily table; a level with no
                    // entry costs 0, which any reel count covers.
                    uint integralReelCost = GetCurrentLevelIntegralReelCost();

                    if (Singleton<GameDataManager>.Instance.PlayerPropNums[(int)EPropType.IntegralReel] >= integralReelCost)
                    {
                        Singleton<GameDataManager>.Instance.CostProp((int)EPropType.IntegralReel, integralReelCost);
                        // Replaces DropItemManager's drop data with a new empty list before
                        // re-entering.
                        Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                        Message msg = new Message("CMD_ENTERSKIP");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                        Close();
                    }
                    else
                    {
                        // Too few reels: restart the prompt's tween if the prompt window already
                        // exists, otherwise open it, then set its text in either case.
                        if (Window<WndCostPrompt>.Exist)
                        {
                            Window<WndCostPrompt>.Instance.ReastTween();
                        }
                        else
                        {
                            Window<WndCostPrompt>.Instance.Open();
                        }

                        Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1320048");
                    }
                    break;
                case "Button_Home":
                    Message msg1 = new Message("CMD_ENTERMAINCITY");
                    Singleton<MsgManager>.Instance.SendMessage(msg1);
                    Close();
                    break;
                case "Button_NextLevel":
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    // Moves to the next level ID before going to the main city, with OpenWindow
                    // set to the boss challenge button name.
                    Data.Global.LevelID += 1;
                    Data.Global.OpenWindow = "Button_BossChallenge";
                    Message msg2 = new Message("CMD_ENTERMAINCITY");
                    Singleton<MsgManager>.Instance.SendMessage(msg2);
                    Close();
                    break;

                //Drop按钮
                case "Button_Item0":
                    // Cards 0 to 3 share one flow: lock clicks, wait half the flip time, store the
                    // reveal in mClickCostSuccessCall, and let CostOfClickTimes run it free,
                    // charge for it, or skip it once four picks are made.
                    if (!CanClickItem())
                    {
                        return;
                    }

                    mItemClick = true;
                    Singleton<TimerManager>.Instance.AddTimer(mOverturnTime / 2, false, 0, (object[] obj) =>
                    {
                        mClickCostSuccessCall = () =>
                        {
                            // Runs only when the pick is free or paid: turns the card back over,
                            // counts the pick, shows the next pick's cost, disables this card so
                            // it cannot be picked again, and fills it with a weighted-random drop
                            // rather than the entry previewed at this position.
                            mDropItemInfos[0].Tween.PlayReverse();
                            mCurClickTimes++;
                            SetClickInfo();
                            mButton_Item0.isEnabled = false;
                            SetMaterialDropInfo(mSprite_Item0_Icon,
                                mSprite_Quality0_Icon, mLabel_Item0_Name, mLabel_Item0_Num, GetMaterialDrop());
                        };
                        CostOfClickTimes();
                    });
                    break;

                case "Button_Item1":
                    if (!CanClickItem())
                    {
                        return;
                    }
                    mItemClick = true;
                    Singleton<TimerManager>.Instance.AddTimer(mOverturnTime / 2, false, 0, (object[] obj) =>
                    {
                        mClickCostSuccessCall = () =>
                        {
                            // Same reveal as card 0, applied to card 1's widgets.
                            mDropItemInfos[1].Tween.PlayReverse();
                            mCurClickTimes++;
                            SetClickInfo();
                            mButton_Item1.isEnabled = false;
                            SetMaterialDropInfo(mSprite_Item1_Icon,
                                mSprite_Quality1_Icon, mLabel_Item1_Name, mLabel_Item1_Num, GetMaterialDrop());
                        };

                        CostOfClickTimes();
                    });
                    break;

                case "Button_Item2":
                    if (!CanClickItem())
                    {
                        return;
                    }
                    mItemClick = true;
                    Singleton<TimerManager>.Instance.AddTimer(mOverturnTime / 2, false, 0, (object[] obj) =>
                    {
                        mClickCostSuccessCall = () =>
                        {
                            // Same reveal as card 0, applied to card 2's widgets.
                            mDropItemInfos[2].Tween.PlayReverse();
                            mCurClickTimes++;
                            SetClickInfo();
                            mButton_Item2.isEnabled = false;
                            SetMaterialDropInfo(mSprite_Item2_Icon,
                                mSprite_Quality2_Icon, mLabel_Item2_Name, mLabel_Item2_Num, GetMaterialDrop());
                        };

                        CostOfClickTimes();
                    });
                    break;

                case "Button_Item3":
                    if (!CanClickItem())
                    {
                        return;
                    }
                    mItemClick = true;
                    Singleton<TimerManager>.Instance.AddTimer(mOverturnTime / 2, false, 0, (object[] obj) =>
                    {
                        mClickCostSuccessCall = () =>
                        {
                            // Same reveal as card 0, applied to card 3's widgets.
                            mDropItemInfos[3].Tween.PlayReverse();
                            mCurClickTimes++;
                            SetClickInfo();
                            mButton_Item3.isEnabled = false;
                            SetMaterialDropInfo(mSprite_Item3_Icon,
                                mSprite_Quality3_Icon, mLabel_Item3_Name, mLabel_Item3_Num, GetMaterialDrop());
                        };

                        CostOfClickTimes();
                    });
                    break;
            }
        }

        //设置积分券
        private void RefreshIntegralAmount()
        {
            uint playerIntegralReelCount = Singleton<GameDataManager>.Instance.PlayerPropNums[(int)EPropType.IntegralReel];
            uint levelIntegralReelCost = GetCurrentLevelIntegralReelCost();

            // Formats owned/needed, e.g. 3 reels owned and a cost of 2 show 3/2.
            integralReelLabel.text = string.Format("{0}/{1}", playerIntegralReelCount, levelIntegralReelCost);
        }

        /**
         * 获得当日关卡所需的积分券数量
         */
        private uint GetCurrentLevelIntegralReelCost()
        {
            // Scans every DAILYEQUIPMENT entry and returns the Cost of the first one whose LevelID
            // matches the current level, or 0 when none does.
            Dictionary<string, Deploy.DAILYEQUIPMENT> dataEntityMessages = DataContainer<string, Deploy.DAILYEQUIPMENT>.Instance.Items;

            foreach (var kv in dataEntityMessages)
            {
                if (kv.Value.LevelID == Data.Global.LevelID)
                {
                    return kv.Value.Cost;
                }
            }
            return 0;
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            // Card flip rotations also report here and are ignored; only position tweens drive the
            // card layout.
            if (tween is TweenRotation)
            {
                return;
            }

            switch (go.name)
            {
                //drop的第一个按钮
                case "Button_Item0":
                    // Only Item0's position tween is watched. Its first finish sends all four
                    // cards back along their paths; the finish of that reverse run enables every
                    // card for picking.
                    if (!mTweenPosIsPlayOnce)
                    {
                        mTweenPosIsPlayOnce = true;
                        mTweenPos_Item0.PlayReverse();
                        mTweenPos_Item1.PlayReverse();
                        mTweenPos_Item2.PlayReverse();
                        mTweenPos_Item3.PlayReverse();
                    }
                    else
                    {
                        for (int index = 0; index < mDropItemInfos.Length; index++)
                        {
                            mDropItemInfos[index].Button.isEnabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Must be called after Open, since it writes the bound widgets; the running counters start
        /// at 0 so Update can count up to the totals.
        /// </summary>
        public void SetGameResult(float time, uint integral, uint gold, uint awardIntergral)
        {
            mCurTime = 0.0f;
            mCurGold = 0;
            mCurIntegral = 0;

            mTotalTime = time;
            mTotalGold = gold;
            mTotalIntegral = integral;
            mAwardIntergral = awardIntergral;

            // With mCurClickTimes at 0 this shows the free-pick text.
            SetClickInfo();
            SetAwardPorgress();

            // Loads the level's material drops from the Outline row keyed by the level ID as a
            // string; ShowCanGetItems reads entries 0 to 3, so the row needs at least four.
            mCurLevelDropMsg.AddRange(DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].MaterialDrop);

            // Any state but EWS_Nothing lets Update run the count-up.
            mState = UIHelper.ECountWndState.EWS_FightTime;

            // Keeps the card position tweens still until the reveal sequence enables them.
            mTweenPos_Item0.enabled = false;
            mTweenPos_Item1.enabled = false;
            mTweenPos_Item2.enabled = false;
            mTweenPos_Item3.enabled = false;

            // 挑战副本胜利伊始会获得金币
            uint goldTask = System.Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text);
            // Adds the gold read from the combat window's drop label, whose text must be an
            // unsigned integer string or Convert.ToUInt32 throws.
            Singleton<GameDataManager>.Instance.AddGold(goldTask);
            // Experience rises only below max level, by 1% of the level's integral truncated, e.g.
            // 1250 gives 12; the player entity is then rebuilt from the new total.
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
            // Saves once gold and experience are both applied.
            Singleton<GameDataManager>.Instance.SaveAccountData();
            Singleton<AudioManager>.Instance.Play("Audio_BGM_Win", true);
            // Starts the card reveal; the drop list must already be loaded.
            ShowCanGetItems();
        }

        /// <summary>
        /// Driven each tick with the elapsed time; the UIHelper calls write the labels and return
        /// the advanced values. Only the time count decides the stop, at which point gold and score
        /// are set to their exact totals and the state returns to EWS_Nothing.
        /// </summary>
        public void Update(float fTick)
        {
            if (mState == UIHelper.ECountWndState.EWS_Nothing)
            {
                return;
            }

            mCurTime = UIHelper.SetUITimeCount(mLabel_TimeM, mLabel_TimeS, Helper.FormatTime(mCurTime),
                fTick, mTotalTime, mCurTime);
            mCurGold = UIHelper.SetUIGoldCount(mLabel_Gold, mCurGold, mTotalGold);
            mCurIntegral = UIHelper.SetUIScoreCount(mLabel_Score, mCurIntegral, mTotalIntegral);

            // 时间和经验数量达到最大值，停止
            if (mCurTime >= mTotalTime)
            {
                mLabel_Gold.text = mTotalGold.ToString();
                mLabel_Score.text = mTotalIntegral.ToString();
                mState = UIHelper.ECountWndState.EWS_Nothing;
            }
        }

        /// <summary>
        /// Charges for a pick by the number of picks already made: four at most, the first free,
        /// and picks 1 to 3 priced by the CostType and CostNum entries at that index in the level's
        /// Outline row.
        /// </summary>
        private void CostOfClickTimes()
        {
            // 为了不让花费货币的位置通过动画播放不及时而出错
            mItemClick = false;

            // All four cards are picked; nothing is charged and the stored reveal is not run.
            if (mCurClickTimes >= 4)
            {
                return;
            }
            // 首次点击免货币
            if (mCurClickTimes == 0 && mClickCostSuccessCall != null)
            {
                mClickCostSuccessCall();
                return;
            }
            Deploy.Outline cell = DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()];

            // Type "1" charges gold and type "2" diamonds, each with the reveal as its success
            // callback; any other value runs nothing.
            switch (cell.CostType[mCurClickTimes])
            {
                case "1":
                    uint proCost = uint.Parse(cell.CostNum[mCurClickTimes]);
                    Singleton<GameDataManager>.Instance.CostGold(proCost, mClickCostSuccessCall);
                    break;
                case "2":
                    uint costNum = uint.Parse(cell.CostNum[mCurClickTimes]);
                    // With too few diamonds the prompt is shown, yet CostDiamond is still called,
                    // with this method as its third argument.
                    if (Singleton<GameDataManager>.Instance.PlayerDiamond < costNum)
                    {
                        if (!Window<WndCostPrompt>.Exist)
                        {
                            Window<WndCostPrompt>.Instance.Open();
                        }
                        else
                        {
                            Window<WndCostPrompt>.Instance.ReastTween();
                        }
                        Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1450044");
                    }
                    Singleton<GameDataManager>.Instance.CostDiamond(costNum, mClickCostSuccessCall, CostOfClickTimes);
                    break;
            }
            // Cleared after being handed to the cost call, so a later call cannot reuse this
            // pick's reveal; the delegate already passed keeps its own reference.
            mClickCostSuccessCall = null;
        }

        /// <summary>
        /// Shows the cost of the next pick from mCurClickTimes: 0 shows the free-pick text with no
        /// currency icon, 1 to 3 show the icon and amount at that index in the level's Outline row,
        /// and 4 or more hide the cost label. Every case but 0 plays the card sound; e.g. after the
        /// free pick the count is 1 and CostNum[1] is shown.
        /// </summary>
        private void SetClickInfo()
        {
            if (mCurClickTimes == 0)
            {
                mLabel_Consume.text = Localization.Get("1290001");
               mSprite_Consume.gameObject.SetActive(false);
                return;
            }
            else if (mCurClickTimes >= 4)
            {
                mLabel_Consume.gameObject.SetActive(false);
            }
            else
            {
                mWidget_Button.gameObject.SetActive(true);

                switch (DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].CostType[mCurClickTimes])
                {
                    case "1":
                        // Icon for type "1", the gold branch in CostOfClickTimes; type "2" below
                        // matches the diamond branch.
                        mSprite_Consume.spriteName = "hud_jb";
                        mSprite_Consume.gameObject.SetActive(true);
                        break;
                    case "2":
                        mSprite_Consume.spriteName = "ui_zjm_zs";
                        mSprite_Consume.gameObject.SetActive(true);
                        break;
                }

                mLabel_Consume.text = string.Format(Localization.Get("1290002") + "   {0}",
                    DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].CostNum[mCurClickTimes]);
            }

            Singleton<AudioManager>.Instance.Play("Audio_CardOpen",3);
        }

        private Deploy.DropMsg GetMaterialDrop()
        {
            // Weighted pick over the remaining entries: rand falls in [0, total weight) and the
            // first entry whose running weight sum exceeds it wins. E.g. weights 10, 30, 60 total
            // 100; rand 25 passes 10 and stops at 40, choosing the second entry.
            Deploy.DropMsg data = null;

            uint allPossibility = 0;
            foreach (var item in mCurLevelDropMsg)
            {
                allPossibility += item.Weight;
            }
            int rand = Random.Range(0, (int)allPossibility);
            uint everyPossibility = 0;
            foreach (var item in mCurLevelDropMsg)
            {
                everyPossibility += item.Weight;
                if (rand < everyPossibility)
                {
                    data = item;
                    break;
                }
            }
            // The winner is removed so later picks draw from the rest; with an empty list no entry
            // is chosen and null is returned.
            if (mCurLevelDropMsg.Contains(data))
            {
                mCurLevelDropMsg.Remove(data);
            }
            return data;
        }

        /// <summary>
        /// Clicks are allowed only while no pick is waiting on its delay.
        /// </summary>
        private bool CanClickItem()
        {
            return !mItemClick;
        }

        /// <summary>
        /// Reveals a drop on a card: turns back on the face HideInfo turned off, plays the flash
        /// effect with EffectHandle as its callback, fills icon, quality, name and amount from the
        /// ITEM_MAP row for the drop's ID, grants the item, then refreshes the owned/needed reel
        /// label.
        /// </summary>
        private void SetMaterialDropInfo(UISprite icon, UISprite qualityicon, UILabel name, UILabel num, Deploy.DropMsg drop)
        {
            icon.gameObject.SetActive(true);
            name.gameObject.SetActive(true);
            num.gameObject.SetActive(true);

            Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", icon.gameObject, true, true, EffectHandle);
            
            
            Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[drop.DropID];

            icon.spriteName = data.IconValue;
            qualityicon.spriteName = WndLuckDraw.GetQualitySpriteName(data);
            name.text = Localization.Get(data.Name);
            num.text = drop.Number.ToString();

            // Items with NoticeType 1 also open the spoils window showing this single item.
            if (data.NoticeType == 1)
            {
                Window<WndLevelGetSpoils>.Instance.Open();
                Window<WndLevelGetSpoils>.Instance.SetShowInfo(
                    new string[] { data.IconValue },
                    new string[] { WndLuckDraw.GetQualitySpriteName(data) },
                    new string[] { Localization.Get(data.Name) },
                    new uint[] { drop.Number },
                    260,
                    200,
                    0,
                    0,
                    0,
                    0);
            }
            
            Singleton<GameDataManager>.Instance.AddItemMap(drop.DropID, drop.Number);
            RefreshIntegralAmount();
        }

        /// <summary>
        /// Destroys the effect instance it is handed.
        /// </summary>
        private void EffectHandle(UEffect ue)
        {
            Singleton<UEffectManager>.Instance.DestroyEffect(ue);
        }

        //结算页面显示获得的东西Drop展示
        private class DropItemInfo
        {
            /// <summary>
            /// One card's widgets; tween is the TweenRotation on the card button that flips it.
            /// </summary>
            private UIButton button;
            private UISprite icon;
            private UISprite qualityIcon;
            private UILabel name;
            private UILabel number;
            private TweenRotation tween;

            public DropItemInfo(UIButton bu, UISprite ic, UISprite qic, UILabel na, UILabel nu)
            {
                button = bu;
                icon = ic;
                qualityIcon = qic;
                name = na;
                number = nu;
                tween = button.gameObject.GetComponent<TweenRotation>();
            }

            public UIButton Button
            {
                get { return button; }
            }

            public TweenRotation Tween
            {
                get { return tween; }
            }

            /// <summary>
            /// Shows a drop on the card face and sets its flip from rotateFrom to rotateTo over
            /// rotateTime; the tween is left disabled so it plays only when ShowCanGetItems enables
            /// it.
            /// </summary>
            public void SetInfo(Deploy.DropMsg drop, Vector3 rotateFrom, Vector3 rotateTo, float rotateTime)
            {
                Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[drop.DropID];

                icon.spriteName = data.IconValue; ;
                qualityIcon.spriteName = WndLuckDraw.GetQualitySpriteName(data);
                name.text = Localization.Get(data.Name);
                number.text = drop.Number.ToString();
                tween.from = rotateFrom;
                tween.to = rotateTo;
                tween.duration = rotateTime;
                tween.enabled = false;
            }

            /// <summary>
            /// Hides the card face; the button and quality frame stay visible.
            /// </summary>
            public void HideInfo()
            {
                icon.gameObject.SetActive(false);
                name.gameObject.SetActive(false);
                number.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Built in ShowCanGetItems in card order 0 to 3, which the click handlers index.
        /// </summary>
        private DropItemInfo[] mDropItemInfos;
        /// <summary>
        /// Runs the reveal on timers: the cards show drop entries 0 to 3 with picking disabled;
        /// after mShowAwardTime (1.5 s) all flip from 0 to 180 degrees over 0.4 s; halfway, at 0.2
        /// s, their faces are hidden and button state reset; at 0.4 s the position tweens start,
        /// whose finish OnTweenFinished handles.
        /// </summary>
        private void ShowCanGetItems()
        {
            mDropItemInfos = new DropItemInfo[] { 
                            new DropItemInfo(mButton_Item0, mSprite_Item0_Icon, mSprite_Quality0_Icon, mLabel_Item0_Name, mLabel_Item0_Num),
                            new DropItemInfo(mButton_Item1, mSprite_Item1_Icon, mSprite_Quality1_Icon, mLabel_Item1_Name, mLabel_Item1_Num),
                            new DropItemInfo(mButton_Item2, mSprite_Item2_Icon, mSprite_Quality2_Icon, mLabel_Item2_Name, mLabel_Item2_Num),
                            new DropItemInfo(mButton_Item3, mSprite_Item3_Icon, mSprite_Quality3_Icon, mLabel_Item3_Name, mLabel_Item3_Num)
                            };
            for (int i = 0; i < mDropItemInfos.Length; i++)
            {
                mDropItemInfos[i].Button.isEnabled = false;
                mDropItemInfos[i].SetInfo(mCurLevelDropMsg[i], Vector3.zero, new Vector3(0, 180, 0), mOverturnTime);
            }

            Singleton<TimerManager>.Instance.AddTimer(mShowAwardTime, false, 0, (object[] obj) =>
            {
                // The window may have closed during the wait; OnClose nulls this field, so each
                // timer stops here.
                if (mTweenPos_Item0 == null)
                {
                    return;
                }
                for (int i = 0; i < mDropItemInfos.Length; i++)
                {
                    mDropItemInfos[i].Tween.enabled = true;
                    mDropItemInfos[i].Tween.PlayForward();
                }

                Singleton<TimerManager>.Instance.AddTimer(mOverturnTime / 2f, false, 0, (objs) =>
                {
                    if (mTweenPos_Item0 == null)
                    {
                        return;
                    }
                    for (int i = 0; i < mDropItemInfos.Length; i++)
                    {
                        mDropItemInfos[i].Button.SetState(UIButtonColor.State.Normal, true);
                        mDropItemInfos[i].HideInfo();
                    }
                });

                Singleton<TimerManager>.Instance.AddTimer(mOverturnTime, false, 0, (objss) =>
                {
                    if (mTweenPos_Item0 == null)
                    {
                        return;
                    }
                    mTweenPos_Item0.enabled = true;
                    mTweenPos_Item1.enabled = true;
                    mTweenPos_Item2.enabled = true;
                    mTweenPos_Item3.enabled = true;
                    mTweenPos_Item0.PlayForward();
                    mTweenPos_Item1.PlayForward();
                    mTweenPos_Item2.PlayForward();
                    mTweenPos_Item3.PlayForward();
                });
            });
        }

        /// <summary>
        /// Shows the stored integral for the current challenge level against the award target, e.g.
        /// 150 of 300 gives the label 150/300 and a bar at 0.5; a zero target is skipped, avoiding
        /// a division by zero.
        /// </summary>
        private void SetAwardPorgress()
        {
            if (mAwardIntergral != 0)
            {
                int currentLevelID = BossChallengeNativeData.CurrentChallengeLevelID;
                int integral = BossChallengeNativeData.GetIntegral(currentLevelID);

                float value = (float)integral / mAwardIntergral;

                awardIntergralLabel.text = string.Format("{0}/{1}",integral,mAwardIntergral);

                intergralProgress.value = value;
            }
        }
    }
}
