using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// A played effect (no art: an empty object under its target). It lives for ever, or for
    /// its life in seconds; at the end it calls its handler, or else removes itself.
    /// </summary>
    public class UEffect : MonoBehaviour
    {
        [NonSerialized] float mLife = -1f;
        [NonSerialized] Action<UEffect> mOnFinished;

        public bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// life &lt; 0 plays for ever.
        /// </summary>
        public void Play(float life, Action<UEffect> onFinished)
        {
            mLife = life;
            mOnFinished = onFinished;
        }

        void Update()
        {
            if (mLife < 0f)
            {
                return;
            }
            mLife -= Time.deltaTime;
            if (mLife > 0f)
            {
                return;
            }

            mLife = -1f;
            Action<UEffect> onFinished = mOnFinished;
            mOnFinished = null;
            if (onFinished != null)
            {
                onFinished(this);
            }
            else
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(this);
            }
        }
    }
}
