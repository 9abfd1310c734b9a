/*
 * Shows a short prompt text whose widget plays a scale tween and an alpha tween, and closes the
 * window when the alpha tween ends. OnOpen caches the label and both tweens from the prompt
 * widget, so LabelPrompt and ReastTween only work after the window has opened.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndCostPrompt : Window<WndCostPrompt>
    {
        /// <summary>
         /// prefab name.
         /// </summary>
        public override string PrefabName
        {
            get { return "WndCostPrompt"; }
        }

        UILabel mLabelPrompt;      
        public UILabel LabelPrompt
        {
            get { return mLabelPrompt; }
            set { mLabelPrompt = value; }
        }

        TweenScale mPromptScaleTween;
        TweenAlpha mPromptAlphaTween;

        /// <summary>
        /// when window is loaded.
        /// </summary>
        protected override bool OnOpen()
        {
            UIWidget widget = UWidget("Widget_Prompt");
            mLabelPrompt = Label("Label_Prompt");

            mPromptScaleTween = widget.gameObject.GetComponent<TweenScale>();
            mPromptAlphaTween = widget.gameObject.GetComponent<TweenAlpha>();

            return true;
        }

        /// <summary>
        /// Only the end of the alpha tween closes the window. The scale tween ending does nothing,
        /// so the alpha tween's length decides how long the prompt stays up.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            if(tween == mPromptAlphaTween)
            {
                Close();
            }
        }

        public void ReastTween()
        {
            UIHelper.ActionTween(mPromptScaleTween);
            UIHelper.ActionTween(mPromptAlphaTween);
        }
    }
}
