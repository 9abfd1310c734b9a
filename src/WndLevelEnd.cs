/*
 * The end-of-level result screen. OnOpen caches the time, score and gold labels, the reward card
 * and the three navigation buttons by node name. SetGameResult needs those cached widgets, so it
 * is called after opening: it stores the totals, credits gold and experience, saves the account
 * and starts the count. Update is then driven each tick to advance the counters. Clicking the
 * reward card draws one weighted material drop, and each navigation button sends a scene command
 * and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 普通关卡胜利结算:时间,积分,金币计数,翻一张奖励牌
    /// </summary>
    public class WndLevelEnd : Window<WndLevelEnd>
    {
        // 用时
        private UILabel mLabel_TimeM;
        private UILabel mLabel_TimeS;
        // 总积分
        private UILabel mLabel_Score;
        // 总金币
        private UILabel mLabel_Gold;

        // 奖励牌
        private UIButton mButton_Item0;
        private UISprite mSprite_Item0_Icon;
        private UILabel mLabel_Item0_Name;
        private UILabel mLabel_Item0_Num;

        private UIButton mButton_Home;
        private UIButton mButton_PlayAgain;
        private UIButton mButton_NextLevel;

        /// <summary>
        /// Update runs only while this is not EWS_Nothing. SetGameResult starts the count, and
        /// either the finished count or OnClose stops it.
        /// </summary>
        private UIHelper.ECountWndState mState;
        private float mCurTime;
        private float mTotalTime;
        private uint mCurGold;
        private uint mTotalGold;
        private uint mCurIntegral;
        private uint mTotalIntegral;

        public override string PrefabName
        {
            get { return "WndLevelEnd"; }
        }

        protected override bool OnOpen()
        {
            mLabel_TimeM = Label("Label_TimeM");
            mLabel_TimeS = Label("Label_TimeS");
            mLabel_Score = Label("Label_Score");
            mLabel_Gold = Label("Label_Gold");

            mButton_Item0 = UButton("Button_Item0");
            mSprite_Item0_Icon = Sprite("Sprite_Item0_Icon");
            mLabel_Item0_Name = Label("Label_Item0_Name");
            mLabel_Item0_Num = Label("Label_Item0_Num");

            mButton_Home = UButton("Button_Home");
            mButton_PlayAgain = UButton("Button_PlayAgain");
            mButton_NextLevel = UButton("Button_NextLevel");
            return true;
        }

        protected override bool OnClose()
        {
            // Stops Update once the window closes, so it no longer writes to labels of the
            // destroyed prefab.
            mState = UIHelper.ECountWndState.EWS_Nothing;
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The listener passes the clicked node, so the cases match node names in the prefab.
            switch (go.name)
            {
                case "Button_Home":
                    Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_ENTERMAINCITY"));
                    Close();
                    break;
                case "Button_PlayAgain":
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_ENTERSKIP"));
                    Close();
                    break;
                case "Button_NextLevel":
                    // 回到主城后打开关卡选择
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    Data.Global.LevelID += 1;
                    Data.Global.OpenWindow = "Button_CommonLevel";
                    Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_ENTERMAINCITY"));
                    Close();
                    break;
                case "Button_Item0":
                    // Disabled before the draw so the card grants only one drop per result.
                    // SetGameResult enables it again.
                    mButton_Item0.isEnabled = false;
                    ShowMaterialDrop();
                    break;
            }
        }

        /// <summary>
        /// 设置结算数据,并把金币和经验加到账号上
        /// </summary>
        public void SetGameResult(float time, uint integral, uint gold)
        {
            mCurTime = 0;
            mCurGold = 0;
            mCurIntegral = 0;
            mTotalTime = time;
            mTotalGold = gold;
            mTotalIntegral = integral;
            mState = UIHelper.ECountWndState.EWS_FightTime;

            mButton_Item0.isEnabled = true;
            mSprite_Item0_Icon.gameObject.SetActive(false);
            mLabel_Item0_Name.gameObject.SetActive(false);
            mLabel_Item0_Num.gameObject.SetActive(false);
            // 最后一关没有下一关
            mButton_NextLevel.isEnabled = DataContainer<string, Deploy.Outline>.Instance[(Data.Global.LevelID + 1).ToString()] != null;

            Singleton<GameDataManager>.Instance.AddGold(gold);
            // 经验为积分的1%
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                // Experience is the integral times 0.01, truncated by the uint cast. For example,
                // 2500 gives 25, 150 gives 1 and anything under 100 gives 0. The player entity is
                // then rebuilt from the new total.
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(integral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
            Singleton<GameDataManager>.Instance.SaveAccountData();
            Singleton<AudioManager>.Instance.Play("Audio_BGM_Win", true);
        }

        /// <summary>
        /// 时间,金币,积分计数
        /// </summary>
        public void Update(float fTick)
        {
            if (mState == UIHelper.ECountWndState.EWS_Nothing)
            {
                return;
            }

            // Each counter helper returns the advanced value, which is stored back so the next
            // tick continues from it.
            mCurTime = UIHelper.SetUITimeCount(mLabel_TimeM, mLabel_TimeS, Helper.FormatTime(mCurTime),
                fTick, mTotalTime, mCurTime);
            mCurGold = UIHelper.SetUIGoldCount(mLabel_Gold, mCurGold, mTotalGold);
            mCurIntegral = UIHelper.SetUIScoreCount(mLabel_Score, mCurIntegral, mTotalIntegral);

            // The time count alone decides the end. Gold and score are then set to their totals
            // even if their own counters have not reached them.
            if (mCurTime >= mTotalTime)
            {
                mLabel_Gold.text = mTotalGold.ToString();
                mLabel_Score.text = mTotalIntegral.ToString();
                mState = UIHelper.ECountWndState.EWS_Nothing;
            }
        }

        /// <summary>
        /// 按权重从关卡的MaterialDrop里抽一个奖励并发放
        /// </summary>
        private void ShowMaterialDrop()
        {
            List<Deploy.DropMsg> drops = DataContainer<string, Deploy.Outline>.Instance[Data.Global.LevelID.ToString()].MaterialDrop;
            // This is a weighted pick. With weights 10, 30 and 60, the total is 100.
            uint all = 0;
            foreach (var item in drops)
            {
                all += item.Weight;
            }
            // An empty drop list, or weights that are all zero, returns with the card left
            // disabled and its icon and labels hidden.
            if (all == 0) return;

            // The int overload excludes the maximum, so rand falls in 0..99. With rand 25, the
            // running sum is 10 after the first entry (no match) and 40 after the second, so the
            // second entry is chosen.
            int rand = UnityEngine.Random.Range(0, (int)all);
            uint sum = 0;
            Deploy.DropMsg drop = null;
            foreach (var item in drops)
            {
                sum += item.Weight;
                if (rand < sum)
                {
                    drop = item;
                    break;
                }
            }

            // The item is added to the account before the card shows its icon, localized name and
            // count.
            Singleton<GameDataManager>.Instance.AddItemMap(drop.DropID, drop.Number);
            Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance[drop.DropID];
            mSprite_Item0_Icon.gameObject.SetActive(true);
            mLabel_Item0_Name.gameObject.SetActive(true);
            mLabel_Item0_Num.gameObject.SetActive(true);
            mSprite_Item0_Icon.spriteName = data.IconValue;
            mLabel_Item0_Name.text = Localization.Get(data.Name);
            mLabel_Item0_Num.text = drop.Number.ToString();
        }
    }
}
