using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Plays named effects on a target object and removes them.
    /// </summary>
    public class UEffectManager : Singleton<UEffectManager>
    {
        // Seconds a one-shot effect lasts when no life is given.
        const float mDefaultLife = 1f;

        /// <summary>
        /// A looping effect: it stays until destroyed.
        /// </summary>
        public UEffect PlayEffect(string name, GameObject target)
        {
            return Create(name, target, -1f, null);
        }

        /// <summary>
        /// Looping stays until destroyed; otherwise it plays once and removes itself.
        /// </summary>
        public UEffect PlayEffect(string name, GameObject target, bool loop)
        {
            return Create(name, target, loop ? -1f : mDefaultLife, null);
        }

        /// <summary>
        /// Plays for life seconds, then removes itself.
        /// </summary>
        public UEffect PlayEffect(string name, GameObject target, float life)
        {
            return Create(name, target, life, null);
        }

        /// <summary>
        /// Plays for life seconds, then calls onFinished (which decides what becomes of it).
        /// </summary>
        public UEffect PlayEffect(string name, GameObject target, float life, Action<UEffect> onFinished)
        {
            return Create(name, target, life, onFinished);
        }

        /// <summary>
        /// Attached to the target (else left at its place); with a handler the effect plays
        /// once and hands itself to it, without one it stays until destroyed. The effect has no
        /// art, so resetScale changes nothing.
        /// </summary>
        public UEffect PlayEffect(string name, GameObject target, bool attach, bool resetScale, Action<UEffect> onFinished = null)
        {
            UEffect effect = Create(name, attach ? target : null, onFinished != null ? mDefaultLife : -1f, onFinished);
            if (!attach && target != null)
            {
                effect.transform.position = target.transform.position;
            }
            return effect;
        }

        public void DestroyEffect(UEffect effect)
        {
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect.gameObject);
            }
        }

        UEffect Create(string name, GameObject target, float life, Action<UEffect> onFinished)
        {
            GameObject go = new GameObject(name);
            if (target != null)
            {
                Helper.AddChild(go, target);
            }
            UEffect effect = go.AddComponent<UEffect>();
            effect.Play(life, onFinished);
            return effect;
        }
    }
}
