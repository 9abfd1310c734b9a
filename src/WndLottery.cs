/*
 * Runs the lottery window, which switches between a normal panel and a super panel and buys draws
 * through ShopManager, using the goods IDs held by LotteryManager. After a purchase with a
 * non-negative code, it refreshes the menu window's account display if that window exists.
 * FixUpdate advances a timer up to ShowTurnTime and then pauses it. The timer resumes when a scale
 * tween finishes. OnClose drops the widget references and resets the timer, so the next open
 * starts from zero.
 */
using UnityEngine;


namespace BeldeVia
{
    public class WndLottery : Window<WndLottery>
    {
        public override string PrefabName { get { return "WndLottery"; } }

        /// <summary>
        /// While this is true, FixUpdate adds elapsed time. It is cleared when the timer reaches
        /// ShowTurnTime, and set again by a finished scale tween or by closing the window.
        /// </summary>
        private bool mCanUpdate = true;
        private UIWidget mNormalWidget;
        private UIWidget mSuperWidget;

        private UILabel mNormalConsume;
        private UILabel mNormalFree;
        private UILabel mNormalFreeTime;

        private UILabel mSuperGetTimes;
        private UILabel mSuperOnceConsume;
        private UILabel mSuperFree;
        private UILabel mSuperTenConsume;
        private UILabel mSuperFreeTime;

        /// <summary>
        /// This is static, so every instance shares the same threshold in seconds.
        /// </summary>
        private static float ShowTurnTime = 3.0f;
        private float mCurTime = 0.0f;

        protected override bool OnOpen()
        {
            mNormalWidget = UWidget("Widget_Normal");
            mSuperWidget = UWidget("Widget_Super");

            mNormalConsume = Label("Label_NormalConsume");
            mNormalFree = Label("Label_NormalFree");
            mNormalFreeTime = Label("Label_NormalFreeTime");

            mSuperGetTimes = Label("Label_SuperGetTimes");
            mSuperOnceConsume = Label("Label_SuperOnceConsume");
            mSuperFree = Label("Label_SuperFree");
            mSuperTenConsume = Label("Label_SuperTenConsume");
            mSuperFreeTime = Label("Label_SuperFreeTime");

            SwitchLotteryWidget();

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch(go.name)
            {
                case "Button_Left":
                case "Button_Right":
                    SwitchLotteryWidget();
                    break;
                case "Button_NormalLottery":
                    // Each button buys a quantity of 1 of its own good. The ten-draw lottery is a
                    // separate good, not ten single draws.
                    Singleton<ShopManager>.Instance.BuyGood(Singleton<LotteryManager>.Instance.GoldSingleLottery.ID, 1, BuySuccess);
                    break;
                case "Button_SuperLotteryOnce":
                    Singleton<ShopManager>.Instance.BuyGood(Singleton<LotteryManager>.Instance.DiamondSingleLottery.ID, 1, BuySuccess);
                    break;
                case "Button_SuperLotteryTen":
                    Singleton<ShopManager>.Instance.BuyGood(Singleton<LotteryManager>.Instance.DiamondTenLottery.ID, 1, BuySuccess);
                    break;
                default:
                    break;
            }
        }

        protected override bool OnClose()
        {
            mNormalConsume = null;
            mNormalFree = null;
            mNormalFreeTime = null;
            mSuperGetTimes = null;
            mSuperOnceConsume = null;
            mSuperFree = null;
            mSuperTenConsume = null;
            mSuperFreeTime = null;
            mSuperWidget = null;
            mNormalWidget = null;
            mCurTime = 0.0f;
            mCanUpdate = true;
            return true;
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            if(tween is TweenPosition)
            {
                
            }
            else if (tween is TweenScale)
            {
                // Subtracting instead of zeroing keeps any overshoot. For example, a timer that
                // stopped at 3.2 resumes from 0.2.
                mCurTime -= ShowTurnTime;
                mCanUpdate = true;
            }
        }

        public void InidData()
        {
            
        }

        public void FixUpdate(float fTick)
        {
            if (!mCanUpdate)
                return;
            // With ticks of 0.5, the sixth call brings mCurTime to 3.0. That meets the threshold,
            // and accumulation stops until a reset.
            mCurTime += fTick;
            if (mCurTime >= ShowTurnTime)
                StartTweenPosition();
        }

        private void SwitchLotteryWidget()
        {
            // activeInHierarchy is also false when a parent object is inactive, and in that case
            // this code takes the else branch and shows the super panel.
            if (mSuperWidget.gameObject.activeInHierarchy)
            {
                mSuperWidget.gameObject.SetActive(false);
                mNormalWidget.gameObject.SetActive(true);
            }
            else
            {
                mNormalWidget.gameObject.SetActive(false);
                mSuperWidget.gameObject.SetActive(true);
            }
        }

        private void BuySuccess(VALLANIA.RETURN_CODE code)
        {
            // Any non-negative code counts as success. Negative codes change nothing.
            if (code >= 0)
            {
                if (Window<WndMenu>.Exist)
                    Window<WndMenu>.Instance.SetAccountDataShow();
            }
        }

        private void StartTweenPosition()
        {
            mCanUpdate = false;
        }
    }
}
