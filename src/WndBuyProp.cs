/*
 * Runs a quantity dialog for buying one shop item. InitData must be called after OnOpen, because
 * it writes to the labels OnOpen looks up; it stores the goods and resets the count to 1. The add
 * and subtract buttons keep the count between 1 and the lower of 999 and the goods' BuyCount. Both
 * buy buttons send the goods ID and count to ShopManager, and BuySuccess reports the result,
 * refreshes the menu and shop windows, then closes the dialog.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndBuyProp : Window<WndBuyProp>
    {
        #region Widget
        private UIButton mAddButton;
        private UIButton mSubButton;
        private UILabel mPropNameLabel;
        private UILabel mBuyNumLabel;
        /// <summary>
        /// Quantity to buy; InitData and the buttons keep it from 1 up to the lower of 999 and
        /// BuyCount.
        /// </summary>
        private int mBuyNum = 1;
        /// <summary>
        /// Set by InitData and set back to null by OnClose, so each opening needs a new InitData
        /// call.
        /// </summary>
        private ShopItem mGoods;
        #endregion

        public override string PrefabName
        {
            get { return "WndBuyProp"; }
        }

        protected override bool OnOpen()
        {
            mAddButton = UButton("Button_Add");
            mSubButton = UButton("Button_Sub");
            mPropNameLabel = Label("Label_Name");
            mBuyNumLabel = Label("Label_BuyNum");

            return true;
        }

        public void InitData(ShopItem goods)
        {
            mGoods = goods;
            mBuyNum = 1;
            // The count starts at 1, so subtract starts disabled.
            mPropNameLabel.text = mGoods.Name;
            mBuyNumLabel.text = mBuyNum.ToString();
            mSubButton.isEnabled = false;
            // When only one may be bought, add is disabled at once; for example, BuyCount 1 leaves
            // both buttons disabled.
            if(mBuyNum == mGoods.BuyCount)
            {
                mAddButton.isEnabled = false;
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Close and Cancel both close the dialog without buying.
                case "Button_Close":
                    Close();
                    break;
                case "Button_Cancel":
                    Close();
                    break;
                case "Button_BuyAll":
                    // Buy all and buy send the same request with the current count.
                    Singleton<ShopManager>.Instance.BuyGood(mGoods.ID, (uint)mBuyNum, BuySuccess);
                    break;
                case "Button_Buy":
                    Singleton<ShopManager>.Instance.BuyGood(mGoods.ID, (uint)mBuyNum, BuySuccess);
                    break;
                case "Button_Sub":
                    // The count never drops below 1, and reaching 1 disables subtract.
                    if(mBuyNum > 1)
                    {
                        mBuyNum--;
                    }
                    if (mBuyNum == 1)
                    {
                        mSubButton.isEnabled = false;
                    }
                    // Going below a cap enables add again; with BuyCount 3, subtracting from 3
                    // gives 2 and add is enabled.
                    if (mBuyNum < 999 && mBuyNum < mGoods.BuyCount)
                    {
                        mAddButton.isEnabled = true;
                    }
                    mBuyNumLabel.text = mBuyNum.ToString();
                    break;
                case "Button_Add":
                    // The count stops at 999, and add is disabled at BuyCount or 999; with
                    // BuyCount 3, adding from 2 gives 3 and add is disabled.
                    if (mBuyNum < 999)
                    {
                        mBuyNum++;
                    }
                    if (mBuyNum == mGoods.BuyCount || mBuyNum == 999)
                    {
                        mAddButton.isEnabled = false;
                    }
                    if (mBuyNum > 1)
                    {
                        mSubButton.isEnabled = true;
                    }
                    mBuyNumLabel.text = mBuyNum.ToString();
                    break;
            }
        }

        void BuySuccess(VALLANIA.RETURN_CODE code)
        {
            // Any return code at or above zero counts as success.
            if (code >= 0)
            {
                // The menu's account data is refreshed only when the menu exists.
                if (Window<WndMenu>.Exist)
                {
                    Window<WndMenu>.Instance.SetAccountDataShow();
                }
                // The message box is opened only if it does not exist yet, before its text is set.
                if (!Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Open(true);
                }
                // The message uses mGoods and mBuyNum, which must be read before Close, because
                // OnClose sets mGoods to null.
                Window<WndMsgBox>.Instance.SetMsg("恭喜！购买【" + mGoods.Name + "】x" + mBuyNum + "成功。", false);
                Window<WndMsgBox>.Instance.Show();
                // The shop list is refreshed on the "Button_Prop" page after a purchase.
                Window<WndShop>.Instance.UpdateData("Button_Prop");
            }
            else if(code == VALLANIA.RETURN_CODE.ERR_NOT_ENOUGH_DIAMOND)
            {
                // A diamond shortage opens the lack-diamond window instead of a message.
                Window<WndLackDiamond>.Instance.Open(true);
            }
            else
            {
                if (!Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Open(true);
                }
                Window<WndMsgBox>.Instance.SetMsg("购买失败。", false);
                Window<WndMsgBox>.Instance.Show();
            }
            // The dialog closes after every result, success or failure.
            Close();
        }

        protected override bool OnClose()
        {
            // Widget references are dropped; OnOpen looks them up again the next time the dialog
            // opens.
            mAddButton = null;
            mSubButton = null;
            mPropNameLabel = null;
            mBuyNumLabel = null;
            mGoods = null;
            return true;
        }
    }
}
