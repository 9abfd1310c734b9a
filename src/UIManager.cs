using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The UI root every window is built under, with its UI camera; kept across scene loads.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        GameObject mUIRoot;
        Camera mUICamera;

        public GameObject UIRoot
        {
            get
            {
                if (mUIRoot == null)
                {
                    Init();
                }
                return mUIRoot;
            }
        }

        public Camera UICamera
        {
            get
            {
                if (mUICamera == null)
                {
                    Init();
                }
                return mUICamera;
            }
        }

        /// <summary>
        /// Builds the root (UIRoot) and its orthographic camera (NGUI's UICamera) once.
        /// </summary>
        public void Init()
        {
            if (mUIRoot != null)
            {
                return;
            }

            mUIRoot = new GameObject("UI Root");
            mUIRoot.AddComponent<global::UIRoot>();
            Object.DontDestroyOnLoad(mUIRoot);

            GameObject cameraObject = new GameObject("Camera");
            Helper.AddChild(cameraObject, mUIRoot);
            mUICamera = cameraObject.AddComponent<Camera>();
            mUICamera.orthographic = true;
            cameraObject.AddComponent<global::UICamera>();
        }
    }
}
