/*
 * Shows one shop offer in a grid cell: currency icon, price, frame and item icons, a new or
 * recommended badge, bonus and base amounts, and a purchase-limit note. The note's text depends on
 * the refresh flag and the remaining buy count. InitGrid(ShopItem) fills and shows the cell and
 * keeps the goods for the buy button, while InitGrid(bool) only shows or hides it. Clicking the
 * buy button opens the buy window with the stored goods when they can be bought.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemShopPropGrid : WindowItem
    {
        #region member

            //consume the table type sprites
        private UISprite mConsumeTypeSprite;
        private UILabel mPrice;
        private UISprite mGoodsBoxBg;
        private UISprite mGoodsIcon;
        private UISprite mGoodNew;
        private UILabel mExtraGetNum;
        private UILabel mGetNum;
        private UILabel mLimitInfo;
        private ShopItem mGoods;
        #endregion

        #region property
        public override string PrefabName
        {
            get { return "ItemShopPropGrid"; }
        }
        #endregion

        #region method
        public ItemShopPropGrid(WindowBase owner, GameObject parent, string rename) : base(owner, parent, rename)
        {
            mConsumeTypeSprite = Sprite("Sprite_ConsumeType");
            mPrice = Label("Label_Price");
            mGoodsBoxBg = Sprite("Sprite_GoodsBg");
            mGoodsIcon = Sprite("Sprite_Icon");
            mGoodNew = Sprite("Sprite_New");
            mExtraGetNum = Label("Label_Extra");
            mGetNum = Label("Label_Get");
            mLimitInfo = Label("Label_LimitInfo");
        }
        public void InitGrid(ShopItem goods)
        {
            mGoods = goods;
            WndObject.SetActive(true);
            // Price types other than Diamond and Gold leave the currency sprite as it was.
            switch (goods.PriceType)
            {
                case BaseBuyableItem.CurrencyType.Diamond:
                    mConsumeTypeSprite.spriteName = "ui_gy_zs";
                    break;
                case BaseBuyableItem.CurrencyType.Gold:
                    mConsumeTypeSprite.spriteName = "ui_hud_js_jb";
                    break;
            }
            mPrice.text = goods.CurrentPrice.ToString();
            mGoodsBoxBg.spriteName = goods.FrameIcon;
            mGoodsIcon.spriteName = goods.Icon;
            // New takes precedence over recommended, and only the recommended case sets the badge
            // sprite before showing it.
            if (goods.IsNew)
            {
                mGoodNew.gameObject.SetActive(true);
            }
            else if(goods.IsRecommended)
            {
                mGoodNew.spriteName = "ui_gy_new";
                mGoodNew.gameObject.SetActive(true);
            }
            else
            {
                mGoodNew.gameObject.SetActive(false);
            }
            mExtraGetNum.text = goods.PresentedNum.ToString();
            mGetNum.text = goods.Number.ToString();
            // RefreshFlag 0 with buys left shows a total limit, and RefreshFlag 1 with buys left
            // shows today's limit. RefreshFlag 1 with none left shows sold out. Any other
            // combination, such as flag 0 with no buys left, hides the whole cell even though it
            // was activated above.
            if (goods.Good.RefreshFlag == 0 && goods.BuyCount > 0)//purchase limit 
            {
                mLimitInfo.gameObject.SetActive(true);
                mLimitInfo.text = "(限购" + GetChineseByNum(goods.BuyCount) + "次)";
            }
            else if (goods.Good.RefreshFlag == 1 && goods.BuyCount > 0)//date limit 
            {
                mLimitInfo.gameObject.SetActive(true);
                mLimitInfo.text = "(今日可购" + GetChineseByNum(goods.BuyCount) + "次)";
            }
            else if (goods.Good.RefreshFlag == 1 && goods.BuyCount == 0)//has be sold 
            {
                mLimitInfo.gameObject.SetActive(true);
                mLimitInfo.text = "已售完";
            }
            else//can't see 
            {
                WndObject.SetActive(false);
            }
        }

        /// <summary>
        /// Used for slots with no goods; mGoods keeps whatever goods were set before.
        /// </summary>
        public void InitGrid(bool show)
        {
            WndObject.SetActive(show);
        }

        //button events
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Buy": //to buy the button
                    // CanBuy gates the buy window, which is opened first and then given the goods.
                    if(mGoods.CanBuy)
                    {
                        Window<WndBuyProp>.Instance.Open(true);
                        Window<WndBuyProp>.Instance.InitData(mGoods);
                    }
                    break;
            }
        }
        #endregion
        protected override void OnDestroy()
        {
            mConsumeTypeSprite = null;
            mPrice = null;
            mGoodsBoxBg = null;
            mGoodsIcon = null;
            mGoodNew = null;
            mExtraGetNum = null;
            mGetNum = null;
            mLimitInfo = null;
            mGoods = null;
        }
        /// <summary>
        /// Maps 0 to 10 to a single Chinese numeral character. Any larger count returns an empty
        /// string, so the limit text then shows no number.
        /// </summary>
        private string GetChineseByNum(uint num)
        {
            string str = string.Empty;
            switch (num)
            {
                case 0:
                    str="零";
                    break;
                case 1:
                    str="一";
                    break;
                case 2:
                    str="二";
                    break;
                case 3:
                    str="三";
                    break;
                case 4:
                    str="四";
                    break;
                case 5:
                    str="五";
                    break;
                case 6:
                    str="六";
                    break;
                case 7:
                    str="七";
                    break;
                case 8:
                    str="八";
                    break;
                case 9:
                    str="九";
                    break;
                case 10:
                    str="十";
                    break;

            }
            return str;
        }
    }
}
