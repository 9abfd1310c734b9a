using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The loading overlay: a progress bar with its percentage, and a tip shown while a level
    /// loads.
    /// </summary>
    public class WndLoading : Window<WndLoading>
    {
        UIProgressBar mProgressBar;
        UILabel mLabelProgress;
        UILabel mLabelTip;

        float mProgress;
        bool mRollTip;

        public override string PrefabName
        {
            get { return "WndLoading"; }
        }

        /// <summary>
        /// 0..1 (a little over 1 is shown as full); kept when set before the window opens.
        /// </summary>
        public float Progress
        {
            set
            {
                mProgress = Mathf.Clamp01(value);
                SetProgressShow();
            }
        }

        /// <summary>
        /// Shows or hides the tip; it is hidden again when the window hides.
        /// </summary>
        public void SetRollTip(bool roll)
        {
            mRollTip = roll;
            if (mLabelTip != null)
            {
                mLabelTip.gameObject.SetActive(roll);
            }
        }

        protected override bool OnOpen()
        {
            mProgressBar = Progressbar("ProgressBar_Loading");
            mLabelProgress = Label("Label_Progress");
            mLabelTip = Label("Label_Tip");
            SetRollTip(mRollTip);
            SetProgressShow();
            return true;
        }

        protected override bool OnShow()
        {
            // Each load starts from an empty bar.
            Progress = 0f;
            SetRollTip(mRollTip);
            return true;
        }

        protected override bool OnHide()
        {
            SetRollTip(false);
            return true;
        }

        protected override bool OnClose()
        {
            mProgressBar = null;
            mLabelProgress = null;
            mLabelTip = null;
            return true;
        }

        void SetProgressShow()
        {
            if (mProgressBar != null)
            {
                mProgressBar.value = mProgress;
            }
            if (mLabelProgress != null)
            {
                mLabelProgress.text = Mathf.RoundToInt(mProgress * 100f) + "%";
            }
        }
    }
}
