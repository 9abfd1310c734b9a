/*
 * Keeps one perspective game camera for the level and aims it at the local player. BindGameCamera
 * creates the camera on its first call, gives its transform to CameraManager and snaps it to the
 * player. Follow, called from LocalPlayer.LateUpdate, re-aims it with LevelManager's pitch, yaw
 * and zoom.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 输入和关卡镜头:摇杆开关,游戏镜头跟随本地玩家
    /// </summary>
    public class InputManager : Singleton<InputManager>
    {
        private bool mEnableJoystick;
        private Camera mGameCamera;

        /// <summary>
        /// 摇杆(移动)是否可用
        /// </summary>
        public bool EnableJoystick
        {
            get { return mEnableJoystick; }
            set { mEnableJoystick = value; }
        }

        /// <summary>
        /// 找到或创建游戏镜头,设为主镜头,按关卡的缩放,俯仰和朝向放置
        /// </summary>
        public void BindGameCamera()
        {
            if (mGameCamera == null)
            {
                GameObject go = new GameObject("GameCamera");
                go.tag = "MainCamera";
                mGameCamera = go.AddComponent<Camera>();
                mGameCamera.orthographic = false;
            }
            Singleton<CameraManager>.Instance.Camera = mGameCamera.transform;
            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
            Follow(lp != null ? lp.Position : Vector3.zero);
        }

        /// <summary>
        /// 镜头看向目标
        /// </summary>
        public void Follow(Vector3 target)
        {
            if (mGameCamera == null) return;
            LevelManager lm = Singleton<LevelManager>.Instance;
            Quaternion rot = Quaternion.Euler(lm.Pitch, lm.Yaw, 0);
            mGameCamera.transform.rotation = rot;
            // The camera sits Zoom units back along its own view direction, so the target stays
            // centred; with pitch 0, yaw 0 and zoom 10, a target at the origin puts the camera at
            // (0,0,-10).
            mGameCamera.transform.position = target - rot * Vector3.forward * lm.Zoom;
        }
    }
}
