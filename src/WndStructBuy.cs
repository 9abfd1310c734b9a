/*
 * Runs a small confirm dialog for quick-buying either power or gold from ShopManager. OnOpen turns
 * off the joystick and OnClose turns it back on, so movement input is blocked while the dialog is
 * up. After opening, InitData chooses the mode and fills the price, amount and currency icon from
 * the matching quick item. The buy button calls the matching ShopManager purchase, and BuySuccess
 * reports the result in a message box or the lack-diamond window.
 */
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    public class WndStructBuy : Window<WndStructBuy>
    {
        private UILabel mConsumeLabel;
        private UILabel mGetLabel;

        private UISprite mConsumeTypeSprite;

        //默认为购买体力
        private bool mIsBuyPower = true;

        protected override bool OnOpen()
        {
            mConsumeLabel = Label("Label_Consume");
            mGetLabel = Label("Label_Get");

            mConsumeTypeSprite = Sprite("Sprite_ConsumeType");

            ///购买时屏蔽摇杆
            Singleton<InputManager>.Instance.EnableJoystick = false;

            return true;
        }

        public void InitData(bool isBuyPower)
        {
            mIsBuyPower = isBuyPower;

            BaseBuyableItem quickItem = null;
            if (mIsBuyPower)
            {
                quickItem = Singleton<ShopManager>.Instance.QuickHP;
                mConsumeTypeSprite.spriteName = "ui_gy_tl";
            }
            else
            {
                quickItem = Singleton<ShopManager>.Instance.QuickGold;
                mConsumeTypeSprite.spriteName = "ui_hud_js_jb";
            }

            // When the quick item is null, the labels keep their earlier text, although the sprite
            // has already been switched.
            if (quickItem == null)
                return;

            mConsumeLabel.text = quickItem.CurrentPrice.ToString();
            mGetLabel.text = quickItem.Number.ToString();
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Buy":
                    if (mIsBuyPower)
                    {
                        // Both purchases report back through BuySuccess; the dialog stays open
                        // whatever the result.
                        Singleton<ShopManager>.Instance.QuickBuyHP(BuySuccess);
                    }
                    else
                    {
                        Singleton<ShopManager>.Instance.QuickBuyGold(BuySuccess);
                    }
                    break;
                case "Button_Close":
                    Close();
                    break;
            }
        }

        private void BuySuccess(RETURN_CODE code)
        {
            if (code >= 0)
            {
                if (Window<WndMenu>.Exist)
                    Window<WndMenu>.Instance.SetAccountDataShow();

                if (!Window<WndMsgBox>.Exist)
                    Window<WndMsgBox>.Instance.Open(true);
                Window<WndMsgBox>.Instance.SetMsg("恭喜！购买成功。", false);
                Window<WndMsgBox>.Instance.Show();
            }
            else
            {
                // Missing diamonds opens the lack-diamond window instead of a message box.
                if (code == RETURN_CODE.ERR_NOT_ENOUGH_DIAMOND)
                {
                    Window<WndLackDiamond>.Instance.Open(true);
                }
                else
                {
                    if (!Window<WndMsgBox>.Exist)
                        Window<WndMsgBox>.Instance.Open(true);
                    Window<WndMsgBox>.Instance.SetMsg("购买失败。", false);
                    Window<WndMsgBox>.Instance.Show();
                }
            }
        }


        /// <summary>
        /// Restores the joystick that OnOpen disabled.
        /// </summary>
        protected override bool OnClose()
        {
            ///关闭窗口恢复摇杆操作
            Singleton<InputManager>.Instance.EnableJoystick = true;

            mConsumeLabel = null;
            mGetLabel = null;

            return true;
        }

        public override string PrefabName
        {
            get { return "WndStructBuy"; }
        }
    }
}
