/*
 * Shows a short popup with a localized caption, a value and a coloured increase, and closes itself
 * when its fade tween ends. OnOpen must run before SetContext, because SetContext uses the label
 * and widget that OnOpen binds.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndFightPointUp : Window<WndFightPointUp>
    {
        UILabel mLabelContext;
        UIWidget mWidgetFightpointUp;

        public override string PrefabName
        {
            get { return "WndFightPointUp"; }
        }

        protected override bool OnOpen()
        {
            mLabelContext = Label("Label_Context");

            mWidgetFightpointUp = UWidget("Widget_FightPointUp");

            return true;
        }

        public void SetContext(uint rf, uint add)
        {
            // The colour tag wraps only the "+add" part and "[-]" ends it. For example, rf 1200
            // and add 35 give "<caption>:1200+35" with only "+35" coloured. Resetting the tween
            // first lets a repeat call replay the fade from its start.
            mLabelContext.text = string.Format("{0}:{1}[14F701FF]+{2}[-]", Localization.Get("1020030"), rf, add);

            mWidgetFightpointUp.GetComponent<TweenAlpha>().ResetToBeginning();
            mWidgetFightpointUp.GetComponent<TweenAlpha>().PlayForward();
        }

		protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			// Only the fade on Widget_FightPointUp closes the window; other tweens that finish are
			// ignored.
			if (go.name == "Widget_FightPointUp")
			{
				Close();
			}
		}
    }
}
