/*
 * Message box window that shows a tip text with either an Ok/Cancel pair or a single Back button.
 * Callers set the text with SetMsg, optionally fill OkParam or CancelParam, and assign the Ok or
 * Cancel delegate. A click on a button whose delegate is set runs it with that list's items as
 * arguments, then clears both delegates and both lists. Every click ends by hiding the window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndMsgBox : Window<WndMsgBox>
    {
        private UILabel mLabelTips;
        private UIButton mButtonCancel;
        private UIButton mButtonOk;
        private UIButton mButtonBack;

        /// <summary>
        /// Nothing empties these lists except an Ok or Cancel click with a delegate set, and
        /// OnClose does not clear them. Values added earlier are still passed on the next such
        /// click.
        /// </summary>
        private List<object> mOkParamList = new List<object>(); 
        private List<object> mCancelParamList = new List<object>(); 
        public List<object> OkParam { get { return mOkParamList; } }
        public List<object> CancelParam { get { return mCancelParamList; } }

        /// <summary>
        /// onebutton true leaves only Back visible. False shows Ok and Cancel and hides Back.
        /// </summary>
        public void SetMsg(string text, bool onebutton = false)
        {
            mLabelTips.text = text;
            if (onebutton)
            {
                mButtonOk.gameObject.SetActive(false);
                mButtonCancel.gameObject.SetActive(false);
                mButtonBack.gameObject.SetActive(true);
            }
            else
            {
                mButtonOk.gameObject.SetActive(true);
                mButtonCancel.gameObject.SetActive(true);
                mButtonBack.gameObject.SetActive(false);
            }
        }

        public delegate void  OkCancelDelegate(params object[] param);
        public OkCancelDelegate Ok {get;set;}
        public OkCancelDelegate Cancel { get; set; }

        public override string PrefabName
        {
            get { return "WndMsgBox"; }
        }

        protected override bool OnOpen()
        {
            base.OnOpen();

            mLabelTips = Label("Label_Tips");

            mButtonBack = UButton("Button_Back");
            mButtonCancel = UButton("Button_Cancel");
            mButtonOk = UButton("Button_Ok");

            return true;
        }

        protected override bool OnClose()
        {
            mLabelTips = null;

            return base.OnClose();
        }

        /// <summary>
        /// The other side's delegate and list are cleared before the chosen delegate runs, and its
        /// own only after it returns. A callback may therefore assign the opposite delegate for a
        /// follow-up dialog, but anything it sets on its own side is discarded. Back, or a button
        /// whose delegate is null, only hides the window.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch(go.name)
            {
                case "Button_Ok":
                    if (Ok != null)
                    {
                        mCancelParamList.Clear();
                        Cancel = null;
                        Ok(mOkParamList.ToArray());
                        mOkParamList.Clear();
                        Ok = null;
                    }
                    break;
                case "Button_Cancel":
                    if (Cancel != null)
                    {
                        mOkParamList.Clear();
                        Ok = null;
                        Cancel(mCancelParamList.ToArray());
                        mCancelParamList.Clear();
                        Cancel = null;
                        // Only the Cancel path also closes the weapon reload window, and only if
                        // one currently exists.
                        if (Window<WndWeaponReload>.Exist)
                        {
                            Window<WndWeaponReload>.Instance.Close();
                        }
                    }
                    break;
            }
            Hide();
        }
    }
}
