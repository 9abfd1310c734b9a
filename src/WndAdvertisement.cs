/*
 * Drives the ad gift-bag popup, which has up to eleven bag widgets plus timed discount badges for
 * bags 0, 7 and 10. A button click sets the current bag index and, for some bags, a main-window
 * gift index. It then calls BuyAdGiftBag. BuyAdGiftBag looks up the AD entry and charges real
 * money or diamonds. On success, BuyAdGiftBagSucceed grants the contents and shows them in the
 * spoils window. SetDiscount and UpdateDiscountTime keep the discount badges and their countdowns
 * in step with timers held elsewhere.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
	/// 《广告礼包》
	public class WndAdvertisement : Window<WndAdvertisement>
	{
		// 广告礼包窗口名
		public static string[] AdWidgetNames = {
			"Widget_Ad#0",
			"Widget_Ad#1",
			"Widget_Ad#2",
			"Widget_Ad#3",
			"Widget_Ad#4",
			"Widget_Ad#5",
			"Widget_Ad#6",
			"Widget_Ad#7",
			"Widget_Ad#8",
			"Widget_Ad#9",
			"Widget_Ad#10",
		};

		/// PrefabName
		public override string PrefabName
		{
			get { return "WndAdvertisement"; }
		}

		public int BuyWndMainGiftIndex
		{
			// Lets other code choose which main-window gift bag to record, but the click handlers
			// overwrite it for buttons 0, 1, 7, 9 and 10.
			set{mBuyWndMainGiftIndex = value;}
		}

		/// 购买广告礼包花钻石的回调
		private Action mBuyAdGiftCallBack;

		/// <summary>
		/// At -1, BuyAdGiftBagSucceed skips the BuyWndMianGiftBag call; any other value is passed
		/// to that call.
		/// </summary>
		private int mBuyWndMainGiftIndex = -1;

		/// <summary>
		/// Used as a string key into the AD table. BuyAdGiftBag reads it, and so does the success
		/// callback when it runs, so both use whatever index is current at that moment.
		/// </summary>
		private int mAdGiftBagIndex;

		private UIWidget mWidget_Discount0;
		private UILabel  mLabel_DiscountTime0;

		private UIWidget mWidget_Discount7;
		private UILabel  mLabel_DiscountTime7;

		private UIWidget mWidget_Discount10;
		private UILabel  mLabel_DiscountTime10;


		protected override bool OnOpen()
		{
			// Every bag widget starts hidden, so the caller must show the one it wants with
			// ShowWidget after the window opens.
			HideAllWidget();

			mWidget_Discount0 = UWidget("Widget_Discount#0");
			mLabel_DiscountTime0 = Label("Label_DiscountTime#0");

			mWidget_Discount7 = UWidget("Widget_Discount#7");
			mLabel_DiscountTime7 = Label("Label_DiscountTime#7");

			mWidget_Discount10 = UWidget("Widget_Discount#10");
			mLabel_DiscountTime10 = Label("Label_DiscountTime#10");

			// Discount badges stay hidden until SetDiscount is given a positive time for their
			// index.
			mWidget_Discount0.gameObject.SetActive(false);
			mWidget_Discount7.gameObject.SetActive(false);
			mWidget_Discount10.gameObject.SetActive(false);

			// 隐藏角色界面模型
			if( WndRole.Exist ) { WndRole.Instance.ViewCamera.SetActive(false); }
			if( WndWeapon.Exist ) { WndWeapon.Instance.ViewCamera.SetActive(false); }
			if( WndLevel.Exist && WndLevel.Instance.IsVisible ) { WndLevel.Instance.SelectEffect.gameObject.SetActive(false); }
			
			return true;
		}

		protected override bool OnClose()
		{
			// The model cameras are re-enabled only when no spoils window exists, so they stay
			// hidden while a purchase result is on screen.
			if( WndRole.Exist && !WndLevelGetSpoils.Exist ) { WndRole.Instance.ViewCamera.SetActive(true); }
			if( WndWeapon.Exist && !WndLevelGetSpoils.Exist ) { WndWeapon.Instance.ViewCamera.SetActive(true); }
			if( WndLevel.Exist && WndLevel.Instance.IsVisible ) { WndLevel.Instance.SelectEffect.gameObject.SetActive(true); }
			
			return true;
		}

		protected override void OnClicked( GameObject go )
		{
			Singleton<AudioManager>.Instance.Play("Audio_Button_True");

			if (go.name == "Button_CloseAd#0")
			{
				ShowWidget("Widget_Ad#0", false);
                // Closing or buying bag 0 or 1 closes the window; in teach step 1 it ends that step
                // (which closes the window) and starts step 2, whichever button is pressed.
                if (Singleton<GameDataManager>.Instance.TeachStep != 1) { Close(); return; }
                Singleton<TeachManeger>.Instance.SendStepEndMsg();
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
				return;
			}
			if (go.name == "Button_BuyAd#0")
			{
				mAdGiftBagIndex = 0;
				mBuyWndMainGiftIndex = 2;
				BuyAdGiftBag();
				ShowWidget("Widget_Ad#0", false);
                if (Singleton<GameDataManager>.Instance.TeachStep != 1) { Close(); return; }
                Singleton<TeachManeger>.Instance.SendStepEndMsg();
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
				return;
			}
			if (go.name == "Button_CloseAd#1")
			{
				ShowWidget("Widget_Ad#1", false);
                if (Singleton<GameDataManager>.Instance.TeachStep != 1) { Close(); return; }
                Singleton<TeachManeger>.Instance.SendStepEndMsg();
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
				return;
			}
			if (go.name == "Button_BuyAd#1")
			{
				mAdGiftBagIndex = 1;
				mBuyWndMainGiftIndex = 0;
				BuyAdGiftBag();
                if (Singleton<GameDataManager>.Instance.TeachStep != 1) { Close(); return; }
                Singleton<TeachManeger>.Instance.SendStepEndMsg();
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
				return;
			}
			if (go.name == "Button_BuyAd#9")
			{
				mAdGiftBagIndex = 9;
				mBuyWndMainGiftIndex = 3;
				BuyAdGiftBag();
				Close();
				return;
			}

			// Generic buttons are named as a prefix, '#', then a number. For example,
			// "Button_BuyAd#7" gives temp "Button_BuyAd" and index 7.
			int count = go.name.IndexOf('#');

			string temp = go.name.Substring(0, count);
			int index = Convert.ToInt32(go.name.Substring(count + 1, go.name.Length - count - 1));
			if( temp == "Button_CloseAd" )
			{
				Close();
				return;
			}
			if( temp == "Button_BuyAd" )
			{
				mAdGiftBagIndex = index;
				// Bag 7 records main-window gift 2 and bag 10 records gift 4. Any other index
				// leaves mBuyWndMainGiftIndex as it was.
				if(mAdGiftBagIndex == 7)
				{
					mBuyWndMainGiftIndex = 2;
				}
				else if(mAdGiftBagIndex == 10)
				{
					mBuyWndMainGiftIndex = 4;
				}
				BuyAdGiftBag();
				Close();
				return;
			}
		}
		/// <summary>
		/// Hides every widget listed in AdWidgetNames by looking each one up by name.
		/// </summary>
		public void HideAllWidget()
		{
			for( int i = 0; i < AdWidgetNames.Length; i++ )
			{
				UWidget(AdWidgetNames[i]).gameObject.SetActive(false);
			}
		}
		public void ShowWidget(string widgetName, bool active, Action callback = null)
		{
			UWidget(widgetName).gameObject.SetActive(active);
			// Each call replaces the stored purchase callback. Passing null, as the close handlers
			// do, makes BuyAdGiftBag fall back to BuyAdGiftBagSucceed.
			mBuyAdGiftCallBack = callback;
		}

		/// <summary>
		/// Grants the bag's weapons, roles, gold and items, and fills four lists in step. Entry k
		/// of list, qualities, names and nums describes the same reward, which is the order
		/// SetShowInfo expects.
		/// </summary>
		private void BuyAdGiftBagSucceed()
		{
			BeldeVia.Deploy.AD ad = DataContainer<string, BeldeVia.Deploy.AD>.Instance[mAdGiftBagIndex.ToString()];
			List<string> list = new List<string>();
			List<string> names = new List<string>();
			List<string> qualities = new List<string>();
			List<uint> nums = new List<uint>();
			foreach( string weaponID in ad.Weapons )
			{
				// When an unlock returns true and the weapon list is open, the matching entry is
				// refreshed right away. The reward is displayed whether or not the unlock
				// succeeded.
				if( Singleton<GameDataManager>.Instance.UnLockWeapon( weaponID, 0 ) )
				{
					if( WndWeapon.Exist )
					{
						ItemWeapon item = WndWeapon.Instance.GetItemWeaponForResID( weaponID );
						if( item != null )
							item.SetUnLockState( 0 );
					}
				}
				WeaponDataEntity weapon = new WeaponDataEntity( weaponID );
				list.Add( weapon.Icon );
				qualities.Add( WndLuckDraw.GetQualitySpriteName( weapon._WEAPON ) );
				names.Add( Localization.Get( weapon.Name ) );
				nums.Add( 1 );
			}
			foreach( string roleID in ad.Roles )
			{
				if( Singleton<GameDataManager>.Instance.UnLockRole( roleID, 0 ) )
				{
					if( WndRole.Exist )
					{
						ItemRole item = WndRole.Instance.GetItemRoleForResID( roleID );
						if( item != null )
							item.SetUnLockState( 0 );
					}
				}
				RoleDataEntity role = new RoleDataEntity( roleID );
				list.Add( role.AvatarIcon );
				qualities.Add( WndLuckDraw.GetQualitySpriteName( role._ROLE ) );
				names.Add( Localization.Get( role.Name ) );
				nums.Add( 1 );
			}
			// Gold is added even when it is zero, but it appears in the reward display only when
			// it is non-zero.
			Singleton<GameDataManager>.Instance.AddGold( ad.Gold );
			if( ad.Gold != 0 )
			{
				list.Add( "ui_hud_js_jb" );
				qualities.Add( WndLuckDraw.GetQualitySpriteName( DataContainer<string, ITEM_MAP>.Instance["1"] ) );
				names.Add( Localization.Get( "1320001" ) );
				nums.Add( ad.Gold );
			}
			foreach( ItemInitialInfo info in ad.Items )
			{
				ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance.Items[info.ID];
				// Diamonds go to the diamond balance. Every other item goes into the bag through
				// its BagItemResID.
				if( info.ID == "2" )  //钻石
				{
					Singleton<GameDataManager>.Instance.AddDiamond( info.Number );
					list.Add( "ui_hud_js_zs" );
					qualities.Add( WndLuckDraw.GetQualitySpriteName( DataContainer<string, ITEM_MAP>.Instance["2"] ) );
					names.Add( Localization.Get( "1320002" ) );
					nums.Add( info.Number );
				}
				else
				{
					Singleton<GameDataManager>.Instance.AddPropByID( item.BagItemResID, info.Number );
					list.Add( item.IconValue );
					qualities.Add( WndLuckDraw.GetQualitySpriteName( item ) );
					names.Add( Localization.Get( item.Name ) );
					nums.Add( info.Number );
				}
			}

			Singleton<GameDataManager>.Instance.BugAdvertisement(ad);  //更新打折信息

			if(mBuyWndMainGiftIndex != -1)
			{
				// Only runs when a click handler or the BuyWndMainGiftIndex setter has supplied an
				// index.
				Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(mBuyWndMainGiftIndex);
			}
			// Refreshes the main window's gold and diamond counters and its gift buttons so they
			// reflect the grant.
			if( WndMain.Exist )
			{
				WndMain.Instance.SetPlayerGold();
				WndMain.Instance.SetPlayerDiamond();
				WndMain.Instance.InitGiftButton();
			}

			// 打开获得物品界面
			WndLevelGetSpoils.Instance.Open( true );
			//list  物品图片名集合/names  物品名称字符串集合/nums  物品数目集合
			WndLevelGetSpoils.Instance.SetShowInfo
				( list.ToArray(), qualities.ToArray(), names.ToArray(), nums.ToArray(), 260, 200 );
			DataStatisticOperator.OnPurchase(ad.Name, 1, (int)ad.Price);  //数据统计
		}

		/// <summary>
		/// Does nothing if the current index has no AD entry. A price of 0 sends the purchase to
		/// the payment options window with the entry's SDKId. Any other price is charged in
		/// diamonds through CostDiamond.
		/// </summary>
		private void BuyAdGiftBag()
		{
			BeldeVia.Deploy.AD ad = DataContainer<string, BeldeVia.Deploy.AD>.Instance[mAdGiftBagIndex.ToString()];
			if( ad == null )
				return;

			if(ad.Price == 0)  //人民币购买
			{
				// A callback set by ShowWidget takes the place of BuyAdGiftBagSucceed.
				Window<WndPaymentOptions>.Instance.Show( ad.SDKId, mBuyAdGiftCallBack == null ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack );
				return;
			}

			//限时打折
			if(mAdGiftBagIndex == 0 || mAdGiftBagIndex == 7)
			{
				// Bags 0 and 7 share the timer at AwardCurTime[1]. While it is non-zero, they cost
				// a flat 1400 diamonds instead of ad.Price.
				if(Singleton<GameDataManager>.Instance.AwardCurTime[1] != 0)
				{
					Singleton<GameDataManager>.Instance.CostDiamond( 1400, mBuyAdGiftCallBack == null ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag );
					return;
				}
			}
			else if(mAdGiftBagIndex == 10)
			{
				// Bag 10 uses the timer at AwardCurTime[2] and the same flat 1400-diamond charge.
				if(Singleton<GameDataManager>.Instance.AwardCurTime[2] != 0)
				{
					Singleton<GameDataManager>.Instance.CostDiamond( 1400, mBuyAdGiftCallBack == null ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag );
					return;
				}
			}
			Singleton<GameDataManager>.Instance.CostDiamond( ad.Price, mBuyAdGiftCallBack == null ? BuyAdGiftBagSucceed : mBuyAdGiftCallBack, BuyAdGiftBag );
		}

		/// <summary>
		/// Shows or hides the badge for index 0, 7 or 10. A time of 0 or less hides it; a positive
		/// time shows it with the formatted countdown. Other indexes are ignored.
		/// </summary>
		public void SetDiscount(int time,int index)
		{
			if(index == 0)
			{
				if(time <= 0)
				{
					mWidget_Discount0.gameObject.SetActive(false);
				}
				else
				{
					mWidget_Discount0.gameObject.SetActive(true);
					mLabel_DiscountTime0.text = UIHelper.FormatTime(time);
				}
			}
			if(index == 7)
			{
				if(time <= 0)
				{
					mWidget_Discount7.gameObject.SetActive(false);
				}
				else
				{
					mWidget_Discount7.gameObject.SetActive(true);
					mLabel_DiscountTime7.text = UIHelper.FormatTime(time);
				}
			}
			if(index == 10)
			{
				if(time <= 0)
				{
					mWidget_Discount10.gameObject.SetActive(false);
				}
				else
				{
					mWidget_Discount10.gameObject.SetActive(true);
					mLabel_DiscountTime10.text = UIHelper.FormatTime(time);
				}
			}
		}
		/// <summary>
		/// Applies one shared time to every badge that is currently active. At exactly 0 the badge
		/// is hidden. Hidden badges are not shown again here; only SetDiscount can do that.
		/// </summary>
		public void UpdateDiscountTime(int time)
		{
			if(mWidget_Discount0.gameObject.activeSelf)
			{
				if(time == 0)
				{
					mWidget_Discount0.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime0.text = UIHelper.FormatTime(time);
				}
			}
			if(mWidget_Discount7.gameObject.activeSelf)
			{
				if(time == 0)
				{
					mWidget_Discount7.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime7.text = UIHelper.FormatTime(time);
				}
			}
			if(mWidget_Discount10.gameObject.activeSelf)
			{
				if(time == 0)
				{
					mWidget_Discount10.gameObject.SetActive(false);
				}
				else
				{
					mLabel_DiscountTime10.text = UIHelper.FormatTime(time);
				}
			}
		}
	}
}
