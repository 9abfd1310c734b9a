/*
 * Shows the loading window and loads the MainCity scene asynchronously. When the load finishes, it
 * switches to the play state or the main city state, depending on the static EnterPlayStata flag
 * that PlayState sets on CMD_ENTERSKIP. Update ticks the async loader each frame, and Exit hides
 * the loading window.
 */
using BeldeVia.Data;

namespace BeldeVia
{
    /// <summary>
    /// 游戏跳转状态
    /// </summary>
    public sealed class SkipState : GameState
    {
        /// <summary>
        /// Shared with PlayState, which sets it to true; it is read only when the scene load
        /// finishes.
        /// </summary>
        public static bool EnterPlayStata = false;

        #region GameState 成员函数
        public SkipState() { }

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_Skip; }
        }

        public void Init() { }

        public void Destroy() { }

        public void Enter()
        {
            Window<WndLoading>.Instance.Show();
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("MainCity", OnSceneLoadFinished, 0.01f);
        }

        public void Exit() 
        {
            Window<WndLoading>.Instance.Hide();
        }

        public void Update(float fTick) 
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick) { }

        public void LateUpdate(float fTick) { }

        public void OnMessage(Message msg) { }
        #endregion

        #region 内部函数
        void OnSceneLoadFinished()
        {
            if (EnterPlayStata)
            {
                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
                // Mission statistics for the current level ID start right after the change to the
                // play state is requested.
                DataStatisticOperator.StartMission(Global.LevelID.ToString());
            }
            else
            {
                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
            }
        }
        #endregion
    }
}
