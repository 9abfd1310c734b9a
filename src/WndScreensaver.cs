/*
 * Screensaver window whose visibility can be frozen. After Lock and before UnLock, TurnOn and
 * TurnOff return without showing or hiding anything. OnOpen only binds the loading sprite.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndScreensaver : Window<WndScreensaver>
    {
        private UISprite mLoading;
        private bool mLock;
        public WndScreensaver()
        {
            
        }

        public override string PrefabName
        {
            get { return "WndScreensaver"; }
        }

        protected override bool OnOpen()
        {
            mLoading = Sprite("Sprite_Loading");
            return true;
        }

        public bool IsLock
        {
            get
            {
                return mLock;
            }
        }

        public void Lock()
        {
            mLock = true;
        }

        public void UnLock()
        {
            mLock = false;
        }

        /// <summary>
        /// Acts on the shared Instance, not on this object, so it can be called on any reference to
        /// the window.
        /// </summary>
        public void TurnOn()
        {
            if (IsLock)
            {
               return;
            }
            Instance.Show();
        }

        public void TurnOff()
        {
            if (IsLock)
            {
                return;
            }
            Instance.Hide();
        }
    }
}
