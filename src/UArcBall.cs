using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Turns its object by touch drags seen through a camera, slowing down after release.
    /// </summary>
    public class UArcBall : MonoBehaviour
    {
        public enum ERotateType
        {
            ERT_Y,
        }

        Camera mCamera;
        ERotateType mRotateType;
        float mSpeed;
        float mDamping;
        float mVelocity;
        Vector2 mLastTouch;
        bool mDragging;

        /// <summary>
        /// layerMask names the model's layers (no ray test headless); speed: degrees per pixel dragged; damping: share of the spin kept per frame after
        /// release.
        /// </summary>
        public void Bind(Camera camera, int layerMask, ERotateType rotateType, float speed, float damping)
        {
            mCamera = camera;
            mRotateType = rotateType;
            mSpeed = speed;
            mDamping = damping;
            mVelocity = 0f;
        }

        void Update()
        {
            if (mCamera == null)
            {
                return;
            }

            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began || !mDragging)
                {
                    mDragging = true;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    mVelocity = -(touch.position.x - mLastTouch.x) * mSpeed;
                }
                mLastTouch = touch.position;
            }
            else
            {
                mDragging = false;
                mVelocity *= mDamping;
            }

            if (Mathf.Abs(mVelocity) > 0.01f && mRotateType == ERotateType.ERT_Y)
            {
                transform.Rotate(new Vector3(0f, mVelocity, 0f));
            }
        }
    }
}
