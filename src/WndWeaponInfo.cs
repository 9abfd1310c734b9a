/*
 * Displays one weapon's stats and, depending on unlock state 0, 1 or 2, the matching equip,
 * upgrade, buy, ad, trial and unlock controls. OnOpen looks up every widget, so
 * SetWeaponInformation must be called after the window is open; it stores the entity that all
 * click handlers and callbacks read. Purchases go through GameDataManager's gold or diamond cost
 * calls. Their success callback unlocks the weapon, switches the view to state 0 and equips it. Ad
 * progress is kept in PlayerPrefs per weapon ResID, and a daily check resets it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//zs_Form gun information
namespace BeldeVia
{
    public class WndWeaponInfo : Window<WndWeaponInfo>
    {

        #region member
        //shooting gun record
        private WeaponDataEntity mEntity;
        //Weapon Name
        private UILabel mLabelName;
        //Attack
        private UILabel mLabelAttack;
        //Shooting rate
        private UILabel mLabelShootSpeed;
        //Attribute
        private UILabel mLabelQuality;
        //Attributes - Language
        private UILocalize mLabelQualityLocalize;
        //Clips
        private UILabel mLabelBullets;
        //Weapon description
        private UILabel mLabelDescription;
        //Weapon icons
        private UISprite mSpriteIcon;
        //Grade
        private UILabel mLabelLv;
        //Capability value
        private UILabel mLabelFightPoint;
        //(Button) Dress
        private UIButton mButtonEquip;
        //Button - Words - Dressed is-
        private UILabel mLabelEquip;
        //(Button) Upgrade
        private UIButton mButtonUplv;
        //(Button) Upgrade - Words -
        private UILabel mLabelUplv;
        //(Button) buy
        private UIButton mButtonBuy;
        //(Button) buy - consumption
        private UILabel mLabelSpend;
        //(Button) buy - Sprite - consumption
        private UISprite mSpriteSpend;
        //(Button) Trial
        private UIButton mButtonTry;
        //(Button) unlock
        private UIButton mButtonUnLock;
        //(Button) unlock - Words - consumption
        private UILabel mLabelUnLock;
        //(Button) unlock - Sprite - consumption
        private UISprite mSpriteUnLock;
        //(Button) Trial - unlocked
        private UIButton mButtonUnLockTry;
        //unlock-Sprite
        private UISprite mSpriteLock;
        //unlock-consumption
        private UILabel Label_UnLockLevel;
        /// <summary>
        /// This label and the next sprite are filled only when the weapon is locked and its unlock
        /// type is not 5.
        /// </summary>
        private UILabel Label_UnLockSpend;
        private UISprite Sprite_UnLockIcon;
        //Segment
        private UIWidget mWidgetFragment;
        /// <summary>
        /// Shows the current piece count prefixed with X; the widget is visible only in unlock
        /// state 1.
        /// </summary>
        private UILabel mLabelCurFragment;
        private UILabel mLabelMaxFragment;

        //(Button) Play the video to obtain
        private UIButton mButtonPlayvideo;
        /// <summary>
        /// Shows ads watched against ads needed, as current/total.
        /// </summary>
        private UILabel mLabelPlayTime;

        //Attributes - localization keys by quality
        public static string[] QualityTexts = new string[] { "1080004", "1080005", "1080006", "1080007", "1080008" };
        //Attributes - colors by quality
        public static Color[] QualityColors = new Color[]
        {
            new Color(0.51f, 0.51f, 0.51f),
            new Color(0.4f, 1f, 0.4f),
            new Color(0f, 1f, 0.95f),
            new Color(0.66f, 0.32f, 1f),
            new Color(1f, 0.66f, 0.32f)
        };
        #endregion

        #region property
        public override string PrefabName
        {
            get { return "WndWeaponInfo"; }
        }
        /// <summary>
        /// Returns the weapon last passed to SetWeaponInformation, or null before the first call.
        /// </summary>
        public WeaponDataEntity Entity
        {
            get { return mEntity; }
        }
        /// <summary>
        /// Only caches widget references; nothing is filled until SetWeaponInformation runs.
        /// </summary>
        protected override bool OnOpen()
        {
            mLabelName = Label("Label_Name");
            mLabelAttack = Label("Label_Attack");
            mLabelShootSpeed = Label("Label_ShootSpeed");
            mLabelQuality = Label("Label_Quality");
            // This component lets SetWeaponInformation swap the quality label's localization key
            // for each weapon.
            mLabelQualityLocalize = mLabelQuality.gameObject.GetComponent<UILocalize>();
            mLabelBullets = Label("Label_Bullets");
            mLabelDescription = Label("Label_Description");
            mSpriteIcon = Sprite("Sprite_Icon");
            mLabelLv = Label("Label_Lv");
            mLabelFightPoint = Label("Label_FightPoint");
            mButtonEquip = UButton("Button_Equip");
            mLabelEquip = Label("Label_Equip");
            mButtonUplv = UButton("Button_Uplv");
            mLabelUplv = Label("Label_Uplv");
            mButtonBuy = UButton("Button_Buy");
            mLabelSpend = Label("Label_Spend");
            mSpriteSpend = Sprite("Sprite_Spend");
            mButtonPlayvideo = UButton("Button_PlayVideo");
            mLabelPlayTime = Label("Label_PlayTime");
            mButtonTry = UButton("Button_Try");
            mButtonUnLock = UButton("Button_UnLock");
            mLabelUnLock = Label("Label_UnLock");
            mSpriteUnLock = Sprite("Sprite_UnLock");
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

        /// <summary>
        /// Closing keeps the cached widgets and the entity.
        /// </summary>
        protected override bool OnClose()
        {
            return true;
        }
        #endregion

        #region method
        protected override void OnClicked(GameObject go)
        {
            // Every button is first checked with the tutorial manager; a disabled button does
            // nothing, not even play its sound.
            if (!Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name)) {
                return;
            }
            switch (go.name)
            {
                case "Button_Equip":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", (uint)ESoundType.EST_SE);
                    EquipWeapon();
                    break;
                case "Button_Uplv":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", (uint)ESoundType.EST_SE);
                    // Tutorial step 6 is reported before the upgrade window opens. The promote
                    // window's guide runs only if that window exists.
                    Singleton<TeachManeger>.Instance.SendStepBeginMsg(6);
                    if (Window<WndPromote>.Exist) {
                        Window<WndPromote>.Instance.LaunchGuide(2);
                    }
                    OpenWndUpLv();
                    break;
                case "Button_Buy":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", (uint)ESoundType.EST_SE);
                    // Tutorial steps 4 and 9 are both reported on every buy click, before the
                    // purchase starts.
                    Singleton<TeachManeger>.Instance.SendStepBeginMsg(4);
                    Singleton<TeachManeger>.Instance.SendStepBeginMsg(9);
                    BuyWeapon();
                    break;
                case "Button_PlayVideo":
                    PlayVideo();
                    break;
                case "Button_UnLock":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", (uint)ESoundType.EST_SE);
                    UnLockWeapon();
                    break;
                // Both trial buttons start the same trial. The weapon ID and level 1000 are stored
                // globally, drops are cleared, the game is reset, and the state then switches to
                // try-play.
                case "Button_UnLockTry":
                case "Button_Try":
                    Data.Global.TryPlayWeaponID = mEntity.ResID;
                    Data.Global.LevelID = 1000;
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_TryPlay);
                    break;
            }
        }
        private void PlayVideo()
        {
            // Compares today's watched count for this ResID with AdLimit; at or above it, a
            // message is shown instead of an ad. The message box is shown if it already exists,
            // otherwise opened first.
            if (PlayerPrefs.GetInt("LimitPlaytime_" + mEntity.ResID, 0) >= mEntity.AdLimit) {
                if (Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Show();
                    Window<WndMsgBox>.Instance.SetMsg("The number of times has run out today! Try again tomorrow ", true);
                }
                else
                {
                    Window<WndMsgBox>.Instance.Open(true);
                    Window<WndMsgBox>.Instance.SetMsg("The number of times has run out today! Try again tomorrow ", true);
                }
                return;
            }
            // When CanShow is false, no ad is requested and an unavailable message is shown
            // instead.
            Ads.UnityAdsManager.zoneId = "rewardedVideo";
            Ads.UnityAdsManager usdk = Ads.AdsManager.Instance as Ads.UnityAdsManager;
            if (usdk.CanShow)
            {
                Ads.AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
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
        private void UnityAdsCallback(UnityEngine.Advertisements.ShowResult ret)
        {
            // Failed and skipped videos change no counter.
            switch (ret)
            {
                case UnityEngine.Advertisements.ShowResult.Failed:
                    break;
                case UnityEngine.Advertisements.ShowResult.Skipped:
                    break;
                case UnityEngine.Advertisements.ShowResult.Finished:
                    // Two counters advance per finished video: LimitPlaytime for today's cap and
                    // CurPlaytime for progress toward AdSpend. With AdSpend 3 and two earlier
                    // views, this view makes tt 3, so the weapon is granted through a zero-gold
                    // cost call whose success runs BuyWeaponSucceed.
                    int limit = PlayerPrefs.GetInt("LimitPlaytime_" + mEntity.ResID, 0);
                    limit++;
                    int tt = PlayerPrefs.GetInt("CurPlaytime_" + mEntity.ResID, 0);
                    tt++;
                    if (tt == mEntity.AdSpend)
                    {
                        Singleton<GameDataManager>.Instance.CostGold(0, BuyWeaponSucceed, new string[] { mEntity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(mEntity._WEAPON) }, new string[] { Localization.Get(mEntity.Name) }, new uint[] { 1 });
                    }
                    else
                    {
                        mLabelPlayTime.text = string.Format("{0}/{1}", tt, mEntity.AdSpend);
                    }

                    // Both counters are written whether or not the weapon was granted.
                    PlayerPrefs.SetInt("LimitPlaytime_" + mEntity.ResID, limit);
                    PlayerPrefs.SetInt("CurPlaytime_" + mEntity.ResID, tt);
                    break;
                default:
                    break;
            }
        }
        //Settings for the gun information
        public void SetWeaponInformation(WeaponDataEntity weaponEntity, int unlock)
        {
            // mEntity is stored first because every helper below reads it. The attack shown is the
            // sum of the four attack types, so 30 physical plus 10 fire shows 40. QualityValue
            // indexes both quality arrays, so it must lie in 0 to 4. A magazine size of 0 shows a
            // localized text instead of size/max.
            mEntity = weaponEntity;
            //Weapon Name
            mLabelName.text = Localization.Get(mEntity.Name);
            //Attack
            mLabelAttack.text = (mEntity.PhysicalAttack + mEntity.FireAttack + mEntity.IceAttack + mEntity.ThunderAttack).ToString();
                //Shooting rate
            mLabelShootSpeed.text = Localization.Get(mEntity.ShootSpeed);
            //Clips
            mLabelBullets.text = mEntity.MagazineBullets == 0 ? Localization.Get("1080010") : mEntity.MagazineBullets + "/" + mEntity.MaxMagazineNum;
            //Weapon description
            mLabelDescription.text = Localization.Get(mEntity.Description);
            //Attributes - Localization
            mLabelQualityLocalize.ReSetKey(QualityTexts[mEntity.QualityValue]);
            //Attributes - color
            mLabelQuality.color = QualityColors[mEntity.QualityValue];
            //Weapon icons
            mSpriteIcon.spriteName = mEntity.BagIcon;
            //Grade
            mLabelLv.text = "Lv." + mEntity.CurrentLevel;
            //Capability value
            mLabelFightPoint.text = weaponEntity.FightPoint.ToString();
            // The lock panel, buttons and fragment widget are set last, from the unlock state.
            SetUnLockState(unlock);
        }
        private void SetUnLockState(int unlock)
        {
            // Once per calendar day, all per-weapon ad counters are reset and today's date is
            // stored. The default string yields a past date, so the first run always resets. The
            // stored value is written as a short date and parsed back with the current culture; a
            // date it cannot read counts as a new day.
            DateTime lastPlayDate;
            if (!DateTime.TryParse(PlayerPrefs.GetString("LastWeaponRolePlayVideo", "2/5/1924"), out lastPlayDate) || lastPlayDate.Year != DateTime.Now.Year || lastPlayDate.DayOfYear != DateTime.Now.DayOfYear)
            {
                Singleton<GameDataManager>.Instance.ResetallLimitPlaytime();
                PlayerPrefs.SetString("LastWeaponRolePlayVideo", DateTime.Now.ToShortDateString());
            }
            // States other than 0, 1 and 2 leave every control as it was.
            switch (unlock)
            {
                   //has Been unlocked - equipped
                case 0:
                    SetLockInformation(false);
                    SetButtonsState(unlock);
                    SetFragmentInfo(false);
                    break;
                    //has Been unlocked - the Assembly
                case 1:
                    SetLockInformation(false);
                    SetButtonsState(unlock);
                    SetFragmentInfo(true);
                    break;
                    //for locked
                case 2:
                    SetLockInformation(true);
                    SetButtonsState(unlock);
                    SetFragmentInfo(false);
                    break;
            }
        }
        //Setting is not unlocked - lock - the information
        private void SetLockInformation(bool isShow)
        {
            // Hiding only needs the lock sprite turned off. Unlock type 5 returns before touching
            // anything, so the lock sprite keeps its previous state.
            if (!isShow)
            {
                mSpriteLock.gameObject.SetActive(false);
                return;
            }
            if (mEntity.UnLockType == 5)
            {
                return;
            }
            mSpriteLock.gameObject.SetActive(true);
            Label_UnLockLevel.text = mEntity.Condition;
            Label_UnLockSpend.text = mEntity.UnLockSpend.ToString();
            // Types 2 and 4 are paid with gold in BuyWeapon, so they get a different currency
            // sprite from the other types.
            Sprite_UnLockIcon.spriteName = (mEntity.UnLockType == 2 || mEntity.UnLockType == 4) ? "hud_jb" : "ui_zjm_zs";
            // Type 4 hides the unlock button with its label and sprite and moves the trial button
            // to another x. Other types show them and put the trial button back.
            if (mEntity.UnLockType == 4)
            {
                mButtonUnLock.gameObject.SetActive(false);
                mLabelUnLock.gameObject.SetActive(false);
                mSpriteUnLock.gameObject.SetActive(false);

                mButtonUnLockTry.transform.localPosition = new Vector3(94.54f, -294f, 0f);
            }
            else
            {
                mButtonUnLock.gameObject.SetActive(true);
                mLabelUnLock.gameObject.SetActive(true);
                mSpriteUnLock.gameObject.SetActive(true);
                mButtonUnLockTry.transform.localPosition = new Vector3(14.7f, -294f, 0f);
            }
        }
        //the button consumes the setting
        private void SetButtonsState(int unlock)
        {
            // Each state sets its whole button set, because the window is reused for different
            // weapons and controls from an earlier state would otherwise stay as they were.
            switch (unlock)
            {
                    //has Been unlocked - equipped
                case 0:
                    mButtonEquip.gameObject.SetActive(true);
                    mButtonUplv.gameObject.SetActive(true);
                    mButtonBuy.gameObject.SetActive(false);
                    mLabelSpend.gameObject.SetActive(false);
                    mSpriteSpend.gameObject.SetActive(false);
                    mButtonPlayvideo.gameObject.SetActive(false);
                    mButtonTry.gameObject.SetActive(false);
                    // The equip button reads as equipped and is disabled when this weapon is
                    // already the current one.
                    if (mEntity.ResID == Singleton<GameDataManager>.Instance.CurWeapon.ResID)
                    {
                        mLabelEquip.text = Localization.Get("1080012");
                        mButtonEquip.isEnabled = false;
                    }
                    else
                    {
                        mLabelEquip.text = Localization.Get("1080013");
                        mButtonEquip.isEnabled = true;
                    }
                    break;
                    //has Been unlocked - the Assembly
                case 1:
                    mButtonEquip.gameObject.SetActive(false);
                    mButtonUplv.gameObject.SetActive(false);
                    // Types 2, 3 and 4 are bought directly for UnLockSpend, and type 5 is earned
                    // by watching ads. Any other type shows neither the buy button nor the ad
                    // button.
                    if (mEntity.UnLockType == 2 || mEntity.UnLockType == 4 || mEntity.UnLockType == 3)
                    {
                        mButtonBuy.gameObject.SetActive(true);
                        mLabelSpend.gameObject.SetActive(true);

                        mButtonPlayvideo.gameObject.SetActive(false);

                        mSpriteSpend.gameObject.SetActive(true);
                        mSpriteSpend.spriteName = (mEntity.UnLockType == 2 || mEntity.UnLockType == 4) ? "hud_jb" : "ui_zjm_zs";
                        mLabelSpend.text = mEntity.UnLockSpend.ToString();
                    }
                    else if (mEntity.UnLockType == 5)
                    {
                        mButtonBuy.gameObject.SetActive(false);
                        mLabelSpend.gameObject.SetActive(false);
                        mSpriteSpend.gameObject.SetActive(false);

                        mButtonPlayvideo.gameObject.SetActive(true);
                        // Progress is read from the saved CurPlaytime counter, for example 2/3.
                        mLabelPlayTime.text = string.Format("{0}/{1}", PlayerPrefs.GetInt("CurPlaytime_" + mEntity.ResID, 0), mEntity.AdSpend);

                    }
                    else
                    {
                        mButtonBuy.gameObject.SetActive(false);
                        mLabelSpend.gameObject.SetActive(false);
                        mSpriteSpend.gameObject.SetActive(false);
                        mButtonPlayvideo.gameObject.SetActive(false);
                    }
                    // The trial button is shown in state 1 whatever the unlock type.
                    mButtonTry.gameObject.SetActive(true);
                    break;
                    //for locked
                case 2:
                    mButtonEquip.gameObject.SetActive(false);
                    mButtonUplv.gameObject.SetActive(false);
                    mButtonBuy.gameObject.SetActive(false);
                    mLabelSpend.gameObject.SetActive(false);
                    mSpriteSpend.gameObject.SetActive(false);
                    mButtonTry.gameObject.SetActive(false);
                    mButtonPlayvideo.gameObject.SetActive(false);
                    // In the locked state, the unlock label shows UnLockDiamond, the amount
                    // UnLockWeapon charges.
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
            // Shows owned pieces against the required PieceNum. The localized template's $ is
            // replaced by PieceNum, for example 30.
            mLabelCurFragment.text = "X" + Singleton<GameDataManager>.Instance.GetPieceByResID(mEntity.ResID);
            mLabelMaxFragment.text = Localization.Get("1040005").Replace("$", mEntity.PieceNum.ToString());
        }

        //is Opened WndUpLv interface
        private void OpenWndUpLv()
        {
            // The upgrade window is opened, then told it upgrades a weapon, with this window as
            // its source.
            Window<WndUpLv>.Instance.Open(true);
            Window<WndUpLv>.Instance.InitWndUpLv(WndUpLv.EUpLvType.EUT_Weapon, this, null);
        }

        //worn Weapon
        private void EquipWeapon()
        {
            // The weapon is equipped in data first, then the main window's fight points and this
            // window's button are updated. In the weapon list, the old item is unmarked before
            // CurEquipItem moves to the selected item. A UI_ChangeWeapon message carrying the
            // ResID is sent last.
            Singleton<GameDataManager>.Instance.EquipWeapon(mEntity);
            Window<WndMain>.Instance.SetPlayerFightPoint();
            mLabelEquip.text = Localization.Get("1080012");
            mButtonEquip.isEnabled = false;
            Window<WndWeapon>.Instance.CurEquipItem.SetEquipState(false);
            Window<WndWeapon>.Instance.CurEquipItem = Window<WndWeapon>.Instance.CurSelItem;
            Window<WndWeapon>.Instance.CurEquipItem.SetEquipState(true);
            Window<WndWeapon>.Instance.UpdateArrow();
            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", mEntity.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }
        //Buy weapons - successful
        private void BuyWeaponSucceed()
        {
            // Gold-paid types 2 and 4 are not reported as purchases; every other type, including
            // ad-granted type 5, reports UnLockSpend.
            if (mEntity.UnLockType != 2 && mEntity.UnLockType != 4)
            {
                DataStatisticOperator.OnPurchase("buy_" + mEntity.Name, 1, (int)mEntity.UnLockSpend);
            }
            // The weapon's hidden bonus item ID and number are passed along with the unlock.
            Singleton<GameDataManager>.Instance.UnLockWeapon(mEntity.ResID, 0, mEntity.HideAdd.ID, (int)mEntity.HideAdd.Number);
            Window<WndMain>.Instance.SetPlayerDiamond();
            Window<WndMain>.Instance.SetPlayerGold();
            // Switches this view to state 0. The list item's state is assigned 0 and passed on in
            // the same call.
            SetUnLockState(0);
            Window<WndWeapon>.Instance.CurSelItem.SetUnLockState(Window<WndWeapon>.Instance.CurSelItem.UnLockState = 0);
            EquipWeapon();
        }

        //Weapon purchase
        private void BuyWeapon()
        {
            // Types 2 and 4 pay UnLockSpend in gold. Every other type pays it in diamonds, with
            // BuyWeapon itself passed as the second callback.
            if (mEntity.UnLockType == 2 || mEntity.UnLockType == 4)
            {
                Singleton<GameDataManager>.Instance.CostGold(mEntity.UnLockSpend, BuyWeaponSucceed, new string[] { mEntity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(mEntity._WEAPON) }, new string[] { Localization.Get(mEntity.Name) }, new uint[] { 1 });
            }
            else
            {
                Singleton<GameDataManager>.Instance.CostDiamond(mEntity.UnLockSpend, true, BuyWeaponSucceed, BuyWeapon, new string[] { mEntity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(mEntity._WEAPON) }, new string[] { Localization.Get(mEntity.Name) }, new uint[] { 1 });
            }
        }

        //Weapons unlock - successful
        private void UnLockWeaponSucceed()
        {
            // Works like BuyWeaponSucceed, except that UnLockDiamond is reported and gold is not
            // refreshed.
            if (mEntity.UnLockType != 2 && mEntity.UnLockType != 4)
            {
                DataStatisticOperator.OnPurchase("unlock_buy_" + mEntity.Name, 1, (int)mEntity.UnLockDiamond);
            }
            Singleton<GameDataManager>.Instance.UnLockWeapon(mEntity.ResID, 0, mEntity.HideAdd.ID, (int)mEntity.HideAdd.Number);
            Window<WndMain>.Instance.SetPlayerDiamond();
            SetUnLockState(0);
            Window<WndWeapon>.Instance.CurSelItem.SetUnLockState(Window<WndWeapon>.Instance.CurSelItem.UnLockState = 0);
            EquipWeapon();
        }

        //Weapon unlock
        private void UnLockWeapon()
        {
            // Always pays UnLockDiamond in diamonds and passes UnLockWeapon itself as the second
            // callback, like the diamond path of BuyWeapon.
            Singleton<GameDataManager>.Instance.CostDiamond(mEntity.UnLockDiamond, true, UnLockWeaponSucceed, UnLockWeapon, new string[] { mEntity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(mEntity._WEAPON) }, new string[] { Localization.Get(mEntity.Name) }, new uint[] { 1 });
        }
        #endregion
    }
}
