using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// After a level was given up: a short guide to strengthening a weapon. Step 1 points to
    /// the weapon window, step 2 (the upgrade window opened) to the upgrade button, step 3 (a
    /// weapon upgraded) ends the guide.
    /// </summary>
    public class WndPromote : Window<WndPromote>
    {
        static readonly string[] mGuideTexts =
        {
            "Your weapons are too weak for this level. Tap Weapon to strengthen them.",
            "Tap Upgrade to raise the weapon's level.",
            "Weapon upgraded. Try the level again!",
        };

        UILabel mLabelGuide;
        int mStep;

        public override string PrefabName
        {
            get { return "WndPromote"; }
        }

        protected override bool OnOpen()
        {
            // The give-up is answered once.
            Data.Global.GiveUp = false;
            mLabelGuide = Label("Label_Guide");
            mStep = 0;
            LaunchGuide(1);
            return true;
        }

        /// <summary>
        /// Moves the guide to step (1..3); earlier steps are ignored.
        /// </summary>
        public void LaunchGuide(int step)
        {
            if (step <= mStep || step > mGuideTexts.Length)
            {
                return;
            }
            mStep = step;
            if (mLabelGuide != null)
            {
                mLabelGuide.text = mGuideTexts[step - 1];
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_PromoteClose":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Close();
                    break;
            }
        }
    }
}
