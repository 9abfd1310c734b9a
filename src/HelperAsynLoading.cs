using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeldeVia
{
    /// <summary>
    /// Loads a scene behind the loading window: the progress moves by a step per update, then
    /// the scene is loaded and the callback runs once.
    /// </summary>
    public class HelperAsynLoading : Singleton<HelperAsynLoading>
    {
        public delegate void DelegateOnLoadFinished();

        string mSceneName;
        DelegateOnLoadFinished mOnFinished;
        float mStep;
        float mProgress;

        public void LoadSceneAsyn(string sceneName, DelegateOnLoadFinished onFinished, float step)
        {
            mSceneName = sceneName;
            mOnFinished = onFinished;
            mStep = step > 0f ? step : 0.01f;
            mProgress = 0f;
        }

        /// <summary>
        /// Called by the current state every frame.
        /// </summary>
        public void Update(float fTick)
        {
            if (mSceneName == null)
            {
                return;
            }

            mProgress = Mathf.Min(1f, mProgress + mStep);
            Window<WndLoading>.Instance.Progress = mProgress;
            if (mProgress < 1f)
            {
                return;
            }

            string sceneName = mSceneName;
            DelegateOnLoadFinished onFinished = mOnFinished;
            // Cleared first: the callback may start the next load.
            mSceneName = null;
            mOnFinished = null;

            SceneManager.LoadScene(sceneName);
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
