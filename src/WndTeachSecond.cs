/*
 * Shows a pointing finger, a dark overlay and one dialogue per guide position for a step-by-step
 * guide. FingerPos holds one local position per step, and OnOpen binds one dialogue widget per
 * entry, so the two stay the same length. ShowFingerPos(posindex) moves the finger, swaps the
 * dialogue and logs the step, while ShowFingerPos(_, false) hides all three. Opening hides the
 * combat window's prop effect if it is active, and closing turns it back on.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndTeachSecond : Window<WndTeachSecond>
    {
        UISprite mSpriteFinger;
        UISprite mSpriteBlack;
        UIWidget[] mWidgetDialogues;
        UIWidget mCurWidgetDialogues;
        UILabel mEquipID;
        UILabel mLevel;
        UISprite mIcon;
        UISprite mQuality;
        UILabel mStarLevel;


        /// <summary>
        /// Indexed by posindex, with 25 entries. Adding one needs a Widget_Dialogue with the next
        /// number in the prefab, because OnOpen looks one up for each entry.
        /// </summary>
        public static Vector3[] FingerPos = new Vector3[]{  
            new Vector3(364, 75),
            new Vector3(303, -302f),
            new Vector3(250f, -230f),
            new Vector3(-63f, -285), 
            new Vector3(-200f, -266),
            new Vector3(247.6f, -217), 
            new Vector3(57, -283),
            new Vector3(-185, -268),
            new Vector3(243, -231),
            new Vector3(42, -215),
            new Vector3(175, -277),
            new Vector3(-200f, -266), 
            new Vector3(247.6f, -217), 
            new Vector3(364, -141), 
            new Vector3(259, -240),
            new Vector3(-391f, -271),
            new Vector3(86f, -213),
            new Vector3(58, -299),
            new Vector3(340, -211),
            new Vector3(-36f, -308f),
            new Vector3(402, 28),
            new Vector3(-46, 69),
            new Vector3(259, -181),
            new Vector3(-233f, -94f),
            new Vector3(-26f, -94f),
        };

        public override string PrefabName
        {
            get
            {
                return "WndTeachSecond";
            }
        }

        /// <summary>
        /// These give other code access to the equipment labels and sprites bound in OnOpen; they
        /// are null before the window opens.
        /// </summary>
        public UILabel EquipID { get { return mEquipID; } }
        public UILabel Level { get { return mLevel; } }
        public UISprite Icon { get { return mIcon; } }
        public UISprite Quality { get { return mQuality; } }
        public UILabel StarLevel { get { return mStarLevel; } }

        protected override bool OnOpen()
        {
            mSpriteFinger = Sprite("Sprite_Finger");
            mSpriteFinger.gameObject.SetActive(false);
            mSpriteBlack = Sprite("Sprite_Black");
            mSpriteBlack.gameObject.SetActive(false);

            mWidgetDialogues = new UIWidget[FingerPos.Length];
            for (int i = 0; i < mWidgetDialogues.Length; i++)
            {
                mWidgetDialogues[i] = UWidget("Widget_Dialogue#" + i);
                mWidgetDialogues[i].gameObject.SetActive(false);
            }

            if (Window<WndCombat>.Exist && Window<WndCombat>.Instance.PropEffect.Active)
            {
                Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(false);
            }

            mEquipID = Label("Label_EquipID");
            mLevel = Label("Label_Level");
            mIcon = Sprite("Sprite_Icon");
            mQuality = Sprite("Sprite_Quality");
            mStarLevel = Label("Label_Star");

            return true;
        }

        /// <summary>
        /// The prop effect is switched on whenever the combat window exists, whether or not it was
        /// active before opening.
        /// </summary>
        protected override bool OnClose()
        {
            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(true);
            }

            return true;
        }

        /// <summary>
        /// posindex must lie within FingerPos; when active is false it is not read.
        /// </summary>
        public void ShowFingerPos(int posindex, bool active = true)
        {
            if (!active)
            {
                mSpriteFinger.gameObject.SetActive(false);
                mSpriteBlack.gameObject.SetActive(false);

                if (mCurWidgetDialogues != null)
                {
                    mCurWidgetDialogues.gameObject.SetActive(false);
                }
            }
            else
            {
                GoogleAnalyticsV4.getInstance().LogEvent("NewbieCourse", "NewbieCourse_" + posindex, "NewbieCourseStep", posindex);

                mSpriteFinger.gameObject.SetActive(true);
                mSpriteBlack.gameObject.SetActive(true);
                Vector3 udpos = new Vector3();
                udpos.x = FingerPos[posindex].x;
                // When both vertical anchors have targets and the same relative value, y is scaled
                // by (16/9)·(height/width): on 1920×1080 the factor is 1, and on 1024×768 it is
                // 16·768/(9·1024) ≈ 1.33, so -300 becomes -400.
                if (mWidgetDialogues[posindex].bottomAnchor.target && mWidgetDialogues[posindex].topAnchor.target && mWidgetDialogues[posindex].bottomAnchor.relative == mWidgetDialogues[posindex].topAnchor.relative)
                {
                    udpos.y = FingerPos[posindex].y * 16.0f * (float)Screen.height / (9.0f * (float)Screen.width);
                }
                else
                {
                    udpos.y = FingerPos[posindex].y;
                }
                mSpriteFinger.transform.localPosition = udpos;

                // Only the dialogue at posindex-1 is turned off, so this relies on indices
                // advancing by one; mCurWidgetDialogues records the shown one for the hide path.
                if (posindex > 0)
                {
                    mWidgetDialogues[posindex - 1].gameObject.SetActive(false);
                }

                mWidgetDialogues[posindex].gameObject.SetActive(true);
                mCurWidgetDialogues = mWidgetDialogues[posindex];

                //关闭非必要的UI3D模型
                if (Window<WndRole>.Exist)
                {
                    Window<WndRole>.Instance.ViewCamera.SetActive(false);
                }
                if (Window<WndWeapon>.Exist)
                {
                    Window<WndWeapon>.Instance.ViewCamera.SetActive(false);
                }
            }
        }
    }
}
