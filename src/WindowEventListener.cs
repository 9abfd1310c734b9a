using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Sits on every node of a window or item and routes NGUI's OnClick / OnPress messages and
    /// the node's tween and input events to the window or item that owns the node.
    /// </summary>
    public class WindowEventListener : MonoBehaviour
    {
        /// <summary>
        /// Called by OnTweenFinished, which tweens' EventDelegates name.
        /// </summary>
        public Action<GameObject, UITweener> onTweenFinished;

        // A copy made by Instantiate routes nothing: Unity copies no runtime handlers.
        [NonSerialized] WindowBase mOwner;
        [NonSerialized] GameObject mBoundObject;
        [NonSerialized] GameObject mRoutedObject;

        public static WindowEventListener Get(GameObject go)
        {
            WindowEventListener listener = go.GetComponent<WindowEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<WindowEventListener>();
            }
            return listener;
        }

        /// <summary>
        /// True once this node's tweens and inputs have their EventDelegates.
        /// </summary>
        public bool Routed
        {
            get { return mRoutedObject == gameObject; }
            set { mRoutedObject = value ? gameObject : null; }
        }

        WindowBase Owner
        {
            get { return mBoundObject == gameObject ? mOwner : null; }
        }

        public void Bind(WindowBase owner)
        {
            mOwner = owner;
            mBoundObject = gameObject;
            onTweenFinished = owner.RouteTweenFinished;
        }

        void OnClick()
        {
            WindowBase owner = Owner;
            if (owner != null)
            {
                owner.RouteClick(gameObject);
            }
        }

        void OnPress(bool isPressed)
        {
            WindowBase owner = Owner;
            if (owner != null)
            {
                owner.RoutePress(gameObject, isPressed);
            }
        }

        public void OnTweenFinished(GameObject go, UITweener tween)
        {
            if (onTweenFinished != null)
            {
                onTweenFinished(go, tween);
            }
        }

        public void RouteTweenFinished(UITweener tween)
        {
            if (Owner != null)
            {
                OnTweenFinished(tween.gameObject, tween);
            }
        }

        public void RouteInputChanged(UIInput input)
        {
            WindowBase owner = Owner;
            if (owner != null)
            {
                owner.RouteInputChanged(input);
            }
        }
    }
}
