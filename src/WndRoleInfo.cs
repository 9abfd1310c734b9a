/*
 * Shows one role's details and the buttons that fit its unlock state, and carries out the role's
 * equip, level-up, purchase, diamond unlock, ad-reward and trial actions. SetRoleInformation
 * stores the role in mEntity and must run before any click, since every action reads that field.
 * Successful purchases go through BuyRoleSucceed or UnLockRoleSucceed, which unlock the role,
 * redraw it as state 0 and then equip it through EquipRole. EquipRole moves WndRole's equipped
 * item to its selected item, so it assumes that selected item is the role shown here. Ad progress
 * and a daily ad count are kept per role in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Data;
using UnityEngine;
using UnityEngine.Advertisements;

namespace BeldeVia
{
    public class WndRoleInfo : Window<WndRoleInfo>
    {
        public override string PrefabName {
            get {
                return "WndRoleInfo";
            }
        }

        /// <summary>
        /// The role on display; set only by SetRoleInformation.
        /// </summary>
        private RoleDataEntity mEntity;

        private UILabel mLabelName;

        private UILabel mLabelLv;

        private UILabel mLabelHp;

        private UILabel mLabelDescribe;

        private UILabel mLabelSkillDescribe;

        private UISprite mSpriteIcon;

        private UISprite mSpriteSkillIcon;

        private UILabel mLabelFightPoint;

        private UIButton mButtonEquip;

        private UILabel mLabelEquip;

        private UIButton mButtonUplv;

        private UILabel mLabelUplv;

        private UIButton mButtonBuy;

        private UILabel mLabelSpend;

        private UISprite mSpriteSpend;

        private UIButton mButtonTry;

        private UIButton mButtonUnLock;

        private UILabel mLabelUnLock;

        private UIButton mButtonUnLockTry;

        private UISprite mSpriteLock;

        /// <summary>
        /// Lock panel widgets, filled by SetLockInformation in state 2.
        /// </summary>
        private UILabel Label_UnLockLevel;
        private UILabel Label_UnLockSpend;
        private UISprite Sprite_UnLockIcon;

        /// <summary>
        /// Fragment widgets, shown only in state 1.
        /// </summary>
        private UIWidget mWidgetFragment;
        private UILabel mLabelCurFragment;
        private UILabel mLabelMaxFragment;

        /// <summary>
        /// Ad reward button and its progress label, written as watched/needed.
        /// </summary>
        private UIButton mButtonPlayvideo;
        private UILabel mLabelPlayTime;

        public RoleDataEntity Entity {
            get { return mEntity; }
        }

        /// <summary>
        /// Only binds widgets; nothing is filled until SetRoleInformation is called.
        /// </summary>
        protected override bool OnOpen()
        {
            mButtonPlayvideo = UButton("Button_PlayVideo");
            mLabelPlayTime = Label("Label_PlayTime");
            mLabelName = Label("Label_Name");
            mLabelLv = Label("Label_Lv");
            mLabelHp = Label("Label_Hp");
            mLabelDescribe = Label("Label_Describe");
            mLabelSkillDescribe = Label("Label_SkillDescribe");
            mSpriteIcon = Sprite("Sprite_Icon");
            mSpriteSkillIcon = Sprite("Sprite_SkillIcon");
            mLabelFightPoint = Label("Label_FightPoint");
            mButtonEquip = UButton("Button_Equip");
            mLabelEquip = Label("Label_Equip");
            mButtonUplv = UButton("Button_Uplv");
            mLabelUplv = Label("Label_Uplv");
            mButtonBuy = UButton("Button_Buy");
            mLabelSpend = Label("Label_Spend");
            mSpriteSpend = Sprite("Sprite_Spend");
            mButtonTry = UButton("Button_Try");
            mButtonUnLock = UButton("Button_UnLock");
            mLabelUnLock = Label("Label_UnLock");
            mButtonUnLockTry = UButton("Button_UnLockTry");
            mSpriteLock = Sprite("Sprite_Lock");
            Label_UnLockLevel = Label("Label_UnLockLevel");
            Label_UnLockSpend = Label("Label_UnLockSpend");
            Sprite_UnLockIcon = Sprite("Sprite_UnLockIcon");

            mWidgetFragment = UWidget("Widget_Fragment");
            mLabelCurFragment = Label("Label_CurFragment");
            mLabelMaxFragment = Label("Label_MaxFragment");

            return true;
        }

        protected override bool OnClose()
        {
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Equip":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True");
                    EquipRole();
                    break;
                case "Button_Uplv":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True");
                    OpenWndUpLv();
                    break;
                case "Button_Buy":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay");
                    BuyRole();
                    break;
                case "Button_UnLock":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay");
                    UnLockRole();
                    break;
                case "Button_PlayVideo":
                    PlayVideo();
                    break;
                // Sends tutorial step 13 first, then starts the same trial as Button_Try.
                case "Button_UnLockTry":
                    Singleton<TeachManeger>.Instance.SendStepBeginMsg(13);

                    // The trial uses this role with level ID 1000 and an empty drop list;
                    // GameManager is reset before the state change starts the trial.
                    Global.TryPlayRoleID = mEntity.ResID;
                    Global.LevelID = 1000;
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_TryPlay);
                    break;
                case "Button_Try":
                    Global.TryPlayRoleID = mEntity.ResID;
                    Global.LevelID = 1000;
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_TryPlay);
                    break;
            }
        }

        /// <summary>
        /// The daily limit compares the role's LimitPlaytime count with AdLimit; at or above it, a
        /// message box is shown instead of an ad, reusing an existing box when there is one.
        /// Otherwise the rewarded placement is shown when the ads manager reports it can show one,
        /// with UnityAdsCallback receiving the result.
        /// </summary>
        private void PlayVideo()
        {
            if (PlayerPrefs.GetInt("LimitPlaytime_" + mEntity.ResID, 0) >= mEntity.AdLimit)
            {
                if (Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Show();
                    Window<WndMsgBox>.Instance.SetMsg("The number of times has run out today! Try again tomorrow ", true);
                    return;
                }
                else
                {
                    Window<WndMsgBox>.Instance.Open(true);
                    Window<WndMsgBox>.Instance.SetMsg("The number of times has run out today! Try again tomorrow ", true);
                    return;
                }
            }

            Ads.UnityAdsManager.zoneId = "rewardedVideo";
            Ads.UnityAdsManager unityAdsManager = Ads.AdsManager.Instance as Ads.UnityAdsManager;
            if (unityAdsManager.CanShow)
            {
                Ads.AdsManager.Instance.ShowAdPlacement(this.UnityAdsCallback);
            }
            else
            {
                if (Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Show();
                    Window<WndMsgBox>.Instance.SetMsg("Advertising temporarily unavailable", false);
                }
                else
                {
                    Window<WndMsgBox>.Instance.Open(true);
                    Window<WndMsgBox>.Instance.SetMsg("Advertising temporarily unavailable", false);
                }
            }
        }

        /// <summary>
        /// Only a finished ad counts; failed and skipped ones change nothing. Both the daily count
        /// and the progress count grow by one. When progress equals AdSpend, the role is granted
        /// through CostGold with a price of 0 and BuyRoleSucceed; otherwise the label shows the new
        /// progress. With AdSpend 3 and 2 ads stored, this ad makes 3 and grants the role.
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
                    int limitPlaytime = PlayerPrefs.GetInt("LimitPlaytime_" + mEntity.ResID, 0);
                    limitPlaytime++;
                    int playtimes = PlayerPrefs.GetInt("CurPlaytime_" + mEntity.ResID, 0);
                    playtimes++;
                    if (playtimes == mEntity.AdSpend)
                    {
                        Singleton<GameDataManager>.Instance.CostGold(0, BuyRoleSucceed,
                        new[] {
                            mEntity.AvatarIcon
                        },
                        new[] {
                            WndLuckDraw.GetQualitySpriteName(mEntity._ROLE)
                        },
                        new[] {
                            Localization.Get(mEntity.Name)
                        },
                        new uint[] {
                            1
                        }
                        );
                    }
                    else
                    {
                        mLabelPlayTime.text = string.Format("{0}/{1}",playtimes, mEntity.AdSpend);
                    }
                    // Both counts are saved after the grant call too, so stored progress stays at
                    // AdSpend once the role is granted.
                    PlayerPrefs.SetInt("LimitPlaytime_" + mEntity.ResID, limitPlaytime);
                    PlayerPrefs.SetInt("CurPlaytime_" + mEntity.ResID, playtimes);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the name, level, HP, descriptions, icons and fight point from roleEntity, then
        /// lays out the panels and buttons for unlock.
        /// </summary>
        public void SetRoleInformation(RoleDataEntity roleEntity, int unlock)
        {
            mEntity = roleEntity;

            mLabelName.text = Localization.Get(mEntity.Name);
            mLabelLv.text = mEntity.CurrentLevel.ToString();
            mLabelHp.text = mEntity.MaxHp.ToString();
            mLabelDescribe.text = Localization.Get(mEntity.Description);
            mLabelSkillDescribe.text = Localization.Get(mEntity.SkillDes);

            mSpriteIcon.spriteName = mEntity.AvatarIcon;
            mSpriteSkillIcon.spriteName = mEntity.SkillIcon;
            mLabelFightPoint.text = roleEntity.FightPoint.ToString();

            SetUnLockState(unlock);
        }

        private void SetUnLockState(int unlock)
        {
            // If the stored date's year or day of year differs from today, all daily ad counts are
            // reset and today's date is saved. The default string makes the first run count as a
            // new day. Parsing depends on the current culture, and the date is written in that
            // same short format; a date the current culture cannot read also counts as a new day.
            DateTime lastPlayDate;
            if(!DateTime.TryParse(PlayerPrefs.GetString("LastWeaponRolePlayVideo","2/5/1924"), out lastPlayDate) || lastPlayDate.Year != DateTime.Now.Year
                || lastPlayDate.DayOfYear != DateTime.Now.DayOfYear)
            {
                Singleton<GameDataManager>.Instance.ResetallLimitPlaytime();
                PlayerPrefs.SetString("LastWeaponRolePlayVideo", DateTime.Now.ToShortDateString());
            }

            // State 0 hides the lock and fragment panels, 1 shows the fragments, and 2 shows the
            // lock panel; any other value leaves the widgets as they were.
            switch (unlock)
            {
                case 0:
                    SetLockInformation(false);
                    SetButtonsState(unlock);
                    SetFragmentInfo(false);
                    break;
                case 1:
                    SetLockInformation(false);
                    SetButtonsState(unlock);
                    SetFragmentInfo(true);
                    break;
                case 2:
                    SetLockInformation(true);
                    SetButtonsState(unlock);
                    SetFragmentInfo(false);
                    break;
            }
        }

        /// <summary>
        /// The currency icon uses one sprite for money and another for every other unlock type.
        /// </summary>
        private void SetLockInformation(bool isShow)
        {
            if (!isShow)
            {
                mSpriteLock.gameObject.SetActive(false);
                return;
            }
            mSpriteLock.gameObject.SetActive(true);
            Label_UnLockLevel.text = mEntity.Condition;
            Label_UnLockSpend.text = mEntity.UnLockSpend.ToString();
            Sprite_UnLockIcon.spriteName = (mEntity.UnLockType == GoodsUnLockType.GUT_Money) ? "hud_jb" : "ui_zjm_zs";
        }

        /// <summary>
        /// mButtonUnLock and mButtonUnLockTry are never toggled here; in state 2 only the unlock
        /// price label is written.
        /// </summary>
        private void SetButtonsState(int unlock)
        {
            switch (unlock)
            {
                case 0:
                    mButtonEquip.gameObject.SetActive(true);
                    mButtonUplv.gameObject.SetActive(true);
                    mButtonBuy.gameObject.SetActive(false);
                    mLabelSpend.gameObject.SetActive(false);
                    mSpriteSpend.gameObject.SetActive(false);
                    mButtonTry.gameObject.SetActive(false);
                    mButtonPlayvideo.gameObject.SetActive(false);
                    // For the role already in use the button reads as equipped and is disabled, so
                    // the same role is not equipped again.
                    if (mEntity.ResID == Singleton<GameDataManager>.Instance.CurRole.ResID)
                    {
                        mLabelEquip.text = Localization.Get("1040003");
                        mButtonEquip.isEnabled = false;
                    }
                    else
                    {
                        mLabelEquip.text = Localization.Get("1040002");
                        mButtonEquip.isEnabled = true;
                    }
                    break;
                case 1:
                    mButtonEquip.gameObject.SetActive(false);
                    mButtonUplv.gameObject.SetActive(false);
                    mButtonTry.gameObject.SetActive(true);
                    // Video roles get the ad button with the stored progress, e.g. "1/3"; every
                    // other type gets the buy button with the price and a currency sprite chosen
                    // as in SetLockInformation.
                    if (mEntity.UnLockType != GoodsUnLockType.GUT_Video)
                    {
                        mButtonBuy.gameObject.SetActive(true);
                        mLabelSpend.gameObject.SetActive(true);
                        mSpriteSpend.gameObject.SetActive(true);
                        mButtonPlayvideo.gameObject.SetActive(false);
                        mSpriteSpend.spriteName = (mEntity.UnLockType == GoodsUnLockType.GUT_Money) ? "hud_jb" : "ui_zjm_zs";
                        mLabelSpend.text = mEntity.UnLockSpend.ToString();
                    }
                    else
                    {
                        mButtonBuy.gameObject.SetActive(false);
                        mLabelSpend.gameObject.SetActive(false);
                        mSpriteSpend.gameObject.SetActive(false);
                        mButtonPlayvideo.gameObject.SetActive(true);
                        mLabelPlayTime.text = string.Format("{0}/{1}", PlayerPrefs.GetInt("CurPlaytime_" + mEntity.ResID,0), mEntity.AdSpend);
                    }
                    break;
                case 2:
                    mButtonEquip.gameObject.SetActive(false);
                    mButtonUplv.gameObject.SetActive(false);
                    mButtonBuy.gameObject.SetActive(false);
                    mLabelSpend.gameObject.SetActive(false);
                    mSpriteSpend.gameObject.SetActive(false);
                    mButtonPlayvideo.gameObject.SetActive(false);
                    mButtonTry.gameObject.SetActive(false);

                    mLabelUnLock.text = mEntity.UnLockDiamond.ToString();
                    break;
            }
        }

        private void SetFragmentInfo(bool isShow)
        {
            if (!isShow)
            {
                mWidgetFragment.gameObject.SetActive(false);
                return;
            }
            mWidgetFragment.gameObject.SetActive(true);
            // Owned pieces show as "X" plus the count; the needed amount replaces "$" in the
            // localized text with PieceNum, e.g. PieceNum 30 puts 30 there.
            mLabelCurFragment.text = "X" + Singleton<GameDataManager>.Instance.GetPieceByResID(mEntity.ResID);
            mLabelMaxFragment.text = Localization.Get("1040005").Replace("$", mEntity.PieceNum.ToString());
        }

        /// <summary>
        /// The level-up window is opened first and then initialised for roles with this window; the
        /// null argument is passed as is.
        /// </summary>
        private void OpenWndUpLv()
        {
            Window<WndUpLv>.Instance.Open(true);
            Window<WndUpLv>.Instance.InitWndUpLv(WndUpLv.EUpLvType.EUT_Role, null, this);
        }

        /// <summary>
        /// In WndRole the old equipped item loses its mark before CurEquipItem moves to the
        /// selected item, which then gets the mark, and the arrows refresh afterwards. The
        /// UI_ChangeRole message carries the new role ID and the current weapon's ID.
        /// </summary>
        private void EquipRole()
        {
            Singleton<GameDataManager>.Instance.EquipRole(mEntity);

            Window<WndMain>.Instance.SetPlayerFightPoint();

            mLabelEquip.text = Localization.Get("1040003");
            mButtonEquip.isEnabled = false;

            Window<WndRole>.Instance.CurEquipItem.SetEquipState(false);
            Window<WndRole>.Instance.CurEquipItem = Window<WndRole>.Instance.CurSelItem;
            Window<WndRole>.Instance.CurEquipItem.SetEquipState(true);
            Window<WndRole>.Instance.UpdateArrow();

            Message msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", mEntity.ResID);
            msg.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Analytics are sent only for types other than money and video, reporting UnLockSpend.
        /// Both currency displays refresh. The assignment inside the call sets the selected item's
        /// UnLockState to 0 and passes that 0 on. Ending with EquipRole means every purchase also
        /// equips the role.
        /// </summary>
        private void BuyRoleSucceed()
        {
            if (mEntity.UnLockType != GoodsUnLockType.GUT_Money && mEntity.UnLockType != GoodsUnLockType.GUT_Video)
                 DataStatisticOperator.OnPurchase("buy_" + mEntity.Name, 1, (int)mEntity.UnLockSpend);
            Singleton<GameDataManager>.Instance.UnLockRole(mEntity.ResID, 0, mEntity.HideAdd.ID, (int)mEntity.HideAdd.Number);
            Window<WndMain>.Instance.SetPlayerDiamond();
            Window<WndMain>.Instance.SetPlayerGold();
            SetUnLockState(0);
            Window<WndRole>.Instance.CurSelItem.SetUnLockState(Window<WndRole>.Instance.CurSelItem.UnLockState = 0);
            EquipRole();
        }

        /// <summary>
        /// Money roles are charged UnLockSpend in gold; every other type is charged the same amount
        /// in diamonds, with BuyRole passed as the second callback so a call to it charges the same
        /// price again.
        /// </summary>
        private void BuyRole()
        {
            if (mEntity.UnLockType == GoodsUnLockType.GUT_Money)
            {
                Singleton<GameDataManager>.Instance.CostGold(mEntity.UnLockSpend, BuyRoleSucceed,
                    new[] {
                            mEntity.AvatarIcon
                        },
                    new[] {
                            WndLuckDraw.GetQualitySpriteName(mEntity._ROLE)
                        },
                    new[] {
                            Localization.Get(mEntity.Name)
                        },
                    new uint[] {
                            1
                        }
                    );
            }
            else
            {
                Singleton<GameDataManager>.Instance.CostDiamond(mEntity.UnLockSpend, true, BuyRoleSucceed, BuyRole,
                    new[] {
                            mEntity.AvatarIcon
                        },
                    new[] {
                            WndLuckDraw.GetQualitySpriteName(mEntity._ROLE)
                        },
                    new[] {
                            Localization.Get(mEntity.Name)
                        },
                    new uint[] {
                            1
                        }
                );
            }
        }

        /// <summary>
        /// The same steps as BuyRoleSucceed for the diamond unlock: analytics use the "unlock_buy_"
        /// prefix and UnLockDiamond, and only the diamond display refreshes.
        /// </summary>
        private void UnLockRoleSucceed()
        {
            if (mEntity.UnLockType != GoodsUnLockType.GUT_Money)
                DataStatisticOperator.OnPurchase("unlock_buy_" + mEntity.Name, 1, (int)mEntity.UnLockDiamond);
            Singleton<GameDataManager>.Instance.UnLockRole(mEntity.ResID, 0, mEntity.HideAdd.ID, (int)mEntity.HideAdd.Number);
            Window<WndMain>.Instance.SetPlayerDiamond();
            SetUnLockState(0);
            Window<WndRole>.Instance.CurSelItem.SetUnLockState(Window<WndRole>.Instance.CurSelItem.UnLockState = 0);
            EquipRole();
        }

        /// <summary>
        /// Charges UnLockDiamond in diamonds whatever the role's UnLockType, passing UnLockRole as
        /// the second callback.
        /// </summary>
        private void UnLockRole()
        {
            Singleton<GameDataManager>.Instance.CostDiamond(mEntity.UnLockDiamond, true, UnLockRoleSucceed, UnLockRole,
                new[] {
                            mEntity.AvatarIcon
                        },
                new[] {
                            WndLuckDraw.GetQualitySpriteName(mEntity._ROLE)
                        },
                new[] {
                            Localization.Get(mEntity.Name)
                        },
                new uint[] {
                            1
                        }
            );
        }
    }
}
