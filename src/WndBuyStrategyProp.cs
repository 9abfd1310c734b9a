/*
 * A purchase dialog for combat props that pauses play while it is open. OnOpen binds the widgets,
 * stops game time, disables the joystick and hides the combat window's prop effect. SetWndInfo
 * then fills in one prop and caches its price and count. Both buy buttons charge diamonds through
 * CostDiamond, and its success callback grants the props, refreshes the combat labels, closes this
 * dialog and shows the gains in the spoils window.
 */
namespace BeldeVia
{
	using UnityEngine;
	using System;
	
	public class WndBuyStrategyProp : Window<WndBuyStrategyProp>
	{
		public WndBuyStrategyProp()
		{
		}
		
		public override string PrefabName
		{
			get
			{
				return "WndBuyStrategyProp";
			}
		}
		
		protected override bool OnOpen()
		{
			this.mSpriteCommonIcon = this.Sprite("Sprite_CommonIcon");
			this.mSpriteQualityIcon = this.Sprite("Sprite_QualityIcon");
			this.mLabelCommonCost = this.Label("Label_CommonCost");
			this.mLabelDescribe = this.Label("Label_Describe");
			this.mLabelName = this.Label("Label_Name");
			this.mLabelNum = this.Label("Label_Num");
			this.mLabelSourceCost = this.Label("Label_SourceCost");
			this.mLabelCurrentCost = this.Label("Label_CurrentCost");

			// A timeScale of 0 freezes time-driven gameplay while the dialog is up; in this class
			// only the Close button sets it back to 1.
			Time.timeScale = 0f;
			Singleton<InputManager>.Instance.EnableJoystick = false;

			if (Window<WndCombat>.Exist)
			{
				if (Window<WndCombat>.Instance.PropEffect.Active == true)
				{
					Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(false);
				}
			}
			
			return true;
		}
		
		protected override bool OnClose()
		{
			Singleton<InputManager>.Instance.EnableJoystick = true;
			if (Window<WndCombat>.Exist)
			{
				// The prop effect is reactivated whenever the combat window exists, whether or not
				// OnOpen hid it.
				Window<WndCombat>.Instance.PropEffect.gameObject.SetActive(true);
			}
			return true;
		}
		
		/// <summary>
		/// OnOpen must run first, because the widgets written here are looked up there. propIndex
		/// selects an entry of PlayerPropIDs, and the cached mPrice and mNum are what CommonBuy
		/// charges and CommonBuySucceed grants.
		/// </summary>
		public void SetWndInfo(int propIndex)
		{
			this.mPropIndex = propIndex;
			StrategicPropDataEntity entity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[this.mPropIndex]);
			this.mSpriteCommonIcon.spriteName = entity.BagIcon;
			this.mSpriteQualityIcon.spriteName = WndLuckDraw.GetQualitySpriteName(entity._STRATEGIC_PROP);
			this.mPrice = entity.DiamondPrice;
			this.mLabelCommonCost.text = mPrice.ToString();
			this.mLabelDescribe.text = Localization.Get(entity.Description);
			this.mLabelName.text = Localization.Get(entity.Name);
			this.mNum = entity.Num;
			this.mLabelNum.text = "X" + this.mNum;
			this.mLabelSourceCost.text = Localization.Get("1120004") + Singleton<GameDataManager>.Instance.Player.ItemOriginalPrice.ToString();
			this.mLabelCurrentCost.text = Localization.Get("1120005") + Singleton<GameDataManager>.Instance.Player.ItemPrice.ToString();
		}
		
		protected override void OnClicked(GameObject go)
		{
			string name;
			name = go.name;
			switch (name)
			{
			case "Button_CommonBuy":
				this.CommonBuy();
				break;
			case "Button_SuperBuy":
				this.SuperBuy();
				break;
			case "Button_Close":
				// Restores the game time frozen in OnOpen, because OnClose itself leaves timeScale
				// unchanged.
				Time.timeScale = 1f;
				this.Close();
				break;
			}
		}
		
