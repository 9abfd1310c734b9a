using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Holds the game states keyed by their type and forwards the frame to the current one.
    /// ChangeState is synchronous: Exit of the old state, then Enter of the new one.
    /// </summary>
    public class GameStateManager : Singleton<GameStateManager>
    {
        Dictionary<EGameStateType, GameState> mStates = new Dictionary<EGameStateType, GameState>();
        GameState mCurState;

        /// <summary>
        /// Registers a state once under its StateType and runs its Init.
        /// </summary>
        public void RegisterState(GameState state)
        {
            if (mStates.ContainsKey(state.StateType))
            {
                Debug.LogWarning("GameStateManager: state already registered " + state.StateType);
                return;
            }
            mStates.Add(state.StateType, state);
            state.Init();
        }

        public void ChangeState(EGameStateType type)
        {
            GameState next;
            if (!mStates.TryGetValue(type, out next))
            {
                Debug.LogError("GameStateManager: no state " + type);
                return;
            }

            GameState old = mCurState;
            mCurState = null;
            if (old != null)
            {
                old.Exit();
            }
            mCurState = next;
            next.Enter();
        }

        public void Update(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.Update(fTick);
            }
        }

        public void FixedUpdate(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.FixedUpdate(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            if (mCurState != null)
            {
                mCurState.LateUpdate(fTick);
            }
        }

        /// <summary>
        /// Shutdown: every state's Destroy, no Exit.
        /// </summary>
        public void Destroy()
        {
            foreach (GameState state in mStates.Values)
            {
                state.Destroy();
            }
            mStates.Clear();
            mCurState = null;
        }
    }
}
