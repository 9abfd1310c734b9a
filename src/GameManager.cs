using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The start object of the game: loads data, builds the UI root, starts the managers and the
    /// game states, then drives them every frame.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        static GameManager mInstance;

        public static GameManager Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// Raised once per frame after the managers and the current state have updated.
        /// </summary>
        public event Action DoUpdate;

        void Awake()
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);

            // 1. Config tables, before anything reads Data.Global or a table row.
            DataContainer.LoadAll();

            // 2. The local save.
            Singleton<GameDataManager>.Instance.Init();

            // 3. UI root and camera, before any window; then audio settings.
            Singleton<UIManager>.Instance.Init();
            Singleton<AudioManager>.Instance.Init();

            // 4. Managers.
            Singleton<TeachManeger>.Instance.Init();
            Singleton<LevelManager>.Instance.Init();
            Singleton<DropItemManager>.Instance.Init();
            Singleton<LoginManager>.Instance.Init();

            // 5. States, keyed by their type, then the first one.
            GameStateManager states = Singleton<GameStateManager>.Instance;
            states.RegisterState(new LoginState());
            states.RegisterState(new MainCityState());
            states.RegisterState(new SkipState());
            states.RegisterState(new PlayState());
            states.RegisterState(new TeachState());
            states.RegisterState(new TryPlayState());
            states.ChangeState(EGameStateType.EGST_Login);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            Singleton<MsgManager>.Instance.Update();
            Singleton<TimerManager>.Instance.Update(dt);
            Singleton<GameDataManager>.Instance.Update(dt);
            Singleton<LoginManager>.Instance.Update(dt);
            Singleton<GameStateManager>.Instance.Update(dt);
            if (DoUpdate != null)
            {
                DoUpdate();
            }
        }

        void FixedUpdate()
        {
            Singleton<GameStateManager>.Instance.FixedUpdate(Time.deltaTime);
        }

        void LateUpdate()
        {
            Singleton<GameStateManager>.Instance.LateUpdate(Time.deltaTime);
        }

        void OnApplicationQuit()
        {
            Singleton<GameStateManager>.Instance.Destroy();
            Singleton<LoginManager>.Instance.Release();
        }

        /// <summary>
        /// Clears what the last state left behind: timers, units, drops and level data, and
        /// restores the time scale. Called right before a state change, also from a timer.
        /// </summary>
        public void Reset()
        {
            Singleton<TimerManager>.Instance.RemoveAll();
            Singleton<UnitManager>.Instance.Destroy();
            Singleton<DropThingManager>.Instance.Destroy();
            Singleton<LevelManager>.Instance.Destroy();
            Time.timeScale = 1f;
        }
    }
}