		private void CommonBuySucceed()
		{
			Singleton<AudioManager>.Instance.Play ("Audio_Button_Pay", 3);
			Singleton<GameDataManager>.Instance.AddProp(mPropIndex, this.mNum);
			// Indices 0, 1 and 2 each refresh their own combat label; any other index still adds
			// the prop but updates no label.
			switch (mPropIndex)
			{
			case 0:
				Window<WndCombat>.Instance.SetStrategyPropLabel("AddHp");
				break;
			case 1:
				Window<WndCombat>.Instance.SetStrategyPropLabel("AddBullet");
				break;
			case 2:
				Window<WndCombat>.Instance.SetStrategyPropLabel("PropBomb");
				break;
			}
			this.Close();
			StrategicPropDataEntity StrategicPropData = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[mPropIndex]);
			Window<WndLevelGetSpoils>.Instance.Open(true);
			// Each parallel array holds one entry for the bought prop, with mNum as its count;
			// with mNum 1, ItemGetSpoils shows an empty count.
			Window<WndLevelGetSpoils>.Instance.SetShowInfo(
			new string[]{
				StrategicPropData.BagIcon
			},
			new string[]{
			WndLuckDraw.GetQualitySpriteName(StrategicPropData._STRATEGIC_PROP)
			},
			new string[]{Localization.Get(StrategicPropData.Name)},
			new uint[]{
			this.mNum
			},
			260,200,0,0,0,0);
			Window<WndLevelGetSpoils>.Instance.HandlePause();

			DataStatisticOperator.OnPurchase(StrategicPropData.Name, (int)StrategicPropData.Num, (int)StrategicPropData.DiamondPrice);
		}
		
		private void CommonBuy()
		{
			// CommonBuySucceed runs on success; the second action is this method itself, so
			// whenever CostDiamond invokes it, the same purchase starts again.
			Singleton<GameDataManager>.Instance.CostDiamond(this.mPrice, new System.Action(CommonBuySucceed), new System.Action(this.CommonBuy), null, null, null, null);
		}
		
		private void  SuperBuySucceed()
		{
			// The bundle is logged under a fixed name with quantity 1 and the player's current
			// ItemPrice, which is the amount SuperBuy charges.
			DataStatisticOperator.OnPurchase("特惠礼包", 1, (int)Singleton<GameDataManager>.Instance.Player.ItemPrice);

			Singleton<AudioManager>.Instance.Play ("Audio_Button_Pay", 3);
			// Grants 10, 10 and 4 of props 0, 1 and 2; the counts passed to SetShowInfo below must
			// match these, entry for entry.
			Singleton<GameDataManager>.Instance.AddProp(0, 10);
			Singleton<GameDataManager>.Instance.AddProp(1, 10);
			Singleton<GameDataManager>.Instance.AddProp(2, 4);
			Window<WndCombat>.Instance.SetStrategyPropLabel("All");
			this.Close();
			Window<WndLevelGetSpoils>.Instance.Open(true);			
			Window<WndLevelGetSpoils>.Instance.SetShowInfo(
			new string[]{
			"ui_tt_dj_1",
			"ui_tt_dj_2",
			"ui_tt_dj_3"
			},
			new string[]{
			WndLuckDraw.GetQualitySpriteName(DataContainer<string,BeldeVia.Deploy.STRATEGIC_PROP>.Instance["5"]),
			WndLuckDraw.GetQualitySpriteName(DataContainer<string,BeldeVia.Deploy.STRATEGIC_PROP>.Instance["6"]),
			WndLuckDraw.GetQualitySpriteName(DataContainer<string,BeldeVia.Deploy.STRATEGIC_PROP>.Instance["7"])
			},
			new string[]{Localization.Get("1230001"),Localization.Get("1230002"),Localization.Get("1230003")},
			new uint[]{
			10,
			10,
			4
			},
			260,200,0,0,0,0);
			Window<WndLevelGetSpoils>.Instance.HandlePause();
		}
		
		private void SuperBuy()
		{
			StrategicPropDataEntity StrategicPropDataEntity0 = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[0]);
			StrategicPropDataEntity StrategicPropDataEntity1 = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[1]);
			StrategicPropDataEntity StrategicPropDataEntity2 = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[2]);
			
			// Charges Player.ItemPrice rather than the cached mPrice; SuperBuySucceed runs on
			// success, and SuperBuy itself is passed as the second action.
			Singleton<GameDataManager>.Instance.CostDiamond(Singleton<GameDataManager>.Instance.Player.ItemPrice, new System.Action(SuperBuySucceed), new System.Action(SuperBuy), null, null, null, null);
		}
		
		private uint mPrice;
		
		private uint mNum;
		
		private int mPropIndex;
		
		#region UI
		private UISprite mSpriteCommonIcon;
		
		private UISprite mSpriteQualityIcon;
		
		private UILabel mLabelCommonCost, mLabelDescribe, mLabelName, mLabelNum, mLabelSourceCost, mLabelCurrentCost;
		#endregion
	}
}
