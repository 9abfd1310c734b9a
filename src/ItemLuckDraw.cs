/*
 * Runs a luck-draw panel over three lottery entries: index 0 is the gold chest, 1 the diamond
 * single draw and 2 the diamond ten-times draw. A click sets currentLottery, and RequestLuckDraw
 * charges gold or diamonds according to its Type. On success CostSuccessed rolls the drops, grants
 * the items, records the draw and shows the spoils window, then clears currentLottery. A finished
 * rewarded video runs the same CostSuccessed path at no cost, and Update, hooked to the game data
 * tick until OnDestroy, counts down the video cooldown kept in PlayerPrefs under
 * CurrentPlayVedioLottery.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using BeldeVia.Data;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Linq;
using DataTable;
using BeldeVia.Debuger;
using Ads;
using UnityEngine.Advertisements;

namespace BeldeVia
{
	public class ItemLuckDraw : WindowItem
	{
		/// <summary>
		/// Needs at least three entries, because the code reads indexes 0, 1 and 2 directly,
		/// starting in the constructor through RefreshPanel.
		/// </summary>
		private List<LOTTERY> lotteryGroup;

		/// <summary>
		/// Set by the click handlers or the video callback just before CostSuccessed, which reads
		/// it throughout and resets it to null at the end.
		/// </summary>
		private LOTTERY currentLottery;

		private UILabel goldChestTitleLbl, goldChestGoldCountLbl, goldChestDescription;
		private UILabel diamondChestTitleLbl, diamondChestDescriptionLbl, diamondChestDiamondCount1Lbl, diamondChestDiamondCount2Lbl;

		private UILabel nextDrawTimeLbl, freeLbl;
		/// <summary>
		/// Follows the flag last given to SetPlayVedioUIEnabled; while it is false, Update keeps
		/// the countdown running.
		/// </summary>
		private bool canPlayVedio = true;
		/// <summary>
		/// PlayerPrefs key for the next free video draw time; while it is empty, Update shows no
		/// countdown.
		/// </summary>
		private string currentPlayVedioLottery = string.Empty;
		private BoxCollider playVedioBtn;

		private int index;

		public ItemLuckDraw(WindowBase owner, GameObject parent, string name, List<LOTTERY> group)
			: base(owner, parent, name)
		{
			lotteryGroup = group;

			goldChestTitleLbl = Label ("Label_GoldTitle");
			goldChestDescription = Label ("Label_GoldDescription");
			goldChestGoldCountLbl = Label ("Label_GoldCount");

			diamondChestTitleLbl = Label ("Label_DiamondTitle");
			diamondChestDescriptionLbl = Label ("Label_DiamondDescription");
			diamondChestDiamondCount1Lbl = Label ("Label_OneTimeDiamondCount");
			diamondChestDiamondCount2Lbl = Label ("Label_TenTimesDiamondCount");

			nextDrawTimeLbl = Label ("Label_NextDrawTime");
			freeLbl = Label ("Label_Free");
			playVedioBtn = Button ("Button_PlayVedio");

			// Unsubscribed in OnDestroy, so the countdown ticks for as long as this item lives.
			GameDataManager.Instance.UpdateEventHandler += Update;

			RefreshPanel();
		}

		public override string PrefabName
		{
			get
			{
				return "ItemLuckDraw";
			}
		}

		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		public string CurrentPlayVedioLottery
		{
			get
			{
				return currentPlayVedioLottery;
			}

			set
			{
				currentPlayVedioLottery = value;
			}
		}

		protected override void OnDestroy()
		{
			GameDataManager.Instance.UpdateEventHandler -= Update;
		}

		private void Update(float fTick)
		{
			if (!string.IsNullOrEmpty(currentPlayVedioLottery) && !canPlayVedio)
			{
				// With nothing saved under the key, GetNextDrawTime returns the current time, so
				// ts is about zero and the button comes back on the first tick.
				DateTime nextTime = GetNextDrawTime(currentPlayVedioLottery);
				System.TimeSpan ts = nextTime - DateTime.Now;
				var currentHour = ts.Hours;
				// TimeSpan.Hours never exceeds 23, so whole days are folded into the hour field: 1
				// day, 2 h, 5 min, 9 s shows as 26:05:09.
				if (ts.TotalHours > 23)
					currentHour = ts.Hours + 24 * ts.Days;
				var hour = (currentHour < 10 ? "0" + currentHour : currentHour.ToString());
				var second = (ts.Minutes < 10 ? "0" + ts.Minutes : ts.Minutes.ToString());
				var thrid = (ts.Seconds < 10 ? "0" + ts.Seconds : ts.Seconds.ToString());
				nextDrawTimeLbl.text = string.Format("{0}:{1}:{2}", hour, second, thrid);
				// The countdown ends one second before the stored time, and a time already past
				// gives a negative span that ends it too.
				if (ts.TotalSeconds <= 1)
				{
					SetPlayVedioUIEnabled(true);
				}
			}
		}

		protected override void OnClicked(GameObject go)
		{
			// During the tutorial only the ten-times button responds: it draws through
			// FreeDoLuckDraw with no charge and then starts tutorial step 15. Every other click is
			// dropped, base handling included.
			if (GameDataManager.Instance.IsInTeachStep)
			{
				switch (go.name)
				{
				case "Button_DoTenTimes":
					FreeDoLuckDraw(EDoLuckDraw.DiamondTenTimes);
					TeachManeger.Instance.SendStepBeginMsg(15);
					break;
				}
				return;
			}

			switch (go.name)
			{
			case "Button_EquipHandlBookSenior":
				// The handbook id comes from Index, which stays 0 unless set through the property.
				Window<WndEquipHandBook>.Instance.ShowHandBook((uint)index);
				break;
			
			case "Button_PlayVedio":
				PlayVideo();
				break;

			case "Button_GoldEquipt":
				DoLuckDraw(EDoLuckDraw.GoldOneTimes);
				break;

			case "Button_DoOneTime":
				DoLuckDraw(EDoLuckDraw.DiamondOneTimes);
				break;

			case "Button_DoTenTimes":
				DoLuckDraw(EDoLuckDraw.DiamondTenTimes);
				break;
			}

			base.OnClicked(go);
		}

		// 首次试玩抽奖
		public void FreeDoLuckDraw(EDoLuckDraw type )
		{
			// Picks the entry the same way as DoLuckDraw, but goes straight to CostSuccessed and
			// skips RequestLuckDraw, so nothing is charged.
			switch (type)
			{
			case EDoLuckDraw.GoldOneTimes:
				currentLottery = lotteryGroup[0];
				break;
			case EDoLuckDraw.DiamondOneTimes:
				currentLottery = lotteryGroup[1];
				break;
			case EDoLuckDraw.DiamondTenTimes:
				currentLottery = lotteryGroup[2];
				break;
			}
			CostSuccessed();
		}

		private void RefreshPanel()
		{	
			// Titles come from entries 0 and 2, while the two diamond count labels show the costs
			// of entries 1 and 2.
			goldChestTitleLbl.text = Localization.Get(lotteryGroup[0].Name);
			goldChestGoldCountLbl.text = lotteryGroup[0].Cost.ToString();
			RefreshChestDescription ();

			diamondChestTitleLbl.text =  Localization.Get(lotteryGroup[2].Name);
			diamondChestDiamondCount1Lbl.text = lotteryGroup[1].Cost.ToString();
			diamondChestDiamondCount2Lbl.text = lotteryGroup[2].Cost.ToString();
			// The video button starts hidden; Update shows it again once the stored cooldown has
			// run out.
			SetPlayVedioUIEnabled(false);
		}

		/// <summary>
		/// Each "$" in a localized description becomes the number of draws left before the special
		/// box, TotalTimes minus the count in LotteryTimesDir; for example 10 − 3 shows 7. The
		/// diamond text comes from entry 2, while its count uses entry 1's totals.
		/// </summary>
		void RefreshChestDescription(){
			goldChestDescription.text = Localization.Get(lotteryGroup[0].Describe)
				.Replace ("$", ((lotteryGroup [0].TotalTimes - GameDataManager.Instance.LotteryTimesDir [lotteryGroup [0].ID])).ToString());

			diamondChestDescriptionLbl.text = Localization.Get(lotteryGroup[2].Describe)
				.Replace ("$", ((lotteryGroup [1].TotalTimes - GameDataManager.Instance.LotteryTimesDir [lotteryGroup [1].ID])).ToString ());
		}

		/// <summary>
		/// Any enum value outside the three cases leaves currentLottery unchanged before the
		/// charge.
		/// </summary>
		private void DoLuckDraw(EDoLuckDraw type)
		{
			switch ( type )
			{
			case EDoLuckDraw.GoldOneTimes:
				currentLottery = lotteryGroup [0];
				break;
			case EDoLuckDraw.DiamondOneTimes:
				currentLottery = lotteryGroup[1];
				break;
			case EDoLuckDraw.DiamondTenTimes:
				currentLottery = lotteryGroup[2];
				break;
			}
				
			RequestLuckDraw ();
		}

		private void RequestLuckDraw()
		{
			uint cost = currentLottery.Cost;
			// When the tutorial's fifteenth-step check reports a free draw, the cost drops to
			// zero, but the charge call is still made.
			if (TeachManeger.Instance.CheckTeachFifteenthStepAndFreeLottery())
			{
				cost = (uint)0 ;
			}
			// Type 1 is paid in gold and type 2 in diamonds; any other type neither charges nor
			// draws.
			if( currentLottery.Type == 1u)
			{
				GameDataManager.Instance.CostGold(cost, CostSuccessed,null, null, null, null);
			}
			else if ( currentLottery.Type == 2u)
			{
				// RequestLuckDraw itself is passed as the last callback, so if CostDiamond invokes
				// it, the charge is tried again for the same currentLottery.
				GameDataManager.Instance.CostDiamond(cost, true, CostSuccessed, RequestLuckDraw);
			}
		}

		private void CostSuccessed()
		{
			List<int[]> ProductArray = new List<int[]> ();

			bool isSpeciaBox = false;
			// A TotalTimes of 0 means the entry has no special box. Otherwise the special box
			// falls due once this batch reaches the total: with TotalTimes 10, 8 recorded and
			// Times 2, 10 <= 10 gives a special box.
			if(currentLottery.TotalTimes == 0)
			{
				isSpeciaBox = false;
			}
			else if(currentLottery.TotalTimes <= GameDataManager.Instance.LotteryTimesDir[currentLottery.ID]+currentLottery.Times )
			{
				isSpeciaBox = true;
			}
			else if ( currentLottery.TotalTimes > GameDataManager.Instance.LotteryTimesDir[currentLottery.ID]+currentLottery.Times )
			{
				isSpeciaBox = false;
			}

			// Integer Random.Range excludes its upper bound, so for Times 10 the picked draw is 0
			// to 9 and only that draw uses SpecialBox; -1 matches no draw.
			int speciaBoxIndex = isSpeciaBox?UnityEngine.Random.Range(0, (int)currentLottery.Times):-1 ;


			for( int i = 0 ; i <currentLottery.Times; i ++)
			{
				ProductArray.AddRange(GetLuckDrawRet(i==speciaBoxIndex));
			}

			// The flag passed is true for entries without a special box, or when this batch
			// included one.
			GameDataManager.Instance.UpdateLotteryData(currentLottery.ID,currentLottery.TotalTimes==0 || isSpeciaBox);

			List<string> iconList = new List<string>();
			List<string> iconDescribleList = new List<string>();
			List<string> bgSpriteList = new List<string>();
			List<uint> itemCountList = new List<uint>(); 

			// Each drop is {group, item ID, count, weight}: the item ID selects the ITEM_MAP and
			// the count goes to the inventory, while the spoils window always shows a count of 1.
			foreach ( int[] dropGroup in ProductArray )
			{
				ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance [dropGroup [1].ToString ()];
				iconList.Add(itemMap.IconValue);
				iconDescribleList.Add(string.Empty);
				itemCountList.Add(1);
				bgSpriteList.Add(WndLuckDraw.GetQualitySpriteName(itemMap));
				GameDataManager.Instance.AddItemMap(itemMap.ID, (uint)dropGroup[2]);
			}
			Window<WndLevelGetSpoils>.Instance.Open (true);
			Window<WndLevelGetSpoils>.Instance.SetShowInfo(iconList.ToArray(), bgSpriteList.ToArray(), iconDescribleList.ToArray(), itemCountList.ToArray(), 100, 100, 5, 0, -18, 0);
			// Both currency displays are refreshed, since either kind of draw may have changed
			// them.
			Window<WndMain>.Instance.SetPlayerDiamond();
			Window<WndMain>.Instance.SetPlayerGold ();

			RefreshChestDescription ();

			//google achievait in luck draw
			if(currentLottery.Type == 1u)
			{
				GameDataManager.Instance.UnLockGoogleAchievement( "22", (int)currentLottery.Times );

			}		
			else if( currentLottery.Type == 2u )
			{
				GameDataManager.Instance.UnLockGoogleAchievement( "23", (int)currentLottery.Times );

			}

			// Every path into CostSuccessed sets currentLottery first, so it is cleared once the
			// draw is finished.
			currentLottery = null;

		}

		private List<int[]> GetLuckDrawRet(bool isSpeciaBox = false)
		{
			// A box string such as {{1,101,2,50},{2,201,1,100}} loses its outer braces and is
			// split on "},{" into "{1,101,2,50" and "2,201,1,100}"; the leftover braces are
			// removed below.
			string[] boxArray = new string[0];
			List<int[]> ProductArray = new List<int[]> ();
			if(isSpeciaBox)
			{			
				boxArray = Regex.Split (currentLottery.SpecialBox.Substring(1, currentLottery.SpecialBox.Length - 2), "},{", RegexOptions.IgnoreCase); 
			}
			else
			{
				boxArray = Regex.Split (currentLottery.Box.Substring(1, currentLottery.Box.Length - 2), "},{", RegexOptions.IgnoreCase); 
			}

			Dictionary<int,List<int[]>> weightOdds = new Dictionary<int, List<int[]>>();

			foreach( var str in new List<string>(boxArray))
			{
				string strAfterRep = str.Replace("{",string.Empty).Replace("}",string.Empty);
				// 序号，物品ID，物品数量，权重
				int [] elements = Array.ConvertAll<string, int>(strAfterRep.Split(','), oldvale => int.Parse(oldvale));
				// Entries are grouped by their first field, and each group gives at most one drop
				// per call.
				if( !weightOdds.ContainsKey(elements[0]) )
					weightOdds.Add(elements[0], new List<int[]>());
				weightOdds[elements[0]].Add(elements);
			}

			Dictionary<int, uint> totalWeightOdds = new Dictionary<int, uint>();
			foreach(var kvp in weightOdds)
			{
				uint totalWeight = 0;
				foreach(var valueSample in new List<int[]>(kvp.Value))
				{
					totalWeight += (uint)valueSample[3];
				}
				totalWeightOdds.Add(kvp.Key,totalWeight);
			}
			uint countCerriedWeight = 0;

			foreach(var kvp in weightOdds)
			{
				// This is a weighted pick. With weights 50 and 50, rand falls in 0 to 99: values 0
				// to 49 pick the first entry and 50 to 99 the second.
				int rand = UnityEngine.Random.Range(0, (int)totalWeightOdds[kvp.Key]);
				countCerriedWeight = 0;
				foreach(var valueSample in new List<int[]>(kvp.Value))
				{
					uint suMWeight = (uint)valueSample[3];
					countCerriedWeight += suMWeight;					
					if( rand < countCerriedWeight )
					{
						ProductArray.Add(valueSample);
						break;
					}
				}
			}

			return ProductArray ;

		}

		#region Play Vedio Section

		private DateTime GetNextDrawTime(string key)
		{
			// With no saved value, the default is the current time, so a missing key reads as a
			// cooldown already over. Saving and parsing both use the current culture's DateTime
			// text format.
			string str = PlayerPrefs.GetString(key, DateTime.Now.ToString());
			return DateTime.Parse(str);
		}

		private void SetNextDrawTime(string key, DateTime targetTime)
		{
			PlayerPrefs.SetString(key, targetTime.ToString());
		}

		/// <summary>
		/// While enabled, the Free label and the video button take the place of the countdown and
		/// the single-draw cost label; canPlayVedio keeps the same flag for Update.
		/// </summary>
		private void SetPlayVedioUIEnabled(bool enabled)
		{
			canPlayVedio = enabled;

			freeLbl.gameObject.SetActive (enabled);
			nextDrawTimeLbl.gameObject.SetActive (!enabled);
			diamondChestDiamondCount1Lbl.gameObject.SetActive (!enabled);
			playVedioBtn.gameObject.SetActive (enabled);
		}

		private void PlayVideo()
		{
			UnityAdsManager.zoneId = "rewardedVideo";
			var t_UnityAdsManager = AdsManager.Instance as UnityAdsManager;

			if (t_UnityAdsManager.CanShow)
			{
				AdsManager.Instance.ShowAdPlacement (UnityAdsCallback);
			}
			else
			{
				// The message box is reused if it already exists and opened otherwise, and gets
				// the same text in both cases.
				if (Window<WndMsgBox>.Exist)
				{
					Window<WndMsgBox>.Instance.Show();
					Window<WndMsgBox>.Instance.SetMsg("Advertising temporarily unavailable",false);
				}
				else
				{
					Window<WndMsgBox>.Instance.Open(true);
					Window<WndMsgBox>.Instance.SetMsg("Advertising temporarily unavailable",false);
				}
			}
		}

		private void UnityAdsCallback( ShowResult ret )
		{
			switch( ret )
			{
			case ShowResult.Failed:
				//No reward
				break;
			case ShowResult.Skipped:
				// User has opted to skip video, no reward!
				//No reward
				break;
			// Only a finished ad grants the reward, always as a diamond single draw at no cost, and
			// starts the cooldown, which uses VideoCD from the diamond single-draw entry.
			case ShowResult.Finished:
				//获得奖励
				SetPlayVedioUIEnabled(false);
				// VideoCD is added in hours, so a value of 24 puts the next free draw one day from
				// now.
				SetNextDrawTime(currentPlayVedioLottery, DateTime.Now.AddHours(lotteryGroup[1].VideoCD));
				currentLottery = lotteryGroup[1];
				CostSuccessed ();
				break;
			default:
				break;
			}
		}
		#endregion

	}

}
