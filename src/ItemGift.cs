/*
 * Builds one selectable gift-bag entry from a GIFTBAG config row: the constructor fills the two
 * caller-supplied price labels and the localized name, and SetItemGiftState swaps between checked
 * and unchecked art. Checking an entry also updates its owning WndGift, which keeps one checked
 * entry by having the new one uncheck the previous one before taking its place.
 */
using Config;
using UnityEngine;

namespace BeldeVia
{
    public class ItemGift : WindowItem
    {
        UIButton mButtonGift;
        UISprite mSpriteIcon;
        UILabel mLabelText;
        UILabel mSourcePriceLabel;
        UILabel mCurrentPriceLabel;

        BeldeVia.Deploy.GIFTBAG mGiftBag;
        public ItemGift(WindowBase owner, GameObject parent, string rename, UILabel spLabel, UILabel cpLabel, BeldeVia.Deploy.GIFTBAG giftBag)
            : base(owner, parent, rename) 
        {
            mGiftBag = giftBag;
            mSourcePriceLabel = spLabel;
            mCurrentPriceLabel = cpLabel;

            // A price of zero hides its label instead of showing "0"; the current price below
            // follows the same rule.
            if (giftBag.OriginalPrice == 0)
            {
                mSourcePriceLabel.gameObject.SetActive(false);
            }
            else
            {
                mSourcePriceLabel.gameObject.SetActive(true);
                mSourcePriceLabel.text = giftBag.OriginalPrice.ToString();
            }
            if (giftBag.Price == 0)
            {
                mCurrentPriceLabel.gameObject.SetActive(false);
            }
            else
            {
                mCurrentPriceLabel.gameObject.SetActive(true);
                mCurrentPriceLabel.text = giftBag.Price.ToString();
            }
            mButtonGift = UButton("Button_Gift");
            mSpriteIcon = Sprite("Sprite_Icon");
            mLabelText = Label("Label_Text");
            mLabelText.text = Localization.Get(mGiftBag.Name);
        }
        public override string PrefabName
        {
            get { return "ItemGift"; }
        }
        public void SetItemGiftState(bool onCheck)
        {
            // The unchecked branch changes only this item's visuals and never the window, so the
            // call from the checked branch on the previous item cannot loop back here.
            if (!onCheck)
            {
                UIHelper.SetButtonSprite(mButtonGift, mGiftBag.NotCheckedBg);
                mSpriteIcon.spriteName = mGiftBag.NotCheckedIcon;
                mSpriteIcon.MakePixelPerfect();

            }
            else
			{
				UIHelper.SetButtonSprite(mButtonGift, mGiftBag.CheckedBg);
				mSpriteIcon.spriteName = mGiftBag.CheckedIcon;
                mSpriteIcon.MakePixelPerfect();
				var wndGift = mParentWindow as WndGift;
				if (wndGift != null)
                {
					if (wndGift.CurCheckGiftBag != null)
                    {
						// The previous entry is unchecked before CurCheckGiftBag is replaced;
						// reversing these steps would leave the old entry highlighted.
						wndGift.CurCheckGiftBag.SetItemGiftState(false);
					}
					wndGift.CurCheckGiftBag = this;
                    wndGift.SetGiftBagTexture(mGiftBag.Name);
				}              
			}
        }
        protected override void OnClicked(GameObject go)
        {
            // Any click on the item selects it unless it is already the current one; the sound
            // below plays only when the clicked object is the gift button.
            if (Window<WndGift>.Instance.CurCheckGiftBag != this)
            {
                SetItemGiftState(true);
            }
            switch (go.name)
            {
                case "Button_Gift":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Press", AudioCategory.Effect);
                    break;
            }
        }
    }
}
