/*
 * Runs the login screen as a game state with four stages held in mStage. Init opens the message
 * box and loading windows and sets the Logo stage; Enter registers OnMessage and at once posts
 * "LogoFinished", which moves the stage to Login and opens either the tutorial state or the login
 * window. Update fills the loading bar one step per frame in the ForceUnzip and AutoUpdate stages,
 * and it does nothing in Logo or Login. The "EnterMainCity" message leaves for the main city
 * state, and Exit unregisters both handlers.
 */
using System;
using UnityEngine;


namespace BeldeVia
{
    public sealed class LoginState : GameState
    {
        enum ELoginStage
        {
            ELS_Logo,
            ELS_ForceUnzip,
            ELS_AutoUpdate,
            ELS_Login,
        }

        /// <summary>
        /// Picks the Update branch; the "LogoFinished" handler sets it to ELS_Login, where Update
        /// does nothing.
        /// </summary>
        ELoginStage mStage;
        bool mForceUnzip = true;
        /// <summary>
        /// Frame counter for the current stage; the loading bar shows it as a fraction, so 50 shows
        /// as 0.5.
        /// </summary>
        int mToProgress;

        public LoginState() {}

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_Login; }
        }

        public void Init()
        {
            // PlayerPrefs.GetInt gives 0 for a missing key, and Convert.ToBoolean turns 0 into
            // false and any other value into true.
            mForceUnzip = Convert.ToBoolean(PlayerPrefs.GetInt("forceUnzip"));
            mStage = ELoginStage.ELS_Logo;

            Window<WndMsgBox>.Instance.Open(false);
            Window<WndLoading>.Instance.Open(false);
        }

        public void Destroy()
        {
            Window<WndLoading>.Instance.Close();
            Window<WndLogin>.Instance.Close();
            Window<WndMsgBox>.Instance.Close();
        }

        public void Enter()
        {
            // Registration comes before the post below, so OnMessage is there to receive
            // "LogoFinished"; Exit must unregister with the same delegate.
            Singleton<MsgManager>.Instance.Register("EnterMainCity", OnMessage);
            Singleton<MsgManager>.Instance.Register("LogoFinished", OnMessage);

            Message msg = new Message("LogoFinished");
            Singleton<MsgManager>.Instance.PostMessage(msg);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("EnterMainCity", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("LogoFinished", OnMessage);
        }

        public void Update(float fTick)
        {
            switch (mStage)
            {
                case ELoginStage.ELS_Logo:
                    break;
                case ELoginStage.ELS_ForceUnzip:
                    // The check passes while the counter is 0 through 100, so the stage spends 101
                    // frames filling the bar before it resets the count and moves on.
                    if (mToProgress <= 100)
                    {
                        mToProgress++;
                        Window<WndLoading>.Instance.Progress = mToProgress * 0.01f;
                    }
                    else
                    {
                        mToProgress = 0;
                        mStage = ELoginStage.ELS_AutoUpdate;
                    }
                    break;
                case ELoginStage.ELS_AutoUpdate:
                    if (mToProgress <= 100)
                    {
                        mToProgress++;
                        Window<WndLoading>.Instance.Progress = mToProgress * 0.01f;
                    }
                    else
                    {
                        mToProgress = 0;
                        mStage = ELoginStage.ELS_Login;
                        Window<WndLoading>.Instance.Hide();
                        // A TeachStep of 0 sends the player to the tutorial state instead of
                        // showing the login window.
                        if (Singleton<GameDataManager>.Instance.TeachStep == 0)
                        {
                            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Teach);
                        }
                        else
                        {
                            Window<WndLogin>.Instance.Open(true);
                            Window<WndLogin>.Instance.SetWndLogin(false);
                        }
                    }
                    break;
                case ELoginStage.ELS_Login:
                    break;
            }
        }

        public void FixedUpdate(float fTick) { }

        public void LateUpdate(float fTick) { }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "EnterMainCity":
                    Window<WndLogin>.Instance.Close();
                    // With GAME_SERVER set, the saved player logs in and the online hub opens instead.
                    if (WndMainCity.Login())
                        break;

                    // The game manager is reset before the state change, so the main city state
                    // starts from reset data.
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "LogoFinished":
                    // Clearing the counter here means a later progress stage starts its bar from
                    // zero.
                    mToProgress = 0;
                    mStage = ELoginStage.ELS_Login;
                    if (Singleton<GameDataManager>.Instance.TeachStep == 0)
                    {
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Teach);
                    }
                    else
                    {
                        Window<WndLogin>.Instance.Open(true);
                        Window<WndLogin>.Instance.SetWndLogin(false);
                    }
                    break;
            }
        }
    }
}
