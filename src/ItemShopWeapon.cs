/*
 * Fills one weapon entry of a shop window from a ShopItem and handles buying it. The constructor
 * caches each child widget by name, stores the goods and calls SetInfo. ResetGoods lets a scrolled
 * list reuse the same entry for other goods by swapping mGoods and calling SetInfo again. A click
 * sends a buy request for one unit through ShopManager, and BuySuccess turns the returned code
 * into a message box, the diamond shortage window or a failure message. OnDestroy drops every
 * cached reference.
 */
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    public class ItemShopWeapon : WindowItem
    {
        UISprite mNameBgSprite = null;
        UILabel mNameLabel = null;
        UISprite mStarSprite = null;
        UISprite mDiscountSprite = null;
        UILabel mDiscountLabel = null;
        UILabel mBaiFenHaoLabel = null;
        UILabel mOldPriceNameLabel = null;
        UILabel mOldPriceLabel = null;
        UISprite mRedLineSprite = null;
        UILabel mNowPriceNameLabel = null;
        UILabel mNowPriceLabel = null;
        UIButton mBuyButton = null;
        UILabel mConsumeLabel = null;
        UISprite mSelaInfo = null;
        /// <summary>
        /// Goods on display; SetInfo, OnClicked and BuySuccess all read it, so it must be set
        /// before any of them runs.
        /// </summary>
        ShopItem mGoods = null;

        public override string PrefabName
        {
            get
            {
                return "ItemShopWeapon";
            }
        }

        public ItemShopWeapon(WindowBase owner, GameObject parent, string rename, int gridNum, ShopItem goods, int startIndex) :
            base(owner, parent, rename)
        {
            mNameBgSprite = Sprite("Sprite_NameBg");
            mNameLabel = Label("Label_Name");
            mStarSprite = Sprite("Sprite_Star");
            mDiscountSprite = Sprite("Sprite_Discount");
            mDiscountLabel = Label("Label_Discount");
            mBaiFenHaoLabel = Label("Label_BaiFenHao");
            mOldPriceNameLabel = Label("Label_OldPriceName");
            mOldPriceLabel = Label("Label_OldPrice");
            mRedLineSprite = Sprite("Sprite_RedLine");
            mNowPriceNameLabel = Label("Label_NowPriceName");
            mNowPriceLabel = Label("Label_NowPrice");
            mBuyButton = UButton("Button_Buy");
            mConsumeLabel = Label("Label_Consume");
            mSelaInfo = Sprite("Sprite_SaleInfo");
            mGoods = goods;
            SetInfo();
        }

        /// <summary>
        /// Rebinds the entry to the goods scrolled to.
        /// </summary>
        public void ResetGoods(ShopItem goods)
        {
            mGoods = goods;
            SetInfo();
        }

        protected override void OnClicked(GameObject go)
        {
            // Quantity is fixed at one, which matches the x1 in the success message; the outcome
            // arrives later through BuySuccess.
            Singleton<ShopManager>.Instance.BuyGood(mGoods.ID,1, BuySuccess);
      
        }
        protected override void OnDestroy()
        {
            mNameBgSprite = null;
            mNameLabel = null;
            mStarSprite = null;
            mDiscountSprite = null;
            mDiscountLabel = null;
            mBaiFenHaoLabel = null;
            mOldPriceNameLabel = null;
            mOldPriceLabel = null;
            mRedLineSprite = null;
            mNowPriceNameLabel = null;
            mNowPriceLabel = null;
            mBuyButton = null;
            mConsumeLabel = null;
            mSelaInfo = null;
            mGoods = null;
        }

        /// <summary>
        /// Marks goods that can no longer be bought: the discount and strike-through parts turn
        /// grey, the price texts turn black, and the buy button is disabled.
        /// </summary>
        private void SetShopGray()
        {

            mDiscountSprite.color = Color.grey;
            mDiscountLabel.color = Color.gray;
            mBaiFenHaoLabel.color =Color.grey;
            mOldPriceNameLabel.color = Color.black;
            mOldPriceLabel.color = Color.black;
            mRedLineSprite.color = Color.grey;
            mNowPriceNameLabel.color = Color.black;
            mNowPriceLabel.color = Color.black;
            mBuyButton.isEnabled = false;

        }

        void BuySuccess(RETURN_CODE code)
        {
            // Non-negative codes count as success. The menu's account display is refreshed only if
            // that window exists, and the model viewer for WndShopWeapon is hidden before the
            // message box appears.
            if (code >= 0)
            {
                if (Window<WndMenu>.Exist)
                {
                    Window<WndMenu>.Instance.SetAccountDataShow();
                }
                Singleton<ModelViewer>.Instance.Hide("WndShopWeapon");
                // The message box is opened only when it does not exist yet; after that it is
                // reused for the text and callbacks.
                if (!Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Open();
                }
                Window<WndMsgBox>.Instance.SetMsg("恭喜！购买【" + mGoods.weaponEntity.Name + "】x1成功。");
                // Ok and Cancel both reload the shop's weapon tab, so the list reflects the
                // purchase however the box is closed.
                Window<WndMsgBox>.Instance.Ok = (obj) =>
                {
                    Window<WndShop>.Instance.UpdateData("Button_Weapon");
                };
                Window<WndMsgBox>.Instance.Cancel = (obj) =>
                {
                    Window<WndShop>.Instance.UpdateData("Button_Weapon");
                };
                Window<WndMsgBox>.Instance.Show();
            }
            else if(code == RETURN_CODE.ERR_NOT_ENOUGH_DIAMOND)
            {
                Window<WndLackDiamond>.Instance.Open();
            }
            else
            {
                if (!Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Open();
                }
                Window<WndMsgBox>.Instance.SetMsg("购买失败。");
                Window<WndMsgBox>.Instance.Show();
            }
           
        }
        void SetInfo()
        {
            WeaponDataEntity mWeaponDataEntity = mGoods.weaponEntity;
            // Quality is offset by one in the sprite name: a Quality of 0 selects ui_zp_name_1,
            // and 2 selects ui_zp_name_3.
            mNameBgSprite.spriteName = "ui_zp_name_" + ((int)mWeaponDataEntity.Quality + 1);
            mNameLabel.text = mWeaponDataEntity.Name;
            mStarSprite = Sprite("Sprite_Star");
            // The star sprite name follows StarLevel directly. MakePixelPerfect then resizes the
            // sprite to fit the newly chosen image.
            mStarSprite.spriteName = "ui_zp_wq_xj_" + mWeaponDataEntity.StarLevel;
            mStarSprite.MakePixelPerfect();
            // The discount is shown multiplied by ten, so a Discount of 0.8 would display as 8.
            mDiscountLabel.text = (mGoods.Discount * 10).ToString();
            mOldPriceLabel.text = mGoods.OriginalPrice.ToString();
            mNowPriceLabel.text = mGoods.CurrentPrice.ToString();
            // The consume label repeats the current price.
            mConsumeLabel.text = mGoods.CurrentPrice.ToString();
            // A BuyCount above zero keeps the entry buyable and hides the mSelaInfo sprite. Zero
            // or less greys the entry out through SetShopGray and shows that sprite.
            if(mGoods.BuyCount>0)
            {
                mBuyButton.isEnabled = true;
                mSelaInfo.gameObject.SetActive(false);
            }
            else
            {
                SetShopGray();
                mSelaInfo.gameObject.SetActive(true);
            }
        }
    }
}
