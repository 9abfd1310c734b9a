/*
 * Sells 150000 gold for 100 diamonds. While open, the window hides the role and weapon model
 * cameras, the level selection effect and the main window's award widget, and it restores them on
 * close. A confirmed purchase adds the gold, refreshes the main window's counters and closes the
 * window.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
	/// 《点金》
	public class WndBuyGold : Window<WndBuyGold>
	{
		/// PrefabName
		public override string PrefabName
		{
			get { return "WndBuyGold"; }
		}

		protected override void OnClicked( GameObject go )
		{
			switch( go.name )
			{
			case "Button_Close":
				Close();
				break;
			case "Button_Ok":
				BuyGold();
				break;
			}
		}

		protected override bool OnOpen()
		{
			// 隐藏角色界面模型
			if( WndRole.Exist ) { WndRole.Instance.ViewCamera.SetActive(false); }
			if( WndWeapon.Exist ) { WndWeapon.Instance.ViewCamera.SetActive(false); }
			if( WndLevel.Exist && WndLevel.Instance.SelectEffect != null ) { WndLevel.Instance.SelectEffect.gameObject.SetActive(false); }

			WndMain.Instance.Widget_Award.gameObject.SetActive(false);

			return true;
		}

		protected override bool OnClose()
		{
			if( WndRole.Exist ) { WndRole.Instance.ViewCamera.SetActive(true); }
			if( WndWeapon.Exist ) { WndWeapon.Instance.ViewCamera.SetActive(true); }
			if( WndLevel.Exist && WndLevel.Instance.SelectEffect != null ) { WndLevel.Instance.SelectEffect.gameObject.SetActive(true); }

			// The award widget comes back only when none of the level, weapon and role windows is
			// visible.
			if(!WndLevel.Instance.IsVisible && !WndWeapon.Instance.IsVisible && !WndRole.Instance.IsVisible)
				WndMain.Instance.Widget_Award.gameObject.SetActive(true);
			
			return true;
		}

		private void BuyGoldSucceed()
		{
			DataStatisticOperator.OnPurchase( "15W_Gold", 1, 100 );  //数据统计
			Singleton<GameDataManager>.Instance.AddGold( 150000 );
			if( WndMain.Exist )
			{
				WndMain.Instance.SetPlayerDiamond();
				WndMain.Instance.SetPlayerGold();
			}
			Close();
		}

		private void BuyGold()
		{
			// The single-entry arrays describe the 150000-gold reward. The same values are granted
			// in BuyGoldSucceed.
			Singleton<GameDataManager>.Instance.CostDiamond( 100, BuyGoldSucceed, BuyGold,
			                                                new string[] {"ui_hud_js_jb"}, 
			                                                new string[] {WndLuckDraw.GetQualitySpriteName( DataContainer< string, ITEM_MAP >.Instance["1"] )}, 
			                                                new string[] {Localization.Get("1320001")}, 
			                                                new uint[] {150000} );
		}
	}
}
