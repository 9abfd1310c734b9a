/*
 * Drives the main menu window. OnOpen looks up its widgets by name, then shows or hides new-item
 * marks, feature locks, gift buttons, award buttons and the sign-in button from the shared
 * GameDataManager state, and fills the account labels. Clicks are routed by GameObject name: a few
 * buttons work at any time, and the rest only after TeachManeger.ButtonIsEnabled lets them
 * through. Role, weapon, level and boss-challenge panels are shown one at a time through
 * OpenSecondLvWnd and CloseSecondLvWnd, which also hide or restore the activity and award widgets
 * and the title label. A finished rewarded video adds diamonds and sets a 30-second countdown, and
 * the public Set methods refresh labels after other code changes player data.
 */
using Ads;
using BeldeVia.Data;
using BeldeVia.Deploy;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System;

namespace BeldeVia
{
    /// <summary>
    /// Singleton-style window whose widget references are valid only between OnOpen and OnClose.
    /// Public methods such as SetPlayerGold or ResetAwardButtonsActive dereference those fields, so
    /// callers should reach them only while the window is open.
    /// </summary>
    public class WndMain : Window<WndMain>
    {
        public override string PrefabName
        {
            get { return "WndMain"; }
        }

        //属性
        private  UIGrid mGridWepaon;
        private UIGrid mGridRole;

        private ItemWeapon mCurEquipWeaponItem;
        private ItemRole mCurEquipRoleItem;

        private UILabel mLabellevel;
        private UILabel mLabelName;
        private UILabel mLabelFightPoint;
        private UILabel mLabelGold;
        private UILabel mLabelDiamond;
        private UILabel mLabelExp;
        private UILabel mLabelWndName;

        private UIProgressBar mProgressExpBar;
        private UIWidget mWidgetActivity;

        private UIButton mButtonRole;
        private UIButton mButtonWeapon;
        private UISprite mSpriteNewRoleMark;
        private UISprite mSpriteNewWeaponMark;
        /// <summary>
        /// Read and written by other windows. Nothing in this class assigns or reads the backing
        /// fields itself.
        /// </summary>
        public ItemWeapon CurEquipWeaponItem{get { return mCurEquipWeaponItem; }set { mCurEquipWeaponItem = value; }    }
        public ItemRole CurEquipRoleItem { get { return mCurEquipRoleItem;} set { mCurEquipRoleItem = value; } }
        public UILabel LabelGold { get { return mLabelGold; } }
        public UISprite SpriteNewRoleMark { get { return mSpriteNewRoleMark; } }
        public UISprite SpriteNewWeaponMark { get { return mSpriteNewWeaponMark; } }

        //武器窗口
        private List<WindowItem> mWeaponItems = new List<WindowItem>();
        private List<WindowItem> mRoleItems = new List<WindowItem>();
        private UILabel mLabelEndlessLevel;
        private UIButton mButtonEndlessLevel;

        //活动窗口
        private UIGrid mGridGift;
        private UIButton mButton_MoreGift;
        private UILabel mLabel_Time;
        private UILabel mLabel_Time_1;
        /// <summary>
        /// Filled in OnOpen from "Button_Gift_1" to "Button_Gift_5", so slot i matches the button
        /// named i + 1. The same slot is used for WndMainGiftBags and for BuyWndMainGiftIndex in
        /// OnClicked.
        /// </summary>
        private UIButton[] mButton_Gifts = new UIButton[5];

        private UIGrid mGrid_Award;
        /// <summary>
        /// Two award buttons, each built with its own index. Whether each counts as collected is
        /// recomputed from GetAward in OnOpen and in ResetAwardButtonsActive.
        /// </summary>
        private AwardButton[] mAwardButtons = new AwardButton[2];

        private UIWidget mWidget_Award;

        private UIButton mButton_Sign;
        private UISprite mSprite_Sign;
        private UILabel mLabel_Sign;

        public AwardButton[] AwardButtons { get { return mAwardButtons; } }

        public UIGrid GridAward{get { return mGrid_Award; }}
        public UILabel Label_Time { get { return mLabel_Time; } }
        public UILabel Label_Time_1 { get { return mLabel_Time_1; } }

        private UISprite mSprite_EquipLock;
        private UISprite mSprite_LotteryLock;
        private UISprite mSprite_BackpackLock;
        public UISprite Sprite_LotteryLock { get { return mSprite_LotteryLock; } }
        public UISprite Sprite_EquipLock { get { return mSprite_EquipLock; } }
        public UISprite Sprite_BackpackLock { get { return mSprite_BackpackLock; } }
        public UIWidget Widget_Award { get { return mWidget_Award; } }

