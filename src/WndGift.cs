/*
 * Lists the configured gift bags as scrollable entries and lets the player buy one, either through
 * payment options or with diamonds. After a purchase it grants the contents and shows them in a
 * reward popup. OnOpen builds one ItemGift per bag in the order of GameDataManager.GiftBags and
 * pairs each bag with a preview texture at the same index. It hides bags already bought and passes
 * true to SetItemGiftState only for the first unbought bag. A Buy button click stores the bag
 * index in mCurSelGiftBag, and BuyGiftBagSucceed reads that field later, so both act on the same
 * bag. OnClose destroys the entries and clears the name-to-texture map so the next open can
 * rebuild them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;



namespace BeldeVia
{
    public class WndGift:Window<WndGift>
    {
        private UIGrid mGridGift;
        private UIScrollView mScrollViewGift;
        private ItemGift mCurCheckGiftBag = null;
        /// <summary>
        /// The preview texture now showing. SetGiftBagTexture hides it before showing another, and
        /// a purchase hides it and sets it to null.
        /// </summary>
        UITexture mCurTexture;
        /// <summary>
        /// An index into GiftBags, mGiftBagButtons and GiftBeenBoughts, set from the Buy button's
        /// number before BuyGiftBag runs.
        /// </summary>
        int mCurSelGiftBag;
        //所有的道具包按钮

        private List<ItemGift> mGiftBagButtons = new List<ItemGift>();
        /// <summary>
        /// Maps a bag name to its preview texture. Only SetGiftBagTexture reads it.
        /// </summary>
        private Dictionary<string, UITexture> mGiftPictureHash = new Dictionary<string, UITexture>();

		private UIWidget mWidget_Discount;
		private UILabel mLabel_DiscountTime;

        public override string PrefabName
        {
            get { return "WndGift"; }
        }

        public ItemGift CurCheckGiftBag
        {
            get { return mCurCheckGiftBag; }
            set { mCurCheckGiftBag = value; }
        }

        protected override bool OnOpen()
        {
			mWidget_Discount = UWidget("Widget_Discount");
			mLabel_DiscountTime = Label("Label_DiscountTime");

            mGridGift = Grid("Grid_Gift");
            mScrollViewGift = ScrollView("ScrollView_Gift");

          

            Transform textures = Helper.Find(mWndObject.transform, "Textures");

            // The Textures child must hold at least one texture per gift bag, in bag order,
            // because bag i takes ts[i].
            UITexture[] ts = textures.GetComponentsInChildren<UITexture>();

            // Every preview starts hidden; one becomes visible only through SetGiftBagTexture.
            foreach (UITexture t in ts)
            {
                t.gameObject.SetActive(false);
            }

            List<Deploy.GIFTBAG> gifts = GameDataManager.Instance.GiftBags;

            // count advances for every bag, while index counts only the unbought ones.
            int count = 0;
            int index = 0;


            foreach (Deploy.GIFTBAG gift in gifts)
            {
                // Adding a key twice throws, so gift bag names must be unique; OnClose clears
                // this map for the next open.
                mGiftPictureHash.Add(gift.Name, ts[count]);

                // Labels are looked up by the "#count" suffix, so the prefab needs Label_SPLabel#i
                // and Label_CPLabel#i for each bag i.
                ItemGift item_gift = new ItemGift(this, mGridGift.gameObject, "ItemGift" + count, Label("Label_SPLabel#" + count), Label("Label_CPLabel#" + count), gift);
                // GiftBeenBoughts is keyed by bag index, and a value that converts to true marks
                // that bag as bought.
                if (Convert.ToBoolean(GameDataManager.Instance.GiftBeenBoughts[count]))
                {
                    item_gift.WndObject.SetActive(false);
                }
                else
                {
                    // Example: if bags 0 and 1 are bought, bag 2 is the first unbought bag and the
                    // only one given true.
                    if (index == 0)
                    {
                        item_gift.SetItemGiftState(true);
                    }
                    else
                    {
                        item_gift.SetItemGiftState(false);
                    }

                    ++index; 
                }
                        
                // The entry is added even when hidden, so mGiftBagButtons[i] always matches bag i.
                mGiftBagButtons.Add(item_gift);

                ++count;
            }

            // The arc-ball control and the main window's award widget are switched off here and
            // switched back on in OnClose.
            UIHelper.ActionModelArcBall(false);

            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);

            return true;
        }

        protected override bool OnClose()
        {
            foreach (ItemGift i in mGiftBagButtons)
            {
                i.Destroy();
            }
            
            mGiftBagButtons.Clear();
            mGiftPictureHash.Clear();

            UIHelper.ActionModelArcBall(true);

            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            return true;
        }


        /// <summary>
        /// Only Buy#0 to Buy#7 are handled, so only bags 0 to 7 can be bought from this window. Any
        /// other button name falls to default and does nothing.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    AudioManager.Instance.Play("Audio_Button_Rreturn", (int)AudioTypes.UI);
                    Close();
                    break;
                case "Button_Buy#0":
                    mCurSelGiftBag = 0;
                    BuyGiftBag();
                    break;
                case "Button_Buy#1":
                    mCurSelGiftBag = 1;
                    BuyGiftBag();
                    break;
                case "Button_Buy#2":
                    mCurSelGiftBag = 2;
                    BuyGiftBag();
                    break;
                case "Button_Buy#3":
                    mCurSelGiftBag = 3;
                    BuyGiftBag();
                    break;
                case "Button_Buy#4":
                    mCurSelGiftBag = 4;
                    BuyGiftBag();
                    break;
                case "Button_Buy#5":
                    mCurSelGiftBag = 5;
                    BuyGiftBag();
                    break;
                case "Button_Buy#6":
                    mCurSelGiftBag = 6;
                    BuyGiftBag();
                    break;
                case "Button_Buy#7":
                    mCurSelGiftBag = 7;
                    BuyGiftBag();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A name missing from the map leaves tex null and changes nothing. For the bag named
        /// "1310006", this also shows or hides the discount timer through SetDiscount.
        /// </summary>
        public void SetGiftBagTexture(string name)
        {
            UITexture tex;

            mGiftPictureHash.TryGetValue(name, out tex);

            if (tex != null)
			{
				if (mCurTexture != null)
				{
					mCurTexture.gameObject.SetActive(false);
				}

				tex.gameObject.SetActive(true);

				mCurTexture = tex;

				if(name == "1310006")
				{
					SetDiscount((int)GameDataManager.Instance.AwardCurTime[1]);
				}
            }
        }

        /// <summary>
        /// Runs as the success callback of the payment or diamond spend, using the index stored in
        /// mCurSelGiftBag. It grants each reward and fills four parallel lists (icon, quality
        /// frame, text, amount), one entry per granted reward, for the spoils popup.
        /// </summary>
        void BuyGiftBagSucceed()
        {
            AudioManager.Instance.Play("Audio_Button_Pay", (int)AudioTypes.UI);
            Window<WndMain>.Instance.SetPlayerDiamond();
            Deploy.GIFTBAG gift = GameDataManager.Instance.GiftBags[mCurSelGiftBag];

            DataStatisticOperator.OnPurchase(gift.Name, 1, (int)gift.Price);

            List<string> iconvalue = new List<string>();
            List<string> qualityname = new List<string>();
            List<string> desctext = new List<string>();
            List<uint> numbers = new List<uint>();

            // A weapon is listed only if UnLockWeapon returns true and WndWeapon has an entry for
            // it. Roles below follow the same rule with WndRole.
            foreach (string str in gift.Weapons)
            {
                if (GameDataManager.Instance.UnLockWeapon(str, 0))
                {
                   ItemWeapon item_weapon =  Window<WndWeapon>.Instance.GetItemWeaponForResID(str);
                   if (item_weapon != null)
                   {
                       item_weapon.SetUnLockState(0);
                    iconvalue.Add(item_weapon.Entity.Icon);
                    qualityname.Add(WndLuckDraw.GetQualitySpriteName(item_weapon.Entity._WEAPON));
                    desctext.Add(Localization.Get(item_weapon.Entity.Name));
                    numbers.Add(1);
                   }
                }

            }
            foreach (string str in gift.Roles)
            {
                if (GameDataManager.Instance.UnLockRole(str, 0))
                {
                    ItemRole item_role = Window<WndRole>.Instance.GetItemRoleForResID(str);

                    if (item_role != null)
                    {
                        item_role.SetUnLockState(0);
                        iconvalue.Add(item_role.Entity.AvatarIcon);
                        qualityname.Add(WndLuckDraw.GetQualitySpriteName(item_role.Entity._ROLE));
                        desctext.Add(Localization.Get(item_role.Entity.Name));
                        numbers.Add(1);
                    }

                }
            }
            //金币
            GameDataManager.Instance.AddGold(gift.Gold);
            // Gold is added even when the amount is 0, but it gets a popup entry only when it is
            // nonzero.
            if (gift.Gold != 0)
            {
                iconvalue.Add("ui_hud_js_jb");
                qualityname.Add(WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["1"]));
                desctext.Add(Localization.Get("1320001"));
                numbers.Add(gift.Gold);
            }

            foreach (Deploy.ItemInitialInfo item in gift.Items)
            {
                Deploy.ITEM_MAP tempItem = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[item.ID];

                // Item ID "2" is treated as diamonds: it goes to AddDiamond, and continue skips
                // the AddPropByID path.
                if (item.ID == "2")
                {
                    GameDataManager.Instance.AddDiamond(item.Number);

                    iconvalue.Add("ui_hud_js_zs");

                    qualityname.Add(WndLuckDraw.GetQualitySpriteName(DataContainer<string, Deploy.ITEM_MAP>.Instance["2"]));

                    desctext.Add(Localization.Get("1320002"));
                    numbers.Add(item.Number);
                    continue;
                }

                GameDataManager.Instance.AddPropByID(tempItem.BagItemResID, item.Number);

                iconvalue.Add(tempItem.IconValue);

                qualityname.Add(WndLuckDraw.GetQualitySpriteName(tempItem));

                desctext.Add(Localization.Get(tempItem.Name));

                numbers.Add(item.Number);
            }

            //表示已经购买
            GameDataManager.Instance.BugGiftBag(mCurSelGiftBag);

            // Hides the bought bag's preview so the next SetGiftBagTexture call can show another.
            mCurTexture.gameObject.SetActive(false);

            mCurTexture = null;

            // The bought entry is hidden. Reposition then closes the gap in the grid, and
            // ResetPosition moves the scroll view back to its start.
            mGiftBagButtons[mCurSelGiftBag].WndObject.SetActive(false);

            mGridGift.Reposition();
            mScrollViewGift.ResetPosition();

			// Scans upward from the next index and passes true to SetItemGiftState for the first
			// unbought bag found. The cap of 1000 ends the scan when no bag is found. For example,
			// buying bag 5 when 6 is bought and 7 is not selects 7.
			int j = mCurSelGiftBag + 1;

			while(j != mCurSelGiftBag)
			{
				if(GameDataManager.Instance.GiftBeenBoughts.ContainsKey(j) && !Convert.ToBoolean(GameDataManager.Instance.GiftBeenBoughts[j]))
				{
					mGiftBagButtons[j].SetItemGiftState(true);
					break;
				}

				++j;

				if(j > 1000) break;
			}

            // Bags 5 and 0 are also reported to BuyWndMianGiftBag, with 2 and 1 respectively.
            if (mCurSelGiftBag == 5)
            {
                GameDataManager.Instance.BuyWndMianGiftBag(2);
            }
            else if (mCurSelGiftBag == 0)
            {
                GameDataManager.Instance.BuyWndMianGiftBag(1);                
            }

            // Refreshes the gold, diamond and gift button shown on the main window, if that window
            // exists.
            if (Window<WndMain>.Exist)
            {
                Window<WndMain>.Instance.SetPlayerGold();
                Window<WndMain>.Instance.SetPlayerDiamond();

                Window<WndMain>.Instance.InitGiftButton();
            }

            Window<WndLevelGetSpoils>.Instance.Open(true);
            // Both lists come from the grants above, so the popup shows one line per granted
            // reward.
            Window<WndLevelGetSpoils>.Instance.SetShowInfo(iconvalue.ToArray(), qualityname.ToArray(), desctext.ToArray(), numbers.ToArray(), 260, 200, 0, 0, 0, 0);
        }
        /// <summary>
        /// A price of 0 goes through WndPaymentOptions with the bag's SDKId; any other price spends
        /// diamonds. While AwardCurTime[1] is nonzero, bag 5 costs 1400 diamonds instead of its
        /// price. BuyGiftBag itself is passed as the second callback to CostDiamond, and it reruns
        /// with the same mCurSelGiftBag.
        /// </summary>
        void BuyGiftBag()
        {
            Deploy.GIFTBAG gift = GameDataManager.Instance.GiftBags[mCurSelGiftBag];
            // A null bag entry ends the call without any purchase.
            if (gift == null)
            {
                return;
            }

            if (gift.Price == 0)
            {
                Window<WndPaymentOptions>.Instance.Show(gift.SDKId, new Action(BuyGiftBagSucceed));
            }
			else if(mCurSelGiftBag == 5 && GameDataManager.Instance.AwardCurTime[1] != 0)
			{
				GameDataManager.Instance.CostDiamond(1400, true, new Action(BuyGiftBagSucceed), new Action(BuyGiftBag));
			}
            else
            {
				GameDataManager.Instance.CostDiamond(gift.Price, true, new Action(BuyGiftBagSucceed), new Action(BuyGiftBag));
            }
        }

		/// <summary>
		/// Zero or a negative time hides the discount widget; a positive time shows it with the
		/// formatted remaining time.
		/// </summary>
		public void SetDiscount(int time)
		{
			if(time <= 0)
			{
				mWidget_Discount.gameObject.SetActive(false);
			}
			else
			{
				mWidget_Discount.gameObject.SetActive(true);
				mLabel_DiscountTime.text = UIHelper.FormatTime(time);
			}
		}

		/// <summary>
		/// Changes nothing while the widget is hidden. Unlike SetDiscount, only exactly 0 hides it;
		/// any other value is formatted and shown.
		/// </summary>
		public void UpdateDiscountTime(int time)
		{
			if(mWidget_Discount.gameObject.activeSelf)
			{
				if(time == 0)
				{
					mWidget_Discount.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime.text = UIHelper.FormatTime(time);
				}
			}
		}
    }
}
