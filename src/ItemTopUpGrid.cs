/*
 * Shows one buyable top-up cell. InitGrid(ShopItem) activates the cell, stores the goods ID and
 * fills in the count, price, purchase-limit text, frame, icon, badge and bonus count.
 * InitGrid(bool) only changes visibility. The buy button asks ShopManager to buy one unit of the
 * stored ID. When the returned code is not negative, the callback refreshes the menu's account
 * display if the menu exists and then updates the top-up window.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 充值界面具体物品表现物体
    /// </summary>
    public class ItemTopUpGrid : WindowItem
    {
        /// <summary>
        /// The goods ID that the buy button sends; InitGrid(ShopItem) sets it.
        /// </summary>
        private string mID = string.Empty;
        private UILabel mPrice = null;
        private UISprite mGoodsBoxBg = null;
        private UISprite mGoodsIcon = null;
        private UISprite mGoodNew = null;
        private UILabel mExtraGetNum = null;
        private UILabel mGetNum = null;
        private UILabel mLimitInfo = null;

        /// <summary>
        /// 充值界面的物品
        /// </summary>
        /// <param name="parent">父物体</param>
        /// <param name="rename">物体名字</param>
        public ItemTopUpGrid(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mPrice = Label("Label_Price");
            mGoodsBoxBg = Sprite("Sprite_GoodsBg");
            mGoodsIcon = Sprite("Sprite_Icon");
            mGoodNew = Sprite("Sprite_New");
            mExtraGetNum = Label("Label_Extra");
            mGetNum = Label("Label_Get");
            mLimitInfo = Label("Label_LimitInfo");
        }

        /// <summary>
        /// 充值界面物品的预置体名字
        /// </summary>
        public override string PrefabName
        {
            get { return "ItemTopUpGrid"; }
        }

        /// <summary>
        /// 初始化物品格子
        /// </summary>
        public void InitGrid(ShopItem goods)
        {
            // The cell is activated first, because a cell hidden by InitGrid(false) can be reused
            // for real goods.
            this.WndObject.SetActive(true);
            mID = goods.ID;
            mGetNum.text = goods.Number.ToString();
            mPrice.text = goods.CurrentPrice.ToString();
            // The limit label is shown only when BuyCount is positive; for example, 3 becomes
            // "限购三次".
            if (goods.BuyCount > 0)
            {
                mLimitInfo.gameObject.SetActive(true);
                mLimitInfo.text = "限购" + GetChineseByNum(goods.BuyCount) + "次";
            }
            else
            {
                mLimitInfo.gameObject.SetActive(false);
            }
            mGoodsBoxBg.spriteName = goods.FrameIcon;
            mGoodsIcon.spriteName = goods.Icon;
            // IsNew shows the badge with whatever sprite it has at that moment. Only the
            // recommended branch replaces the sprite name before showing the badge, and IsNew
            // takes priority when both flags are set.
            if (goods.IsNew)
            {
                mGoodNew.gameObject.SetActive(true);
            }
            else
            {
                if (goods.IsRecommended)
                {
                    mGoodNew.spriteName = "ui_gy_new";
                    mGoodNew.gameObject.SetActive(true);
                }
                else
                {
                    mGoodNew.gameObject.SetActive(false);
                }
            }
            mExtraGetNum.text = goods.PresentedNum.ToString();
        }

        /// <summary>
        /// Only shows or hides the cell and leaves its data and mID as they were.
        /// </summary>
        public void InitGrid(bool show)
        {
            this.WndObject.SetActive(show);
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Buy":
                    // Always buys exactly one unit, and BuySuccess handles the result.
                    ShopManager.Instance.BuyGood(mID, 1, BuySuccess);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Drops the widget references after the cell is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            mPrice = null;
            mGoodsBoxBg = null;
            mGoodsIcon = null;
            mGoodNew = null;
            mExtraGetNum = null;
            mGetNum = null;
            mLimitInfo = null;
        }

        private void BuySuccess(VALLANIA.RETURN_CODE code)
        {
            // Any non-negative code counts as success; a negative code changes nothing on screen.
            if (code >= 0)
            {
                // The menu is refreshed only if it exists, but the top-up window below is updated
                // without that check.
                if (Window<WndMenu>.Exist)
                {
                    Window<WndMenu>.Instance.SetAccountDataShow();
                }
                Window<WndTopUp>.Instance.UpdateData();
            }
        }

        /// <summary>
        /// Only the numbers 0 to 10 have a numeral here; any other value returns string.Empty.
        /// </summary>
        private string GetChineseByNum(uint num)
        {
            string str = string.Empty;
            switch (num)
            {
                case 0 : str ="零"; break;
                case 1 : str = "一"; break;
                case 2 : str = "二"; break;
                case 3 : str = "三"; break;
                case 4 : str = "四"; break;
                case 5 : str = "五"; break;
                case 6 : str = "六"; break;
                case 7 : str = "七"; break;
                case 8 : str = "八"; break;
                case 9 : str = "九"; break;
                case 10: str = "十"; break;
            }
            return str;
        }
    }
}
