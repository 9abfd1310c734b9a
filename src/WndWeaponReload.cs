/*
 * Shows reload progress while blocking attacks in the combat window. SetTotalTime sets the
 * duration, and Update advances the bar and the combat window's reload cooldown fill each tick. At
 * 96% it sends the add-bullets attack message and closes, and closing restores attack input.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 武器换弹提示界面
    /// </summary>
    public sealed class WndWeaponReload : Window<WndWeaponReload>
    {
        public override string PrefabName
        {
            get
            {
                return "WndWeaponReload";
            }
        }

        /// <summary>
        /// 换弹进度条
        /// </summary>
        private UIProgressBar mReloadBar;

        /// <summary>
        /// 当前换弹时间
        /// </summary>
        private float mCurTime;

        /// <summary>
        /// 换弹的总时间
        /// </summary>
        private float mTotalTime;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override bool OnOpen()
        {
            this.mReloadBar = this.Progressbar("ProgressBar_Reloading");
            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.ColliderAttack.enabled = false;
            }

            return true;
        }

        /// <summary>
        /// 清除
        /// </summary>
        protected override bool OnClose()
        {
            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.ColliderAttack.enabled = true;
                // Closing re-enables attacking and switches the reload button off.
                Window<WndCombat>.Instance.Button_Reload.isEnabled = false;
            }

            return true;
        }

        /// <summary>
        /// 用于设置换弹结束总时间
        /// </summary>
        /// <param name="time"></param>
        public void SetTotalTime(float time)
        {
            // The input is in milliseconds, so 1500 becomes 1.5 s. The timer also restarts at 0,
            // so this must be called before Update ticks.
            this.mTotalTime = time * 0.001f;
            this.mCurTime = 0;
        }

        /// <summary>
        /// 换弹逻辑
        /// </summary>
        public void Update(float fTick)
        {
            mCurTime += fTick;
            this.mReloadBar.value = this.mCurTime / this.mTotalTime;
            Window<WndCombat>.Instance.ReloadCD.fillAmount = 1 - this.mReloadBar.value;

            // Completion triggers at 0.96 rather than 1, so a 1.5 s reload finishes at 1.44 s. A
            // zero total makes the first positive tick finish at once.
            if (this.mReloadBar.value >= 0.96f)
            {
                Window<WndCombat>.Instance.ReloadCD.fillAmount = 0f;

                Message msgAddBullet = new Message("CMD_ATTACK");
                msgAddBullet.AddArg("MessageContent", "AddBullets");
                Singleton<MsgManager>.Instance.SendMessage(msgAddBullet);

                this.Close();
            }
        }
    }
}
