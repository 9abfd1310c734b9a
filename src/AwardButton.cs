/*
 * Wraps one numbered award button in a window. The constructor looks up its button, time label,
 * description label and effect object by index. The state method then shows either a formatted
 * countdown, or, at time zero, a localized description with the effect visible.
 */
using UnityEngine;

namespace BeldeVia
{
    public class AwardButton
    {
        private UIButton mButton_Award;
        private UILabel mLabel_Time;

		private UILabel mLabel_Describe;
		private GameObject mEffect;

        /// <summary>
        /// Each child name gets "#" and the index appended, so index 2 looks up "Button_Award#2".
        /// The effect is searched for under the button's own transform.
        /// </summary>
        public AwardButton(WindowBase window, int index)
        {
            mButton_Award = window.UButton("Button_Award#"+index);
            mLabel_Time = window.Label("Label_Time#"+index);
			mLabel_Describe = window.Label ("Label_Describe#" + index);
			mEffect = Helper.Find (mButton_Award.transform, "effect_ui_libao",false).gameObject;
        }

        /// <summary>
        /// hide takes priority over time. With time 0, the time label is hidden and the effect
        /// shown. Any other value writes the formatted time and hides the effect.
        /// </summary>
        public void SetAwardButtonState(bool hide, int time = 0)
        {
            if (hide)
            {
                mButton_Award.gameObject.SetActive(false);
            }
            else
            {
                mButton_Award.gameObject.SetActive(true);
                if (time == 0)
				{
					mLabel_Time.gameObject.SetActive (false);
					mLabel_Describe.text = Localization.Get ("1020020");
					mEffect.SetActive (true);
                }
                else
                {
                    mLabel_Time.text = UIHelper.FormatTime(time);
					mEffect.SetActive (false);
                }
            }
        }

        public void UpdateAwardTime(int time)
        {
            mLabel_Time.text = UIHelper.FormatTime(time);
        }
    }
}
