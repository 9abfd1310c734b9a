/*
 * Shows one of two timed reward bags: index 0 reads the player's BlueGift list and index 1 reads
 * PurpleGift. It builds a grid entry per reward, and the Get button is enabled once the countdown
 * reaches zero. Claiming adds every item, marks the bag as taken, opens the spoils window, closes
 * this window and refreshes the main window's award buttons. SetBagAwardItem relies on the
 * controls fetched in OnOpen, so it must be called after the window opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
	/// 《奖励礼包》
	public sealed class WndAwardGiftBag : Window<WndAwardGiftBag>
	{
		/// PrefabName
		public override string PrefabName
		{
			get { return "WndAwardGiftBag"; }
		}

		private UILabel  mLabel_Name;
		private UILabel  mLabel_Describe;
		private UIGrid   mGrid_AwardItem;
		private UIButton mButton_Get;
		
		/// <summary>
		/// mDatas and mItems are filled together, one pair per reward, and both are emptied in
		/// OnClose.
		/// </summary>
		private List<AwardData> mDatas = new List<AwardData>();
		private List<ItemAward> mItems = new List<ItemAward>();

		private int mIndex;

		public int Index
		{
			get{ return mIndex; }
		}

		protected override bool OnOpen()
		{
			mLabel_Name        = Label("Label_Name");
			mLabel_Describe    = Label("Label_Describe");
			mGrid_AwardItem    = Grid("Grid_AwardItem");
			mButton_Get        = UButton("Button_Get");

			return true;
		}

		protected override bool OnClose()
		{
			mDatas.Clear();
			foreach( ItemAward item in mItems )
				item.Destroy();
			mItems.Clear();

			return true;
		}

		protected override void OnClicked( GameObject go )
		{
			switch( go.name )
			{
			case "Button_Close":
				Close();
				break;
			case "Button_Get":
				GetAward();
				break;
			}
		}
		
		private void GetAward()
		{
			string[] showIcon    = new string[mDatas.Count];
			string[] showQuality = new string[mDatas.Count];
			string[] showName    = new string[mDatas.Count];
			uint[] showNum       = new uint[mDatas.Count];
			
			int i = 0;
			foreach( AwardData item in mDatas )
			{
				// Each reward is added to the bag by its BagItemResID and amount, and the display
				// arrays are filled at the same position.
				Singleton<GameDataManager>.Instance.AddEquipment( item.value.BagItemResID, item.num );
				
				showIcon[i]    = item.value.IconValue;
				showQuality[i] = WndLuckDraw.GetQualitySpriteName( item.value );
				showName[i]    = Localization.Get( item.value.Name );
				showNum[i]     = (uint)item.num;
				i++;
			}
			
			
			// 标记获取礼物标志
			Singleton<GameDataManager>.Instance.GetAwardTimeGiftBag(mIndex);
			
			// 获取成功界面
			WndLevelGetSpoils.Instance.Open( true );
			WndLevelGetSpoils.Instance.SetShowInfo( showIcon, showQuality, showName, showNum, 260, 200 );
			// Closing clears mDatas, which is harmless here because the display arrays are already
			// built.
			Close();
			WndMain.Instance.GridAward.enabled = true;
			WndMain.Instance.ResetAwardButtonsActive();
			WndMain.Instance.GridAward.Reposition();
		}

		public void SetBagAwardItem(int index)
		{
			mIndex = index;
			switch (index)
			{
			case 0:
				mLabel_Name.text = Localization.Get("1020014");
				break;
			case 1:
				mLabel_Name.text = Localization.Get("1020015");
				break;
			}

			// Any index other than 0 or 1 leaves the gift list empty and the name label unchanged.
			List<ExtraExpInfo> gifts = new List<ExtraExpInfo>();
			switch (index)
			{
			case 0:
				gifts = Singleton<GameDataManager>.Instance.Player.BlueGift;
				break;
			case 1:
				gifts = Singleton<GameDataManager>.Instance.Player.PurpleGift;
				break;
			}
			foreach( ExtraExpInfo info in gifts )
			{
				ItemAward itemAward = new ItemAward( this, mGrid_AwardItem.gameObject );
				mItems.Add( itemAward );
				
				// Looks up each reward's item by its TargetType converted to a string. The Value
				// field is truncated to an int amount.
				BeldeVia.Deploy.ITEM_MAP item = DataContainer< string, BeldeVia.Deploy.ITEM_MAP >.Instance.Items[info.TargetType.ToString()];
				AwardData data = new AwardData( item, (int)info.Value );
				mDatas.Add( data );

				itemAward.SetItemAward( item );
			}
		}

		/// <summary>
		/// At time 0 the bag is claimable. Otherwise the "$" in the localized text is replaced by
		/// the formatted remaining time and Get is disabled.
		/// </summary>
		public void SetAwardGiftBagState(int time)
		{
			if(time == 0)
			{
				mLabel_Describe.text = Localization.Get("1020020");
				mButton_Get.isEnabled = true;  
			}
			else
			{
				mLabel_Describe.text = Localization.Get("1020024").Replace("$",UIHelper.FormatTime(time)); 
				mButton_Get.isEnabled = false; 
			}
		}
		/// <summary>
		/// Only updates the countdown text; the Get button's state is left for SetAwardGiftBagState
		/// to change.
		/// </summary>
		public void UpdateAwardGiftBagTime(int time)
		{
			mLabel_Describe.text = Localization.Get("1020024").Replace("$",UIHelper.FormatTime(time)); 
		}

		private struct AwardData
		{
			public BeldeVia.Deploy.ITEM_MAP value;
			public int num;

			public AwardData( BeldeVia.Deploy.ITEM_MAP v, int n)
			{
				value = v;
				num = n;
			}
		}
	}
}
