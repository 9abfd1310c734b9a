/*
 * Numeric picker window. InitPanel sets the title, button text, range, callback and starting
 * value. Typing and the subtract, add and max buttons all go through UpdateResultVal, which clamps
 * resultVal to the range and writes it back to the input. The action button passes the final
 * resultVal to the callback and hides the window.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class WndSelectNum : Window<WndSelectNum>
    {
        private Action<int> onActionBtnClick;
        private UILabel mLabel_title;
        private UILabel mLabel_desc;
        private UIInput mInput_num;
        private UILabel mButton_btnaction;

        private int resultVal;
        private int minVal;
        private int maxVal = 99;

        public override string PrefabName
        {
            get
            {
                return "WndSelectNum";
            }
        }

        protected override bool OnOpen()
        {
            this.mLabel_title = Label("Label_title");
            this.mInput_num = Input("Input_num");
            this.mButton_btnaction = Label("Label_btnaction");
            EventDelegate.Add(this.mInput_num.onChange, OnValueChanged);
            return base.OnOpen();
        }

        /// <summary>
        /// Text that does not parse as an int, such as an empty field or "abc", resets the value to
        /// minVal. Parsed text is forced in and then clamped, so typing 150 with a range of 0–99
        /// shows 99.
        /// </summary>
        void OnValueChanged()
        {
            var curText = this.mInput_num.value;
            int curNumVal = 0;
            if (int.TryParse(curText, out curNumVal))
                UpdateResultVal(curNumVal, true);
            else
                UpdateResultVal(this.minVal, true);
        }

        protected override bool OnClose()
        {
            EventDelegate.Remove(this.mInput_num.onChange, OnValueChanged);
            return base.OnClose();
        }

        protected override bool OnShow()
        {
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_subtract":
                    UpdateResultVal(-1);
                    break;
                case "Button_add":
                    UpdateResultVal(1);
                    break;
                case "Button_max":
                    UpdateResultVal(maxVal, true);
                    break;
                case "Button_action":
                    if (onActionBtnClick != null)
                    {
                        onActionBtnClick(resultVal);
                    }
                    Hide();
                    break;
                case "Button_close":
                    Hide();
                    break;
            }
        }

        /// <summary>
        /// Unless foreUpdate is set, val is added as a step; with foreUpdate it replaces the
        /// current value. The result is clamped minimum first and maximum second, so if minVal
        /// exceeds maxVal the value ends at maxVal. Example: with resultVal 98 and maxVal 99, two
        /// add clicks give 99, then 100, which is clamped back to 99.
        /// </summary>
        private void UpdateResultVal(int val, bool foreUpdate = false)
        {
            this.resultVal += val;
            if (foreUpdate) this.resultVal = val;

            if (this.minVal > this.resultVal)
                this.resultVal = this.minVal;
            if (this.maxVal < this.resultVal)
                this.resultVal = this.maxVal;

            this.mInput_num.value = this.resultVal.ToString();
        }

        /// <summary>
        /// Needs OnOpen to have run first, because the title and button labels are looked up there.
        /// The range is stored before the default is applied, so the default is clamped against the
        /// new limits.
        /// </summary>
        public void InitPanel(string panelTitle, string btnTitle, Action<int> action, int minVal = 0, int maxVal = 99, int defaultVal = 0)
        {
            this.mLabel_title.text = panelTitle;
            this.mButton_btnaction.text = btnTitle;
            this.minVal = minVal;
            this.maxVal = maxVal;
            this.onActionBtnClick = action;
            // 这里不是直接赋值，有些还有判断 如控制 resultVal
            UpdateResultVal(defaultVal, true);
        }
    }
}
