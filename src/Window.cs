using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// A window with one lazily created instance. Creating the instance opens nothing; Open
    /// instantiates the prefab under the UI root, Close destroys it and keeps the instance.
    /// </summary>
    public abstract class Window<T> : WindowBase where T : Window<T>, new()
    {
        static T mInstance;

        bool mClosing;
        bool mDisposed;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True while the instance exists and its prefab is open.
        /// </summary>
        public static bool Exist
        {
            get { return mInstance != null && mInstance.mWndObject != null; }
        }

        /// <summary>
        /// Builds the window and runs OnOpen once; shown with OnShow, or left hidden. Opening an
        /// open window only shows it when asked to.
        /// </summary>
        public void Open(bool show = true)
        {
            if (mWndObject != null)
            {
                if (show)
                {
                    Show();
                }
                return;
            }

            CreateObject(Singleton<UIManager>.Instance.UIRoot, null);
            OpenWindows.Add(this);

            if (!OnOpen() || !show)
            {
                // OnOpen may have closed the window already.
                if (mWndObject != null)
                {
                    mWndObject.SetActive(false);
                }
                return;
            }
            if (mWndObject != null)
            {
                OnShow();
            }
        }

        public void Show()
        {
            if (mWndObject == null)
            {
                Open(true);
                return;
            }
            if (!mWndObject.activeSelf)
            {
                mWndObject.SetActive(true);
                OnShow();
            }
        }

        public void Hide()
        {
            if (mWndObject != null && mWndObject.activeSelf)
            {
                OnHide();
                if (mWndObject != null)
                {
                    mWndObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs OnClose and destroys the prefab; the instance and its fields stay.
        /// </summary>
        public void Close()
        {
            if (mWndObject == null || mClosing)
            {
                return;
            }
            mClosing = true;
            OnClose();
            mClosing = false;

            OpenWindows.Remove(this);
            if (mWndObject != null)
            {
                mWndObject.SetActive(false);
                Object.Destroy(mWndObject);
                mWndObject = null;
            }
        }

        /// <summary>
        /// Closes the window, runs OnDispose and drops the instance; the next Instance is new.
        /// Safe from inside OnClose.
        /// </summary>
        public override void Dispose()
        {
            if (mDisposed)
            {
                return;
            }
            mDisposed = true;
            Close();
            OnDispose();
            if (mInstance == this)
            {
                mInstance = null;
            }
        }
    }
}
