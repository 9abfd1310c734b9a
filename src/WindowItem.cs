using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// A part of a window built from its own prefab below a parent node. Its clicks, presses and
    /// tweens reach the item, not the window.
    /// </summary>
    public abstract class WindowItem : WindowBase
    {
        protected WindowBase mParentWindow;
        protected GameObject mParentObject;

        /// <summary>
        /// Instantiates PrefabName under parent, named rename (null keeps the prefab name).
        /// </summary>
        public WindowItem(WindowBase owner, GameObject parent, string rename)
        {
            mParentWindow = owner;
            mParentObject = parent;
            CreateObject(parent, rename);
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Runs OnDestroy, then destroys the item's object (a no-op if already destroyed).
        /// </summary>
        public void Destroy()
        {
            OnDestroy();
            if (mWndObject != null)
            {
                Object.Destroy(mWndObject);
            }
        }
    }
}
