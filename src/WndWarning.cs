/*
 * Plays a boss warning sequence. On open it starts the warning sound, locates two title sprites
 * and two effect objects, and schedules three timed steps that show the first title, then the
 * second, then hide both effects. Two sliding warning sprites keep moving because their position
 * tweens are restarted each time one finishes.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 击杀boss的警告
    /// </summary>
    public sealed class WndWarning : Window<WndWarning>
    {
        public override string PrefabName
        {
            get
            {
                return "WndWarning";
            }
        }

        /// <summary>
        /// 警报文字标题1
        /// </summary>
        private Transform mSpritePrompt1;

        /// <summary>
        /// 警报文字标题2
        /// </summary>
        private Transform mSpritePrompt2;

        /// <summary>
        /// 警报特效1
        /// </summary>
        private Transform mEffect1;

        /// <summary>
        /// 警报特效2
        /// </summary>
        private Transform mEffect2;


        private void EnablePromptOne(object obj)
        {
            // The timer callbacks ignore their argument and do nothing for a field that is null.
            if (this.mSpritePrompt1 != null)
            {
                this.mSpritePrompt1.gameObject.SetActive(true);
            }
        }

        private void EnablePromptTwo(object obj)
        {
            if (this.mSpritePrompt2 != null)
            {
                this.mSpritePrompt2.gameObject.SetActive(true);
            }
        }

        private void EnableOver(object obj)
        {
            if (this.mEffect1 != null)
            {
                this.mEffect1.gameObject.SetActive(false);
            }

            if (this.mEffect2 != null)
            {
                this.mEffect2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override bool OnOpen()
        {
            Singleton<AudioManager>.Instance.Play("Audio_GamePlay_Warning", 3);

            this.mSpritePrompt1 = Helper.Find(this.mWndObject.transform, "Sprite_Prompt1",true);
            this.mSpritePrompt2 = Helper.Find(this.mWndObject.transform, "Sprite_Prompt2", true);

            this.mEffect1 = Helper.Find(this.mWndObject.transform, "Effect_weixiansaoguangxia",false);
            this.mEffect2 = Helper.Find(this.mWndObject.transform, "Effect_weixiansaoguangshang", false);

            // Delays count from opening: the first title appears at 2.3 s, the second 0.5 s later
            // at 2.8 s, and the effects are hidden at 6.7 s. The window itself is passed as the
            // last argument.
            Singleton<TimerManager>.Instance.AddTimer(2.3f, false, 0, new Timer.TimerAction(this.EnablePromptOne), this);
            Singleton<TimerManager>.Instance.AddTimer(2.8f, false, 0, new Timer.TimerAction(this.EnablePromptTwo), this);
            Singleton<TimerManager>.Instance.AddTimer(6.7f, false, 0, new Timer.TimerAction(this.EnableOver), this);


            return true;
        }

        /// <summary>
        /// 单个动画播放结果
        /// </summary>
        /// <param name="go"></param>
        /// <param name="tween"></param>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            switch (go.name)
            {
                // The lower sprite moves from x -637 to 637 along y -282, and the upper one moves
                // the opposite way along y 282, each over 8.7 s. Resetting before Play restarts
                // the tween from its from-position, so each strip sweeps across again every time
                // its tween finishes.
                case "WarningSpriteDown":
                    TweenPosition tp1 = tween as TweenPosition;
                    tp1.from = new Vector3(-637f, -282f, 0f);
                    tp1.to = new Vector3(637f, -282f, 0f);
                    tp1.duration = 8.7f;
                    tp1.ResetToBeginning();
                    tp1.Play(true);
                    break;
                case "WarningSpriteUp":
                    TweenPosition tp2 = tween as TweenPosition;
                    tp2.from = new Vector3(637f, 282f, 0f);
                    tp2.to = new Vector3(-637f, 282f, 0f);
                    tp2.duration = 8.7f;
                    tp2.ResetToBeginning();
                    tp2.Play(true);
                    break;
            }
        }
    }
}
