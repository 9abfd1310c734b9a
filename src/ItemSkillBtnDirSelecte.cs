/*
 * Turns a skill button press into either a tap or a drag-to-aim gesture and reports them through
 * delegate callbacks. OnPressed(true) resets a timer and hooks DoUpdate into GameManager's
 * per-frame update. Once the press lasts past onClickTime, each frame shows the aiming circle and
 * pointer and recomputes a unit direction and a 0–1 reach from the touch point relative to the
 * circle's screen position. On release a short press becomes OnClick; a long one ends aiming and
 * reports success only if the reach passed the cancel distance. The callbacks are empty lambdas by
 * default, replaced by no-ops in ClearDele and set to null in OnDestroy.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class ItemSkillBtnDirSelecte : WindowItem
    {
        public UISprite mSprite_SelecteCircle;  //方向选择中心圆图
        public UISprite mSprite_SelectePoint;   //选择区域的指向点图

        /// <summary>
        /// The time is in seconds and is compared with times, which DoUpdate adds up from
        /// Time.deltaTime.
        /// </summary>
        public float onClickTime = 0.3f;    //按住泵press小于这个时间，都默认是OnClick
        public float disFromCenter = 60f;    //指向点，选择时距离中心点的距离
        /// <summary>
        /// This is compared with disFromCenter * radiusPercent, so with 60 and 5 a release succeeds
        /// only when radiusPercent is above 5 / 60, about 0.083.
        /// </summary>
        public float disFromCenter_Cancel = 5f;    //释放时，指向点如果比这个值更近，取消释技能

        private Vector3 direction = Vector3.zero;   //指定方向[0~1]
        /// <summary>
        /// -1 means no finger is tracked. The value is passed by ref to OnePointTouch.GetTouchInf
        /// and set back to -1 whenever aiming ends.
        /// </summary>
        private int mTouchID = -1;                  //手指的ID
        private Vector3 mTouchPointPos;             //手指的位置
        private TouchPhase mTouchPointPhase;        //手指的阶段状态
        private float radiusPercent;                //点触位置距离中心，占半径比例，[0~1]

        private UIRoot mUIRoot;
        //Normal：
        private bool isStarted;
        //Pressed：
        private float times;


        public ItemSkillBtnDirSelecte(WindowBase owner, GameObject parent, string rename, bool isChangeParent = false,
            Action dele_OnClick = null, DELE_VOID_V3_FLOAT dele_StartDirSelecte = null,
            DELE_VOID_V3_FLOAT dele_DoingDirSelecte = null, Action dele_EndDirSelecte = null,
            DELE_VOID_V3_FLOAT dele_DirSelecteSucceed = null)
            : base(owner, parent, rename)
        {
            mSprite_SelecteCircle = Sprite("Sprite_SelecteCircle");
            mSprite_SelectePoint = Sprite("Sprite_SelectePoint");
            //默认隐藏
            mSprite_SelecteCircle.gameObject.SetActive(false);
            mSprite_SelectePoint.gameObject.SetActive(false);

            if (isChangeParent)
            {
                //直接整体Visibility显示，是因为人物会改变镜头，点击会反转；这种直接加到Mask的parent层级下，就不会有问题
                parent = parent.transform.parent.gameObject;    //回到上一个Mask层级

                GameObject _btnsParent = parent;
                // Unity's bool conversion is false for a null or destroyed GameObject, and then
                // the item stays under its original parent.
                if (_btnsParent)
                {
                    mParentObject = parent;
                    mWndObject.transform.SetParent(parent.transform);
                }
            }

            if (null != dele_OnClick)
            {
                // Handlers are added on top of the default empty lambda, so a field holds both and
                // stays non-null until OnDestroy.
                this.dele_OnClick += dele_OnClick;
            }

            if (null != dele_StartDirSelecte)
            {
                this.dele_StartDirSelecte += dele_StartDirSelecte;
            }

            if (null != dele_DoingDirSelecte)
            {
                this.dele_DoingDirSelecte += dele_DoingDirSelecte;
            }

            if (null != dele_EndDirSelecte)
            {
                this.dele_EndDirSelecte += dele_EndDirSelecte;
            }

            if (null != dele_DirSelecteSucceed)
            {
                this.dele_DirSelecteSucceed += dele_DirSelecteSucceed;
            }
        }

        #region 委托
        private Action dele_OnClick = () => { };
        private DELE_VOID_V3_FLOAT dele_StartDirSelecte = (Vector3 direction, float radiusPercent) => { };
        private DELE_VOID_V3_FLOAT dele_DoingDirSelecte = (Vector3 direction, float radiusPercent) => { };
        private Action dele_EndDirSelecte = () => { };
        private DELE_VOID_V3_FLOAT dele_DirSelecteSucceed = (Vector3 direction, float radiusPercent) => { };

        public delegate void DELE_VOID_V3_FLOAT(Vector3 direction, float radiusPercent);
        #endregion


        public override string PrefabName
        {
            get { return "ItemSkillBtnDirSelecte"; }
        }


        #region Pressed
        public void OnPressed(bool state)
        {
            if (state)
            {
                times = 0;
                // Removing first keeps repeated presses from subscribing DoUpdate twice. Removing
                // a handler that is not subscribed does nothing.
                GameManager.Instance.DoUpdate -= DoUpdate;
                GameManager.Instance.DoUpdate += DoUpdate;
                //获取按下时Touch位置
                OnePointTouch.GetTouchInf(ref mTouchID, out mTouchPointPos, out mTouchPointPhase);
            }
            else
            {
                // Any press up to onClickTime counts as a tap, however far the finger moved. A
                // longer press reaches this point only after DoUpdate has run StartDirSelecte.
                if (times <= onClickTime)
                {
                    OnClick();
                }
                else
                {
                    EndDirSelecte(true);
                }
            }
        }
        #endregion


        #region OnClick
        public void OnClick()
        {
            // Unsubscribing here stops the timer, so a tap never shows the aiming sprites.
            GameManager.Instance.DoUpdate -= DoUpdate;
            if (null != dele_OnClick)
            {
                dele_OnClick();
            }
        }
        #endregion


        #region OnHidden
        public void OnHide()
        {
            // Hiding mid-drag fires the end callback but never the success callback.
            EndDirSelecte(false);
        }
        #endregion

        public void ClearDele()
        {
            // Callers keep a working object: every later invocation still runs and does nothing.
            dele_OnClick = () => { };
            dele_StartDirSelecte = (Vector3 direction, float radiusPercent) => { };
            dele_DoingDirSelecte = (Vector3 direction, float radiusPercent) => { };
            dele_EndDirSelecte = () => { };
            dele_DirSelecteSucceed = (Vector3 direction, float radiusPercent) => { };
        }


        #region OnDestroy
        protected override void OnDestroy()
        {
            // Ends any aiming without a success check before the callbacks are dropped, so no
            // update handler outlives the item.
            EndDirSelecte();

            dele_OnClick = null;
            dele_StartDirSelecte = null;
            dele_DoingDirSelecte = null;
            dele_EndDirSelecte = null;
            dele_DirSelecteSucceed = null;
        }
        #endregion


        #region StartDirSelecte
        private void StartDirSelecte()
        {
            // DoUpdate calls this every frame past the threshold, and the flag limits the setup to
            // once per press until EndDirSelecte clears it.
            if (!isStarted)
            {
                isStarted = true;

                // The UIRoot found here is also used by DoingDirSelecte, which DoUpdate only calls
                // right after this method.
                mUIRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
                if (OnePointTouch.GetTouchInf(ref mTouchID, out mTouchPointPos, out mTouchPointPhase))
                {
                    //Real Safe Area相较于UIRoot的Scale（Scaling style选了fixed size on width，所以只进行UIRoot Activewidth和UICamera Pixelwidth比较组，
                    //另外这个地方设定了宽为1920，所以不用这个了，用height）
                    float RealSafeArea2UIRootRate = UICamera.mainCamera.pixelHeight / (float)mUIRoot.activeHeight;
                    CalculateTheDirAndRadiusPercent(UICamera.currentCamera.WorldToScreenPoint(
                        mSprite_SelecteCircle.transform.position),
                        mTouchPointPos, disFromCenter * RealSafeArea2UIRootRate, out direction, out radiusPercent);
                    // The pointer sits along the direction at the reach fraction of the scaled
                    // radius. For example, a fraction of 0.5 with a rate of 1 puts it 30 units
                    // from the center.
                    mSprite_SelectePoint.transform.localPosition = mSprite_SelecteCircle.transform.localPosition + direction * disFromCenter * RealSafeArea2UIRootRate * radiusPercent;

                    if (null != dele_StartDirSelecte)
                    {
                        dele_StartDirSelecte(direction, radiusPercent);
                    }
                }

                // The circle and pointer are shown even when no touch information was returned, in
                // which case direction and radiusPercent keep their previous values.
                mSprite_SelecteCircle.gameObject.SetActive(true);
                mSprite_SelectePoint.gameObject.SetActive(true);
            }
        }
        #endregion


        #region DoingDirSelecte
        private void DoingDirSelecte()
        {
            if (OnePointTouch.GetTouchInf(ref mTouchID, out mTouchPointPos, out mTouchPointPhase))
            {
                float RealSafeArea2UIRootRate = UICamera.mainCamera.pixelHeight / (float)mUIRoot.activeHeight;
                CalculateTheDirAndRadiusPercent(UICamera.mainCamera.WorldToScreenPoint(
                        mSprite_SelecteCircle.transform.position),
                        mTouchPointPos, disFromCenter * RealSafeArea2UIRootRate, out direction, out radiusPercent);
                mSprite_SelectePoint.transform.localPosition = mSprite_SelecteCircle.transform.localPosition + direction * disFromCenter * radiusPercent;

                if (null != dele_DoingDirSelecte)
                {
                    dele_DoingDirSelecte(direction, radiusPercent);
                }
            }
        }
        #endregion


        #region EndDirSelecte
        /// <summary>
        /// With checkSucceed true, success is decided from the last direction and radiusPercent
        /// computed while dragging.
        /// </summary>
        private void EndDirSelecte(bool checkSucceed = false)
        {
            GameManager.Instance.DoUpdate -= DoUpdate;

            mTouchID = -1;

            mSprite_SelecteCircle.gameObject.SetActive(false);
            mSprite_SelectePoint.gameObject.SetActive(false);
            if (null != dele_EndDirSelecte)
            {
                dele_EndDirSelecte();
            }

            isStarted = false;

            // With the defaults, a final radiusPercent of 0.1 gives 6, which exceeds 5, so success
            // fires; 0.05 gives 3 and counts as cancelled.
            if (checkSucceed && disFromCenter * radiusPercent > disFromCenter_Cancel)
            {
                DirSelecteSucceed();
            }
        }


        private void DirSelecteSucceed()
        {
            if (null != dele_DirSelecteSucceed)
            {
                dele_DirSelecteSucceed(direction, radiusPercent);
            }
        }
        #endregion


        #region DoUpdate
        private void DoUpdate()
        {
            // times starts from 0 on each press, so it measures how long the current press has
            // lasted.
            times += Time.deltaTime;

            if (times > onClickTime)
            {
                // Both run in the same frame, so the first frame past the threshold already has a
                // computed direction.
                StartDirSelecte();
                DoingDirSelecte();
            }
        }
        #endregion


        /// <summary>
        /// 计算方向和半径比，
        /// </summary>
        /// <param name="center">视野中心点：屏幕坐标</param>
        /// <param name="target">手指触摸点：屏幕坐标</param>
        /// <param name="dis">需要=Real Safe Area相较于UIRoot的Scale * Actual Distance between控制杆（屏幕坐标）[需要根据Safe Area和UIRoot Scaling style比例进行转换，因为Actual Distace between控制杆是以UIRoot为准的]</param>
        private void CalculateTheDirAndRadiusPercent(Vector3 center, Vector3 target, float dis, out Vector3 direction, out float radiusPercent)
        {
            // For example, center (100,100,0), target (130,140,0) and dis 120 give a magnitude of
            // 50, a radiusPercent of about 0.417 and a direction of (0.6,0.8,0).
            direction = (target - center);
            float magnitude = direction.magnitude;

            //dis：控制杆（屏幕坐标）[需要根据Safe Area和UIRoot Scaling style比例进行转换，因为Actual Distace between控制杆是以UIRoot为准的]
            radiusPercent = magnitude / dis;
            if (radiusPercent < 0)
            {
                radiusPercent = 0f;
            }
            // Past dis the fraction stays at 1, so the pointer stops at the rim while the
            // direction still follows the finger.
            radiusPercent = Mathf.Min(1f, radiusPercent);

            // A zero-length offset leaves direction as the zero vector instead of dividing by
            // zero.
            if (magnitude > 0)
            {
                direction = direction / magnitude;
            }
        }
    }
}
