using System;
using System.Collections.Generic;
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    /// <summary>
    /// The online hub: WndMenu's bar stands over it, and each Button_<window> opens that window, which
    /// returns here through WndMenu. It opens once the saved player has logged in to the game server.
    /// </summary>
    public sealed class WndMainCity : Window<WndMainCity>
    {
        // The windows WndMenu returns from, with the bar state of each.
        private static readonly Dictionary<string, EMenuState> mTargets = new Dictionary<string, EMenuState>
        {
            { "WndLevel", EMenuState.EMS_Level },
            { "WndBag", EMenuState.EMS_Bag },
            { "WndAssembly", EMenuState.EMS_Assembly },
            { "WndActivity", EMenuState.EMS_Activity },
            { "WndShop", EMenuState.EMS_Shop },
            { "WndTopUp", EMenuState.EMS_TopUp },
            { "WndEndless", EMenuState.EMS_Endless },
            { "WndLottery", EMenuState.EMS_Lottery },
        };

        public override string PrefabName
        {
            get { return "WndMainCity"; }
        }

        protected override bool OnOpen()
        {
            // opened hidden, as the local hub opens its sub-windows: WndUpLevel fills it before showing it
            if (!Window<WndUpSucceed>.Exist)
            {
                Window<WndUpSucceed>.Instance.Open(false);
            }
            // the bar follows the server's base updates (gold, diamonds, stamina)
            Singleton<MsgManager>.Instance.Register("ACCOUNT_UPDATE", OnAccountUpdate);
            return true;
        }

        protected override bool OnClose()
        {
            Singleton<MsgManager>.Instance.Unregister("ACCOUNT_UPDATE", OnAccountUpdate);
            return true;
        }

        private void OnAccountUpdate(Message msg)
        {
            if (Window<WndMenu>.Exist)
            {
                Window<WndMenu>.Instance.SetAccountDataShow();
            }
        }

        protected override void OnClicked(GameObject go)
        {
            string wnd = go.name.Replace("Button_", string.Empty);
            EMenuState state;
            if (mTargets.TryGetValue(wnd, out state))
            {
                Window<WndMenu>.Instance.SetMenuState(state, true);
                UIHelper.SendUIMsgOpenWnd(wnd, null, PrefabName);
                // the old endless screen's leaderboard fills when the server's list arrives
                if (wnd == "WndEndless")
                {
                    Singleton<EndlessRankManager>.Instance.UpdateRankList(Window<WndEndless>.Instance.UpdateRank);
                }
            }
        }

        /// <summary>True with the setting GAME_SERVER=host:port: the game plays on the server's account.</summary>
        public static bool Online
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")); }
        }

        /// <summary>
        /// With GAME_SERVER set, logs the saved player in (directory server, then game server) and
        /// opens the hub; a failed login is told and goes to the local hub. False without the setting.
        /// </summary>
        public static bool Login()
        {
            if (!Online)
            {
                return false;
            }
            // a hub left open by a logout goes; it opens again once logged in
            if (Exist)
            {
                Instance.Close();
            }
            LoginManager login = Singleton<LoginManager>.Instance;
            login.LoginDirServer(Singleton<GameDataManager>.Instance.PlayerName, string.Empty, ret =>
            {
                if (ret >= 0)
                {
                    login.LoginGameServer(LoginEnd);
                }
                else
                {
                    LoginEnd(ret);
                }
            });
            return true;
        }

        /// <summary>
        /// The online windows read the loadout from Global (equipped marks, fill-ins, icons): it
        /// follows the account's current equip.
        /// </summary>
        public static void FollowEquip()
        {
            CurrentEquip equip = Singleton<CurrentEquip>.Instance;
            BeldeVia.Data.Global.Player = equip.Role;
            BeldeVia.Data.Global.PriWeapon = equip.WeaponPrimary;
            BeldeVia.Data.Global.SecWeapon = equip.WeaponSecondary;
            BeldeVia.Data.Global.StrategicProp = equip.StrategicProp;
        }

        /// <summary>
        /// Back from a level while logged in: the online hub shows again in place of the local one.
        /// False when offline.
        /// </summary>
        public static bool Back()
        {
            ServerLevel = false;
            if (!Exist || Singleton<LoginManager>.Instance.CurrentState != LoginManager.State.online)
            {
                return false;
            }
            Window<WndLoading>.Instance.Hide();
            Instance.Show();
            Window<WndMenu>.Instance.Show();
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_MainCity, true);
            Window<WndMenu>.Instance.SetAccountDataShow();
            // an activity level's Continue (WndTaskEnd) goes on to its activity window, opened anew as
            // from the hub so that it shows the settled records
            string next = BeldeVia.Data.Global.WndSwitch;
            BeldeVia.Data.Global.WndSwitch = null;
            if (next == "WndActivityDaily" || next == "WndActivityWeek")
            {
                Window<WndActivity>.Instance.Close();
                Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_Activity, true);
                UIHelper.SendUIMsgOpenWnd("WndActivity", null, Instance.PrefabName);
                if (next == "WndActivityDaily")
                {
                    Window<WndActivity>.Instance.OpenActivityDaily();
                }
                else
                {
                    Window<WndActivity>.Instance.OpenActivityWeekView();
                    Window<WndActivityWeekView>.Instance.OpenActivityWeek();
                }
            }
            return true;
        }

        /// <summary>
        /// True from the start of a level the server started (SettleAccountManager.StartLevel) until
        /// the return to the city: its end is settled with the server (PlayState, CMD_SETTLEACCOUNT).
        /// </summary>
        public static bool ServerLevel;

        private static void LoginEnd(RETURN_CODE ret)
        {
            if (ret < 0)
            {
                GameManager.Instance.Reset();
                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                // the refusal is told, as the online windows tell theirs (the code's name)
                Window<WndMsgBox>.Instance.Open(true);
                Window<WndMsgBox>.Instance.SetMsg(ret.ToString(), true);
                return;
            }
            FollowEquip();
            // today's daily and this week's weekly challenge levels, for WndActivity
            Singleton<CareerManager>.Instance.UpdateChallengeRecord();
            Instance.Open();
            Window<WndMenu>.Instance.Open();
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_MainCity, true);
        }
    }
}