        //签到
        private UILocalize mUILocalize_Sign;
        private GameObject mSignEffect;

        //任务和新装备图标标志
        private UISprite mSprite_NewEquip;
        private UISprite mSprite_NewTask;        
        public UISprite Sprite_NewEquip { get { return mSprite_NewEquip; } }
        public UISprite Sprite_NewTask { get { return mSprite_NewTask; } }

        // 看视频广告时间倒计时
        private UILabel mLabelCountDown;

        /// <summary>
        /// Visible while WaitPassLevelIDIndex is below 15, the same threshold that gates
        /// Button_BossChallenge in OnClicked.
        /// </summary>
        private UISprite lockSprite;
        private UIInput mInputID;

        /// <summary>
        /// Widget lookups must come before anything that uses them. InitGiftButton, the award loop
        /// and SetPlayerAccountData all dereference the fields assigned just above them.
        /// </summary>
        protected override bool OnOpen()
        {
            mGridWepaon = Grid("Grid_Wepaon");
            mGridRole = Grid("Grid_Role");
            mLabellevel = Label("Label_Level");
            mLabelName = Label("Label_Name");
            mLabelFightPoint = Label("Label_FightPoint");
            mLabelGold = Label("Label_Gold");
            mLabelDiamond = Label("Label_Diamond");
            mLabelExp = Label("Label_Exp");
            mLabelWndName = Label("Label_WndName");
            mLabelCountDown = Label("Label_CountDown");
            // Starts empty. OpenSecondLvWnd later writes the panel title here and CloseSecondLvWnd
            // clears it again.
            mLabelWndName.text = string.Empty;
            mProgressExpBar = Progressbar("ProgressBar_Exp");
            mWidgetActivity = UWidget("Widget_Activity");
            mButtonRole =UButton("Button_Role");
            mButtonWeapon = UButton("Button_Weapon");
            mSpriteNewRoleMark = Sprite("Sprite_NewRoleMark");
            mSpriteNewWeaponMark = Sprite("Sprite_NewWeaponMark");

            // The marks are only switched off here, never switched on. Whatever state the prefab
            // gives them stays in place when a new role or weapon exists.
            if(!GameDataManager.Instance.ExistNewRole())
            {
                mSpriteNewRoleMark.gameObject.SetActive(false);
            }
            if (!GameDataManager.Instance.ExistNewWeapon())
            {
                mSpriteNewWeaponMark.gameObject.SetActive(false);
            }

            mInputID = Input("Input_ID");
            mButton_MoreGift = UButton("Button_MoreGift");

            mGridGift = Grid("Grid_Gift");
            for (int i=0;i< mButton_Gifts.Length;i++)
            {
                mButton_Gifts[i] = UButton("Button_Gift_" + (i + 1));               
            }
            // Has to run after mButton_Gifts, mButton_MoreGift and mGridGift are assigned, because
            // it toggles those buttons and repositions that grid.
            InitGiftButton();
            mLabel_Time = Label("Label_Time");
            mLabel_Time_1 = Label("Label_Time_1");

              
            mGrid_Award = Grid("Grid_Award");
            mWidget_Award = UWidget("Widget_Award");
            mButton_Sign = UButton("Button_Sign");
            // The effect object is a child of the sign button. SetSignInAward turns it on only
            // while a sign-in can be claimed.
            mSignEffect = Helper.Find(mButton_Sign.transform, "effect_ui_libao").gameObject;
            mSprite_Sign = Sprite("Sprite_Sign");
            mLabel_Sign = Label("Label_Sign");
            mUILocalize_Sign = mLabel_Sign.GetComponent<UILocalize>();

            for (int i = 0; i < mAwardButtons.Length; i++)
            {
                mAwardButtons[i] = new AwardButton(this, i);

                // Award button 0 always takes its own GetAward flag. Button 1 is passed true while
                // award 0 has not been taken, and its own flag otherwise. For example, GetAward =
                // {false, false} gives states (false, true), and {true, false} gives (true,
                // false). ResetAwardButtonsActive repeats this rule, so both copies must change
                // together.
                if (i - 1 >= 0 && !GameDataManager.Instance.GetAward[(i - 1)])
                {
                    mAwardButtons[i].SetAwardButtonState(true, (int)GameDataManager.Instance.AwardCurTime[i]);
                }
                else
                {
                    mAwardButtons[i].SetAwardButtonState(GameDataManager.Instance.GetAward[i], (int)GameDataManager.Instance.AwardCurTime[i]);
                }
            }
                       
            mSprite_EquipLock = Sprite("Sprite_EquipLock");
            mSprite_LotteryLock = Sprite("Sprite_LotteryLock");
            mSprite_BackpackLock = Sprite("Sprite_BackpackLock");
            // Unlock thresholds on TeachStep are 15 for the lottery lock, 16 for the equipment
            // lock, and strictly above 16 for the backpack lock. At TeachStep 16 the lottery and
            // equipment locks are hidden, but the backpack lock still shows. Lottery and equipment
            // clicks send teaching steps 15 and 16.
            if(GameDataManager.Instance.TeachStep>=15)
            {
                mSprite_LotteryLock.gameObject.SetActive(false);
            }
            if(GameDataManager.Instance.TeachStep >= 16)
            {
                mSprite_EquipLock.gameObject.SetActive(false);
            }
            if (GameDataManager.Instance.TeachStep >16)
            {
                mSprite_BackpackLock.gameObject.SetActive(false);
            }

            // Fills the account labels first, because SetPlayerFightPoint later parses the
            // fight-point label as the previous value. Then it broadcasts the current role and
            // weapon IDs, the same message CloseSecondLvWnd sends when the role panel closes.
            SetPlayerAccountData();
            Message message = new Message("UI_ChangeRole");
            message.AddArg("ID", GameDataManager.Instance.CurRole.ResID);
            message.AddArg("WeaponID", GameDataManager.Instance.CurWeapon.ResID);
            MsgManager.Instance.SendMessage(message);

            // If the last entry of WeekSignStates is 1, the sign button is hidden for good.
            // Otherwise the button shows, and it is claimable only when a full day has passed and
            // the slot at SignIndex is still 0.
            if(GameDataManager.Instance.WeekSignStates[GameDataManager.Instance.WeekSignStates.Length-1]==1)
            {
                mButton_Sign.gameObject.SetActive(false);
            }
            else
            {
                mButton_Sign.gameObject.SetActive(true);
                DateTime nowDT = System.DateTime.Now;
                // DateTime.Parse throws FormatException if SignDate is not a parsable date, so
                // SignDate must always hold one.
                DateTime lastSignDT = System.DateTime.Parse(GameDataManager.Instance.SignDate);
                // TimeSpan.Days keeps only whole days, so it measures 24-hour gaps rather than
                // calendar days. A last sign-in at 10:00 and a check at 09:00 the next day gives
                // Days = 0, so the button is not yet claimable.
                if ((nowDT-lastSignDT).Days>=1&&GameDataManager.Instance.WeekSignStates[GameDataManager.Instance.SignIndex]==0)
                {
                    //将签到重置为未领取
                    SetSignInAward(true);
                    // Global.SignInTimeAction is always set to the opposite of the value passed to
                    // SetSignInAward.
                    Global.SignInTimeAction = false;
                }
                else
                {
                    SetSignInAward(false);
                    Global.SignInTimeAction = true;
                }
                    
            }
            
           

            mSprite_NewEquip = Sprite("Sprite_NewEquip");
            mSprite_NewTask = Sprite("Sprite_NewTask");
            // These marks mirror the persisted HaveNewEquip and HaveNewTask flags. Button_Backpack
            // and Button_Task clear both the flag and the mark.
            mSprite_NewEquip.gameObject.SetActive(GameDataManager.Instance.HaveNewEquip);
            mSprite_NewTask.gameObject.SetActive(GameDataManager.Instance.HaveNewTask);

            // Input_ID is looked up a second time into a local. The input and the OK and Reset
            // buttons are hidden on every open, so their click cases run only if something else
            // shows them.
            UIInput input = Input("Input_ID");
            UIButton but_OK = UButton("Button_OK");
            UIButton but_Reset = UButton("Button_Reset");
            lockSprite = Sprite("Sprite_Lock");
            bool unLock = GameDataManager.Instance.WaitPassLevelIDIndex >= 15;
            lockSprite.gameObject.SetActive(!unLock);
            input.gameObject.SetActive(false);
            but_OK.gameObject.SetActive(false);
            but_Reset.gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// Only these references are cleared. The gift, award, sign, lock, mark and countdown
        /// fields keep their objects until the next OnOpen reassigns them.
        /// </summary>
        protected override bool OnClose()
        {
            mGridWepaon = null;
            mGridRole = null;
            mLabellevel = null;
            mLabelName = null;
            mLabelFightPoint = null;
            mLabelGold = null;
            mLabelDiamond = null;
            mLabelExp = null;
            mLabelWndName = null;
            mProgressExpBar = null;
            mWidgetActivity = null;
            mButtonRole = null;
            mButtonWeapon = null;
            mInputID = null;

            return true;
        }

        /// <summary>
        /// Clicks are handled in three stages by GameObject name. First come the cases that ignore
        /// the teaching gate. Then the method returns early if TeachManeger disables the button.
        /// Last, the gated switch opens the matching window.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Reset")
            {
                // Only sets the flag. This window does nothing else with it.
                GameDataManager.Instance.Reset = true;
            }
            if (go.name == "Button_OK")
            {
            }
            if (go.name.Equals("Button_VideoAd"))
            {
                // A nonzero CountDown means the last video reward is still cooling down, so a
                // prompt with text key 1020026 appears instead. An existing prompt gets the new
                // text and a restarted tween, and a missing one is opened first.
                if (GameDataManager.Instance.CountDown != 0)//倒计时未到
                {
                    if (Window<WndCostPrompt>.Exist)
                    {
                        Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1020026");
                        Window<WndCostPrompt>.Instance.ReastTween();
                    }
                    else
                    {
                        Window<WndCostPrompt>.Instance.Open();
                        Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1020026");
                    }
                }
                else
                {
                    // CountDown is zero on this path, so the label reads "FREE" while the ad
                    // plays. UnityAdsCallback sets the next cooldown only when the ad reports
                    // Finished.
                    SetCountDown();
                    //playrewardad
                    UnityAdsManager.zoneId = "rewardedVideo";
                    AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                }
            }

            switch (go.name)
            {              
                case "Button_Advertisement":
                    if (!Window<WndGameRecommendation>.Exist )
                    {
                        Window<WndGameRecommendation>.Instance.Open();
                    }
                    else
                    {
                        Window<WndGameRecommendation>.Instance.Show();
                    }
                    break;
                case "Button_BossChallenge":
                    // Same gate as lockSprite. Below index 15 the cost prompt shows text 1000016.
                    // In this branch the text is set after Open or ReastTween, unlike the video-ad
                    // branch.
                    if (GameDataManager.Instance.WaitPassLevelIDIndex >= 15)
                    {
                        AudioManager.Instance.Play("Audio_Button_True", 3);
                        // The window is opened and shown here, and OpenSecondLvWnd does the same
                        // again. It also closes the role and weapon panels and hides the activity
                        // and award widgets.
                        if (!Window<WndBossChallenge>.Exist)
                        {
                            Window<WndBossChallenge>.Instance.Open();
                        }
                        Window<WndBossChallenge>.Instance.Show();
                        OpenSecondLvWnd(go.name);
                        TeachManeger.Instance.SendStepBeginMsg(11);
                    }
                    else
                    {
                        if (Window<WndCostPrompt>.Exist)
                        {
                            Window<WndCostPrompt>.Instance.ReastTween();
                        }
                        else
                        {
                            Window<WndCostPrompt>.Instance.Open();
                        }
                        Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1000016");
                    }
                    break;
                case "Button_Tapjoy":
                    TapjoyManager.Instance.ShowOfferWall();
                    break;
            }

            // Everything below is skipped while the teaching flow keeps this button disabled.
            if(!TeachManeger.Instance.ButtonIsEnabled(go.name))
            {
                return;
            }

            switch (go.name)
            {
                case "Button_Backpack":

                    // Clearing the sprite, the in-memory flag and the PlayerPrefs key together
                    // keeps the mark off after a restart. The write happens only when the flag was
                    // set.
                    if (GameDataManager.Instance.HaveNewEquip)
                    {
                        mSprite_NewEquip.gameObject.SetActive(false);
                        GameDataManager.Instance.HaveNewEquip = false;
                        PlayerPrefs.SetInt("HaveNewEquip", 0);
                    }
                    Window<WndBackpack>.Instance.Show();
                    break;
                case "Button_Lottery":                    
                    Window<WndLuckDraw>.Instance.Show();
                    TeachManeger.Instance.SendStepBeginMsg(15);                  
                    break;
                case "Button_Equipment":
                    Window<WndEquipment>.Instance.Show();
                    TeachManeger.Instance.SendStepBeginMsg(16);
                    break;
                case "Button_EndlessLevel":
                    Window<WndEndlessReady>.Instance.Open();
                    break;
                case "Button_CommonLevel":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    OpenSecondLvWnd(go.name);
                    TeachManeger.Instance.SendStepBeginMsg(2);
                    break;               
                case "Button_Role":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    OpenSecondLvWnd(go.name);
                    TeachManeger.Instance.SendStepBeginMsg(13);
                    break;
                // Opening the weapon panel reports three teaching steps in a row.
                case "Button_Weapon":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    OpenSecondLvWnd(go.name);
                    TeachManeger.Instance.SendStepBeginMsg(4);
                    TeachManeger.Instance.SendStepBeginMsg(6);
                    TeachManeger.Instance.SendStepBeginMsg(9);
                    break;
                case "Button_Pay":
                    AudioManager.Instance.Play("Audio_Button_True", 3);                    
                    Window<WndPay>.Instance.Open(true);
                    break;
                case "Button_Gold":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndGold>.Instance.Open(true);
                    break;
                // Both names fall through to the same gift window.
                case "Button_MoreGift":
                case "Button_Gift":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndGift>.Instance.Open(true);
                    break;
                case "Button_Ranking":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    if (!Window<WndRank>.Exist )
                    {
                        Window<WndRank>.Instance.Open();
                    }
                    Window<WndRank>.Instance.Show();
                    break;
                case "Button_Set":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    TeachManeger.Instance.SendStepBeginMsg(17);
                    Window<WndSetting>.Instance.Open(true);
                    break;
                case "Button_Task":
                    if (GameDataManager.Instance.HaveNewTask)
                    {
                        mSprite_NewTask.gameObject.SetActive(false);
                        GameDataManager.Instance.HaveNewTask = false;
                        PlayerPrefs.SetInt("HaveNewTask", 0);
                    }
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndDailyTask>.Instance.Show();
                    break;
                // Each gift button passes its array slot (Button_Gift_1 gives 0) as
                // BuyWndMainGiftIndex. It builds the widget name "Widget_Ad#" followed by the
                // integer value of the OFFERWALL entry.
                case "Button_Gift_1":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndAdvertisement>.Instance.Open(true);
                    Window<WndAdvertisement>.Instance.BuyWndMainGiftIndex = 0;
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + (int)OFFERWALL.WindowItem0, true);
                    break;
                case "Button_Gift_2":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndAdvertisement>.Instance.Open(true);
                    Window<WndAdvertisement>.Instance.BuyWndMainGiftIndex = 1;
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + (int)OFFERWALL.RWEAPON, true);
                    break;
                // InitGiftButton deactivates Button_Gift_2 and Button_Gift_3. This case also
                // applies a discount taken from AwardCurTime[1], truncated to int.
                case "Button_Gift_3":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndAdvertisement>.Instance.Open(true);
                    Window<WndAdvertisement>.Instance.BuyWndMainGiftIndex = 2;
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + (int)OFFERWALL.Window, true);
                    Window<WndAdvertisement>.Instance.SetDiscount((int)GameDataManager.Instance.AwardCurTime[1],(int)PAYMENT.Window);
                    break;
                case "Button_Gift_4":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndAdvertisement>.Instance.Open(true);
                    Window<WndAdvertisement>.Instance.BuyWndMainGiftIndex = 3;
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + (int)OFFERWALL.WindowItem1, true);
                    break;
                case "Button_Gift_5":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndAdvertisement>.Instance.Open(true);
                    Window<WndAdvertisement>.Instance.BuyWndMainGiftIndex = 4;
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + (int)OFFERWALL.RPrimaryWeapon, true);
                    // Button_Gift_5 uses AwardCurTime[2] for its discount, while Button_Gift_3
                    // uses AwardCurTime[1].
                    Window<WndAdvertisement>.Instance.SetDiscount((int)GameDataManager.Instance.AwardCurTime[2], (int)PAYMENT.Primary);
                    break;
                case "Button_Sign":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    Window<WndSign>.Instance.Open(true);
                    break;               
                // The number after "#" is the award index passed on, matching the mAwardButtons
                // slot.
                case "Button_Award#0":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    OpenAwardGiftBag(0);
                    break;
                case "Button_Award#1":
                    AudioManager.Instance.Play("Audio_Button_True", 3);
                    OpenAwardGiftBag(1);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Keeps one second-level panel on screen by closing the other visible ones first.
        /// CloseSecondLvWnd re-activates the activity and award widgets and clears the title, so
        /// the title is written after those calls, and the final two lines hide the widgets again.
        /// An unmatched name still hides both widgets.
        /// </summary>
        public void OpenSecondLvWnd(string buttonName)
        {           
            switch (buttonName)
            {
                case "Button_Role":
                    if (Window<WndWeapon>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndWeapon");
                    }
                    if (Window<WndLevel>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndLevel");
                    }
                    CloseBossChallengeUI();                   
                    Window<WndRole>.Instance.Show();
                    // The role button stays disabled while its panel is open.
                    // CloseSecondLvWnd("WndRole") re-enables it.
                    mButtonRole.isEnabled = false;
                    mLabelWndName.text = Localization.Get("1020002");
                    break;
                case "Button_Weapon":
                    if (Window<WndRole>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndRole");
                    }
                    if (Window<WndLevel>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndLevel");
                    }
                    CloseBossChallengeUI();               
                    Window<WndWeapon>.Instance.Show();
                    mButtonWeapon.isEnabled = false;
                    mLabelWndName.text = Localization.Get("1020003");
                    break;
                // The level and boss-challenge cases close only the role and weapon panels. They
                // do not close each other.
                case "Button_CommonLevel":
                    if (Window<WndRole>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndRole");
                    }
                    if (Window<WndWeapon>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndWeapon");
                    }
                    Window<WndLevel>.Instance.Show();
                    mLabelWndName.text = Localization.Get("1020004");
                    break;
                case "Button_BossChallenge":
                    if (Window<WndRole>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndRole");
                    }
                    if (Window<WndWeapon>.Instance.IsVisible)
                    {
                        CloseSecondLvWnd("WndWeapon");
                    }
                    if (!Window<WndBossChallenge>.Exist)
                    {
                        Window<WndBossChallenge>.Instance.Open();
                    }
                    Window<WndBossChallenge>.Instance.Show();
                    break;
            }
            mWidgetActivity.gameObject.SetActive(false);
            mWidget_Award.gameObject.SetActive(false);
        }

        /// <summary>
        /// Exist is checked before IsVisible, so no instance is touched unless the window already
        /// exists. The week-award window is closed, while the challenge window is only hidden.
        /// </summary>
        private void CloseBossChallengeUI()
        {
            if (Window<WndBossChallenge>.Exist  && Window<WndBossChallenge>.Instance.IsVisible)
            {
                CloseSecondLvWnd("WndBossChallenge");
            }
            if (Window<WndBossChallengeWeekAward>.Exist && Window<WndBossChallengeWeekAward>.Instance.IsVisible)
            {
                CloseSecondLvWnd("WndBossChallengeWeekAward");
            }
        }

        public void OpenCommonLevel()
        {
            OpenSecondLvWnd("Button_CommonLevel");
        }
        public void OpenWeaponWindow()
        {
            OpenSecondLvWnd("Button_Weapon");
        }

        /// <summary>
        /// Reverses OpenSecondLvWnd. Closing the role or weapon panel resets its item list and
        /// re-enables its button. It also re-broadcasts the current role or weapon IDs, so a
        /// preview made inside the panel returns to what is equipped.
        /// </summary>
        public void CloseSecondLvWnd(string wndName)
        {           
            mWidgetActivity.gameObject.SetActive(true);
            mWidget_Award.gameObject.SetActive(true);
            mLabelWndName.text = string.Empty;
            switch (wndName)
            {
                case "WndRole":
                    Window<WndRole>.Instance.ReastRoleItem();
                    Window<WndRole>.Instance.Hide();
                    mButtonRole.isEnabled = true;
                    Message message_ResetRole= new Message("UI_ChangeRole");
                    message_ResetRole.AddArg("ID", GameDataManager.Instance.CurRole.ResID);
                    message_ResetRole.AddArg("WeaponID", GameDataManager.Instance.CurWeapon.ResID);
                    MsgManager.Instance.SendMessage(message_ResetRole);
                    break;
                case "WndWeapon":
                    Window<WndWeapon>.Instance.ReastWeaponItem();
                    Window<WndWeapon>.Instance.Hide();
                    mButtonWeapon.isEnabled = true;
                    Message message_ResetWeapon = new Message("UI_ChangeWeapon");
                    message_ResetWeapon.AddArg("ID", GameDataManager.Instance.CurWeapon.ResID);
                    MsgManager.Instance.SendMessage(message_ResetWeapon);
                    break;
                case "WndLevel":
                    Window<WndLevel>.Instance.Hide();
                    break;
                case "WndBossChallenge":
                    if(Window<WndBossChallenge>.Exist)
                    {
                        Window<WndBossChallenge>.Instance.Hide();
                    }                    
                    break;
                case "WndBossChallengeWeekAward":
                    if (Window<WndBossChallengeWeekAward>.Exist)
                    {
                        Window<WndBossChallengeWeekAward>.Instance.Close();
                    }                   
                    break;
            }
        }

        /// <summary>
        /// Convert.ToBoolean treats any nonzero entry of WndMainGiftBags as taken. Exactly one of
        /// Button_Gift_1 and Button_MoreGift ends up active. Gifts 2 and 3 are always hidden, and
        /// gifts 4 and 5 show only while their entry is 0. The grid is repositioned after the
        /// visibility changes.
        /// </summary>
        public void InitGiftButton()
        {
            if (Convert.ToBoolean( GameDataManager.Instance.WndMainGiftBags[0]))
            {
                mButton_Gifts[0].gameObject.SetActive(false);
                mButton_MoreGift.gameObject.SetActive(true);
            }
            else
            {
                mButton_Gifts[0].gameObject.SetActive(true);
                mButton_MoreGift.gameObject.SetActive(false);
            }
            mButton_Gifts[1].gameObject.SetActive(false);
            mButton_Gifts[2].gameObject.SetActive(false);
            mButton_Gifts[3].gameObject.SetActive(!Convert.ToBoolean(GameDataManager.Instance.WndMainGiftBags[3]));
            mButton_Gifts[4].gameObject.SetActive(!Convert.ToBoolean(GameDataManager.Instance.WndMainGiftBags[4]));
            mGridGift.Reposition();
        }

        /// <summary>
        /// With hide set, canSign is ignored. The button is hidden and the award grid is enabled
        /// and repositioned. Otherwise the label key and glow follow canSign, and the icon is
        /// refreshed.
        /// </summary>
        public void SetSignInAward(bool canSign,bool hide=false)
        {
            if(hide)
            {
                mButton_Sign.gameObject.SetActive(false);
                mGrid_Award.enabled = true;
                mGrid_Award.Reposition();
            }
            else
            {
                mButton_Sign.gameObject.SetActive(true);
                if (canSign)
                {
                    mUILocalize_Sign.ReSetKey("1020020");
                    mSignEffect.SetActive(true);
                }
                else
                {
                    mUILocalize_Sign.ReSetKey("1020019");
                    mSignEffect.SetActive(false);
                }
                // SignIndex wraps over a 7-entry week. For example, SignIndex 9 gives slot 2,
                // whose TargetType, as a string, is the key into the ITEM_MAP table for the icon.
                int curIndex = GameDataManager.Instance.SignIndex % 7;
                string targetStr = GameDataManager.Instance.Player.SignGift[curIndex].TargetType.ToString();
                ITEM_MAP iTEM_MAP = DataContainer<string, ITEM_MAP>.Instance.Items[targetStr];

                mSprite_Sign.spriteName = iTEM_MAP.IconValue;
            }
            
        }

        /// <summary>
        /// The same index selects the award contents and its AwardCurTime entry, truncated to int.
        /// </summary>
        private void OpenAwardGiftBag(int index)
        {
            Window<WndAwardGiftBag>.Instance.Open(true);           
            Window<WndAwardGiftBag>.Instance.SetBagAwardItem(index);
            Window<WndAwardGiftBag>.Instance.SetAwardGiftBagState((int)GameDataManager.Instance.AwardCurTime[index]);
        }

        /// <summary>
        /// Applies the same rule as the loop in OnOpen, so button states can be refreshed after
        /// GetAward or AwardCurTime changes without reopening the window.
        /// </summary>
        public void ResetAwardButtonsActive()
        {
            for (int i = 0; i < mAwardButtons.Length; i++)
            {
                if (i - 1 >= 0 && !GameDataManager.Instance.GetAward[(i - 1)])
                {
                    mAwardButtons[i].SetAwardButtonState(true, (int)GameDataManager.Instance.AwardCurTime[i]);
                }
                else
                {
                    mAwardButtons[i].SetAwardButtonState(GameDataManager.Instance.GetAward[i], (int)GameDataManager.Instance.AwardCurTime[i]);
                }
            }
        }

        /// <summary>
        /// The three static callbacks are assigned before the video is requested, so they are
        /// already set when the ad reports back.
        /// </summary>
        private void OpenVideoAd()
        {
            GoogleAds.openVideoAdFail = OpenVideoAdFail;
            GoogleAds.watchVideoAdGetReward = WatchVideoAdGetReward;
            GoogleAds.getRewardUIDisplay = GetRewardUIDisplay;

            GoogleAds.Instance.ShowRewardBasedVideo();
        }

        private void OpenVideoAdFail()
        {
            if (Window<WndCostPrompt>.Exist)
            {
                Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1020026");
                Window<WndCostPrompt>.Instance.ReastTween();
            }
            else
            {
                Window<WndCostPrompt>.Instance.Open();
                Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1020026");
            }
        }

        /// <summary>
        /// Grants the configured Player.VideoReward, not the fixed 2 used in UnityAdsCallback, then
        /// refreshes only the diamond label.
        /// </summary>
        private void WatchVideoAdGetReward()
        {
            GameDataManager.Instance.AddDiamond(GameDataManager.Instance.Player.VideoReward);
            SetPlayerDiamond();
        }

        private void GetRewardUIDisplay()
        {
            Window<WndLevelGetSpoils>.Instance.Open(true);
            Window<WndLevelGetSpoils>.Instance.SetShowInfo(new string[] { "ui_hud_js_zs" }, new string[] { WndLuckDraw.GetQualitySpriteName(DataContainer<string, ITEM_MAP>.Instance["2"])}, new string[] { Localization.Get("1320002") }, new uint[]{ GameDataManager.Instance.Player.VideoReward }, 260, 200, 0, 0, 0, 0);
        }

        private void SetPlayerAccountData()
        {
            mLabelName.text = GameDataManager.Instance.PlayerName;
            mLabelFightPoint.text = GameDataManager.Instance.PlayerFightPoint.ToString();
            mLabelGold.text = GameDataManager.Instance.PlayerGold.ToString();
            mLabelDiamond.text = GameDataManager.Instance.PlayerDiamond.ToString();

            PlayerDataEntity player = GameDataManager.Instance.Player;
            // CurrentLevel is shown plus one, so a stored 0 reads "Lv:1".
            mLabellevel.text = "Lv:" + (player.CurrentLevel + 1).ToString();
            // Experience is shown relative to the current level's floor. With floor 100,
            // CurrentExp 150 and Exp 300, the label reads "50/200" and the bar 0.25. The uint
            // subtraction needs CurrentExp and Exp to be at least CurrentLevelLeastExp, and maxExp
            // must be nonzero for a finite bar value.
            uint curExp = player.CurrentExp - player.CurrentLevelLeastExp;
            uint maxExp = player.Exp - player.CurrentLevelLeastExp;

            mLabelExp.text = curExp + "/" + maxExp;
            mProgressExpBar.value = (float)curExp / (float)maxExp;
        }

        /// <summary>
        /// The label's current text serves as the previous fight point, so it must hold a plain
        /// unsigned number when this runs. With "1200" shown and 1350 now, the popup gets
        /// SetContext(1200, 150). A drop or no change updates only the label.
        /// </summary>
        public void SetPlayerFightPoint()
        {
            if (GameDataManager.Instance.PlayerFightPoint > uint.Parse(mLabelFightPoint.text))
            {
                if (!Window<WndFightPointUp>.Exist)
                {
                    Window<WndFightPointUp>.Instance.Open(true);
                    Window<WndFightPointUp>.Instance.SetContext(uint.Parse(mLabelFightPoint.text), GameDataManager.Instance.PlayerFightPoint - uint.Parse(mLabelFightPoint.text));
                }
                else
                {
                    Window<WndFightPointUp>.Instance.SetContext(uint.Parse(mLabelFightPoint.text), GameDataManager.Instance.PlayerFightPoint - uint.Parse(mLabelFightPoint.text));
                }
            }
            mLabelFightPoint.text = GameDataManager.Instance.PlayerFightPoint.ToString();
        }

        public void SetPlayerDiamond()
        {
            mLabelDiamond.text = GameDataManager.Instance.PlayerDiamond.ToString();
        }

        public void SetPlayerGold()
        {
            mLabelGold.text = GameDataManager.Instance.PlayerGold.ToString();
        }

        /// <summary>
        /// Reloads every account label and the experience bar from GameDataManager.
        /// </summary>
        public void RefreshPlayerData()
        {
            SetPlayerAccountData();
        }

        /// <summary>
        /// Only Finished does anything. It starts a 30-second cooldown, adds a fixed 2 diamonds,
        /// shows the spoils window with that amount and reports achievement "24". Failed and
        /// Skipped leave CountDown at 0, so another video can be requested at once.
        /// </summary>
        private void UnityAdsCallback(ShowResult ret)
        {
            switch (ret)
            {
                case ShowResult.Failed:
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Finished:
                    GameDataManager.Instance.CountDown = 30f;
                    uint videoReward = 2;
                    GameDataManager.Instance.AddDiamond(2);
                    SetPlayerDiamond();                  
                    Window<WndLevelGetSpoils>.Instance.Open(true);
                    Window<WndLevelGetSpoils>.Instance.SetShowInfo(new string[] { "ui_hud_js_zs" }, new string[] { "ui_zb_kuang_1" }, new string[] { Localization.Get("1320002") }, new uint[] { videoReward }, 260, 200, 0, 0, 0, 0);

                    GameDataManager.Instance.UnLockGoogleAchievement("24", 1);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The float is truncated for display, so 12.7 shows as "12S". Only an exact 0 shows
        /// "FREE".
        /// </summary>
        public void SetCountDown()
        {
            if(GameDataManager.Instance.CountDown!=0)
            {
                mLabelCountDown.text = string.Format("{0}{1}", (int)GameDataManager.Instance.CountDown, "S");
            }
            else
            {
                mLabelCountDown.text = "FREE";
            }            
        }
    }
}
