/*
 * Moves a pooled pickup effect toward the on-screen current-bullets label each frame. On arrival
 * it scales that label in the combat window, if the window exists, and returns the object to its
 * pool.
 */
using UnityEngine;

namespace BeldeVia
{
    public class PickupBullet : MonoBehaviour {
        private Vector3 mTargetPos;
        private bool mIsEnable;

        public void Init()
        {
            GameObject go = GameObject.Find("Label_CurBullets");
            // Without the label the object stays idle: Update never moves it, and it is never
            // returned to the pool.
            if (null == go)
            {
                return;
            }

            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -1);
            mTargetPos = go.transform.position;

            mIsEnable = true;
        }

        // Update is called once per frame
        void Update () {
            if (!mIsEnable) {
                return;
            }

            // Each frame covers 6 percent of the remaining distance, so a gap of 10 shrinks to
            // 9.4, then about 8.84. The speed therefore depends on frame rate.
            Vector3 pos = Vector3.Lerp(this.transform.position, mTargetPos, 0.06f);
            this.transform.position = pos;

            if (Helper.DistanceSqr(this.transform.position, mTargetPos) <= 0.05f)
            {
                Close();
            }
        }

        private void Close()
        {
            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.ScaleBulletLabel();
            }
            // Returning to the pool does not clear mIsEnable, so Init must run after each spawn to
            // set a new target.
            Singleton<ObjectPoolManager>.Instance.GetPool("fx_ui_zidanfei").Unspawn(this.gameObject);
        }
    }
}
