/*
 * Runs the menu bar window that sits over the game screens. It records the current screen in
 * mMenuState, shows the player's account figures, and sends the player back to the previous screen
 * when the return button is clicked. OnOpen looks up every widget by name and fills the labels
 * from the account singleton. Callers then use SetMenuState to record the screen they opened, and
 * the single-field setters to refresh one figure at a time. ReturnHandle picks where to go from
 * the state, and for upgrade screens also from mReturnMsgName. It then either sends a return
 * message through SendReturnWndMag or shows and closes activity windows directly.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
    public class WndMenu : Window<WndMenu>
    {
        /// <summary>
        /// Current screen. It decides which branch ReturnHandle takes and is written only by
        /// SetMenuState.
        /// </summary>
        private EMenuState mMenuState;

        /// <summary>
        /// Full-window background. It is hidden on open and toggled only through SetBgShow.
        /// </summary>
        private UITexture mTextureBg;

        private BoxCollider mReturnButton;

        private UISprite mRoleSprite;
        private UILabel mCurWnd;
        private UILabel mPlayerName;
        private UILabel mPlayerLevel;
        private UILabel mCountDown;
        private UILabel mPlayerPower;
        private UILabel mPlayerGold;
        private UILabel mPlayerMasonry;

        /// <summary>
        /// Set only when SetMenuState receives a non-null returnMsg, so it outlasts later calls
        /// that pass null. In the UpLevel and UpStar states, "ReturnBag" and "ReturnAssembly"
        /// choose the return target. Any other value makes the return click do nothing.
        /// </summary>
        private string mReturnMsgName;

        public override string PrefabName
        {
            get { return "WndMenu"; }
        }

        public WndMenu()
        {
        }

        public EMenuState MenuState
        {
            get { return mMenuState; }
        }

        /// <summary>
        /// The widget fields must be filled here before SetAccountDataShow, SetMenuState or any
        /// setter runs, because all of them dereference these fields.
        /// </summary>
        protected override bool OnOpen()
        {
            mTextureBg = GetUITexture("Texture_Bg");
            // The background stays hidden until SetMenuState is called with changeMenuObj true and
            // a state other than main city, Level or Endless.
            mTextureBg.gameObject.SetActive(false);

            mReturnButton = Button("Button_Return");
            mRoleSprite = Sprite("Sprite_RoleHead");
            mCurWnd = Label("Label_CurWnd");

            mPlayerName = Label("Label_PlayerName");
            mPlayerLevel = Label("Label_PlayerLevel");
            mCountDown = Label("Label_CountDown");
            mPlayerPower = Label("Label_Power");
            mPlayerGold = Label("Label_Money");
            mPlayerMasonry = Label("Label_Masonry");

            SetAccountDataShow();

            return true;
        }

        /// <summary>
        /// Dispatches on the clicked object's name. The Power and Money buttons open the same buy
        /// window and differ only in the InitData flag: true for power, false for money. Open is
        /// called before InitData in both cases.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    ReturnHandle();
                    break;

                case "Button_Masonry":
                    UIHelper.SendUIMsgOpenWnd("WndTopUp", null, null);
                    break;
                case "Button_Power":
                    Window<WndStructBuy>.Instance.Open(true);
                    Window<WndStructBuy>.Instance.InitData(true);
                    break;
                case "Button_Money":
                    Window<WndStructBuy>.Instance.Open(true);
                    Window<WndStructBuy>.Instance.InitData(false);
                    break;
                default:
                    break;
            }
        }

        private void ReturnHandle()
        {
            switch (mMenuState)
            {
                case EMenuState.EMS_Assembly:
                    // The assembly window can refuse the return. If its ReturnHandle yields false,
                    // no message is sent and the state stays EMS_Assembly.
                    if (Window<WndAssembly>.Instance.ReturnHandle())
                    {
                        SendReturnWndMag("WndMainCity", "WndAssembly");
                    }
                    break;

                case EMenuState.EMS_Level:
                    SendReturnWndMag("WndMainCity", "WndLevel");
                    break;

                case EMenuState.EMS_Bag:
                    SendReturnWndMag("WndMainCity", "WndBag");
                    break;

                case EMenuState.EMS_UpLevel:
                    // Example: with state EMS_UpLevel and mReturnMsgName "ReturnBag", this calls
                    // SendReturnWndMag("WndBag", "WndUpLevel"). That sets EMS_Bag without relaying
                    // the bar and sends the return message. If neither name matches, nothing
                    // happens and the state is unchanged.
                    if (mReturnMsgName == "ReturnBag")
                    {
                        SendReturnWndMag("WndBag", "WndUpLevel");
                    }
                    else if (mReturnMsgName == "ReturnAssembly")
                    {
                        SendReturnWndMag("WndAssembly", "WndUpLevel");
                    }
                    break;

                case EMenuState.EMS_UpStar:
                    if (mReturnMsgName == "ReturnBag")
                    {
                        SendReturnWndMag("WndBag", "WndUpStar");
                    }
                    else if (mReturnMsgName == "ReturnAssembly")
                    {
                        SendReturnWndMag("WndAssembly", "WndUpStar");
                    }
                    break;

                case EMenuState.EMS_GoodsSel:
                    SendReturnWndMag("WndUpLevel", "WndGoodsSelect");
                    break;

                case EMenuState.EMS_Activity:
                    SendReturnWndMag("WndMainCity", "WndActivity");
                    break;

                case EMenuState.EMS_Shop:
                    SendReturnWndMag("WndMainCity", "WndShop");
                    break;

                case EMenuState.EMS_TopUp:
                    SendReturnWndMag("WndMainCity", "WndTopUp");
                    break;

//**********************************Activity class Return**********************************
                case EMenuState.EMS_ActivityDaily:
                    // Activity sub-screens are handled inside this class by showing and closing
                    // windows, with no return message sent.
                    HandleActivityDailyReturn();
                    break;

                case EMenuState.EMS_ActivityWeekView:
                    HandleActivityWeakViewReturn();
                    break;

                case EMenuState.EMS_ActivityWeek:
                    HandleActivityWeakReturn();
                    break;

                case EMenuState.EMS_ActivityWeekRankingAward:
                    HandleActivityWeakRAReturn();
                    break;

                case EMenuState.EMS_ActivityWeekIntegral:
                    HandleActivityWeakIntegralReturn();
                    break;

                case EMenuState.EMS_ActivityWeekRanking:
                    HandleActivityWeakRankReturn();
                    break;
                case EMenuState.EMS_Endless:
                    SendReturnWndMag("WndMainCity", "WndEndless");
                    break;
                case EMenuState.EMS_Lottery:
                    SendReturnWndMag("WndMainCity", "WndLottery");
                    break;
            }
        }

        /// <summary>
        /// Updates the state for the four known targets before sending the message. Only
        /// "WndMainCity" passes changeMenuObj true, so only a return to the main city restores the
        /// player-info layout. Other targets keep the bar as it is. An unknown target leaves the
        /// state unchanged, but the message is still sent.
        /// </summary>
        private void SendReturnWndMag(string target, string from)
        {
            switch (target)
            {
                case "WndMainCity":
                    SetMenuState(EMenuState.EMS_MainCity, true, null);
                    break;

                case "WndAssembly":
                    SetMenuState(EMenuState.EMS_Assembly, false, null);
                    break;

                case "WndBag":
                    SetMenuState(EMenuState.EMS_Bag, false, null);
                    break;

                case "WndUpLevel":
                    SetMenuState(EMenuState.EMS_UpLevel, false, null);
                    break;

                default:
                    break;
            }

            UIHelper.SendUIMsgReturnWnd(target, from);
        }

//**********************************Activity class Return**********************************
        private void HandleActivityDailyReturn()
        {
            // The parent activity window is shown before the daily window is closed. The state
            // then goes back to EMS_Activity without changing the bar layout.
            Window<WndActivity>.Instance.Show();
            Window<WndActivityDaily>.Instance.Close();

            SetMenuState(EMenuState.EMS_Activity, false, null);
        }

        private void HandleActivityWeakViewReturn()
        {
            Window<WndActivity>.Instance.Show();
            Window<WndActivityWeekView>.Instance.Close();

            SetMenuState(EMenuState.EMS_Activity, false, null);
        }

        private void HandleActivityWeakReturn()
        {
            // The week, ranking-award, ranking and integral screens all return to the week view in
            // the same show-then-close pattern.
            Window<WndActivityWeekView>.Instance.Show();
            Window<WndActivityWeek>.Instance.Close();

            SetMenuState(EMenuState.EMS_ActivityWeekView, false, null);
        }

        private void HandleActivityWeakRAReturn()
        {
            Window<WndActivityWeekView>.Instance.Show();
            Window<WndActivityWeekRankingAward>.Instance.Close();

            SetMenuState(EMenuState.EMS_ActivityWeekView, false, null);
        }

        private void HandleActivityWeakRankReturn()
        {
            Window<WndActivityWeekView>.Instance.Show();
            Window<WndActivityWeekRanking>.Instance.Close();

            SetMenuState(EMenuState.EMS_ActivityWeekView, false, null);
        }

        private void HandleActivityWeakIntegralReturn()
        {
            Window<WndActivityWeekView>.Instance.Show();
            Window<WndActivityWeekIntegral>.Instance.Close();

            SetMenuState(EMenuState.EMS_ActivityWeekView, false, null);
        }

        /// <summary>
        /// Always overwrites mMenuState. The widget layout changes only when changeMenuObj is true,
        /// so a false call records the screen but leaves whatever layout is shown.
        /// </summary>
        public void SetMenuState(EMenuState menuState, bool changeMenuObj, string returnMsg = null)
        {
            mMenuState = menuState;

            // A null returnMsg keeps the earlier return name, so one later caller can set it and
            // nested returns can still read it.
            if (returnMsg != null)
            {
                mReturnMsgName = returnMsg;
            }

            if (changeMenuObj)
            {
                switch (mMenuState)
                {
                    // Main city layout: hides the return button and title and shows the head,
                    // name, level and countdown.
                    case EMenuState.EMS_MainCity:
                        mReturnButton.gameObject.SetActive(false);
                        mCurWnd.gameObject.SetActive(false);

                        mRoleSprite.gameObject.SetActive(true);
                        mPlayerName.gameObject.SetActive(true);
                        mPlayerLevel.gameObject.SetActive(true);
                        mCountDown.gameObject.SetActive(true);

                        SetBgShow(false);
                        break;

                    // Every other state swaps to the return button and the current-window title
                    // and hides the player-info widgets.
                    default:

                        mRoleSprite.gameObject.SetActive(false);
                        mPlayerName.gameObject.SetActive(false);
                        mPlayerLevel.gameObject.SetActive(false);
                        mCountDown.gameObject.SetActive(false);

                        mReturnButton.gameObject.SetActive(true);
                        mCurWnd.gameObject.SetActive(true);
                        // Level and Endless use the return layout but keep the background hidden.
                        // Every other non-main-city state shows it.
                        if (mMenuState == EMenuState.EMS_Level || mMenuState == EMenuState.EMS_Endless)
                        {
                            SetBgShow(false);
                        }
                        else
                        {
                            SetBgShow(true);
                        }
                        break;
                }
            }
        }

        public void SetBgShow(bool show)
        {
            mTextureBg.gameObject.SetActive(show);
        }

        /// <summary>
        /// Reads all figures from the account singleton. HP fills the power label and Diamond fills
        /// the masonry label. The countdown gets constant text that SetCountDown later replaces.
        /// </summary>
        public void SetAccountDataShow()
        {
            mRoleSprite.spriteName = Global.Player.BagIcon;
            mPlayerName.text = Singleton<AccountDataManager>.Instance.Name;
            mPlayerLevel.text = "LV." + Singleton<AccountDataManager>.Instance.Level;
            mCountDown.text = "月卡倒计时:30";

            mPlayerPower.text = Singleton<AccountDataManager>.Instance.HP.ToString();
            mPlayerGold.text = Singleton<AccountDataManager>.Instance.Gold.ToString();
            mPlayerMasonry.text = Singleton<AccountDataManager>.Instance.Diamond.ToString();
        }

        /// <summary>
        /// The single-field setters change only their own label and do not read the account
        /// singleton.
        /// </summary>
        public void SetLevelDataShow(uint AccountLevel)
        {
            mPlayerLevel.text = "LV." + AccountLevel;
        }

        public void SetHpDataShow(uint AccountHp)
        {
            mPlayerPower.text = AccountHp.ToString();
        }

        public void SetGoldDataShow(uint AccountGold)
        {
            mPlayerGold.text = AccountGold.ToString();
        }

        public void SetMasonryDataShow(uint AccountMasonry)
        {
            mPlayerMasonry.text = AccountMasonry.ToString();
        }

        public void SetHeadPortrait(string iconName)
        {
            mRoleSprite.spriteName = iconName;
        }

        /// <summary>
        /// Writes only the bare number, replacing the labelled text set by SetAccountDataShow.
        /// </summary>
        public void SetCountDown(uint time)
        {
            mCountDown.text = time.ToString();
        }

        /// <summary>
        /// The title label is visible only in the non-main-city layout, so text set while in the
        /// main city stays hidden until the state changes.
        /// </summary>
        public void SetCurWnd(string wndName)
        {
            mCurWnd.text = wndName;
        }
    }
}
