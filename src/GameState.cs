namespace BeldeVia
{
    /// <summary>
    /// One game state driven by GameStateManager.
    /// </summary>
    public interface GameState
    {
        EGameStateType StateType { get; }

        void Init();

        /// <summary>
        /// Teardown at shutdown, without Exit.
        /// </summary>
        void Destroy();

        void Enter();

        void Exit();

        void Update(float fTick);

        void FixedUpdate(float fTick);

        void LateUpdate(float fTick);
    }
}
