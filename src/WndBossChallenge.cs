/*
 * Drives a paged boss challenge window. On open it builds one ItemChallenge per DAILYEQUIPMENT
 * record into a centring grid, and the shared index field tracks the centred entry. Centring
 * events and Previous/Next clicks keep index, the page buttons, the fight mask and the reel label
 * in step. On show it may run a weekly reset of per-level integrals and the week award index, then
 * refreshes every item. Fight spends the week integral prop for the centred challenge and enters
 * play, or shows a cost prompt.
 */
namespace BeldeVia
{
	using System;
	using System.Collections.Generic;
    using Data;
	using Deploy;
	using UnityEngine;

	/// <summary>
	/// Class WndBossChallenge.
	/// </summary>
	public class WndBossChallenge : Window<WndBossChallenge>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WndBossChallenge" /> class.
		/// </summary>
		public WndBossChallenge()
		{
		}

		#endregion

		#region Property

		public override string PrefabName { get { return "WndBossChallenge"; } }
		#endregion

		#region Methods

		private UILabel integralReelLabel;
		private UIScrollView challengeLevelScrollView;
		private UIGrid challengeLevelGrid;

		private UICenterOnChild challengeCenter;

		private BoxCollider previousBtn;
		private BoxCollider nextBtn;

		private UISprite fightMaskSprite;

		/// <summary>
		/// Position in challenges of the centred entry, set by OnChallengeCenter and moved by
		/// Previous/Next; Fight and RefreshIntegralReel read it.
		/// </summary>
		private int index;

		private List<ItemChallenge> challenges = new List<ItemChallenge>();

		protected override bool OnOpen()
		{
			integralReelLabel = Label("Label_IntegralReelCount");
			challengeLevelScrollView = ScrollView("ScrollView_ChallengeLevel");
			challengeLevelGrid = Grid("Grid_ChallengeLevel");
			previousBtn = Button("Button_Previous");
			nextBtn = Button("Button_Next");
			fightMaskSprite = Sprite("Sprite_FightMask");
			challengeCenter = challengeLevelGrid.GetComponent<UICenterOnChild>();
			// OnClose removes this handler, so reopening does not attach it twice.
			challengeCenter.onCenter += OnChallengeCenter;

			// Must run before OnShow, because RefreshIntegralReel indexes challenges[index].
			CreateChallenge();
			SetFightButtonEnabled(true);
			return base.OnOpen();
		}
		protected override bool OnShow()
		{
			RefreshIntegral();
			RefreshIntegralReel();
			return base.OnShow();
		}
		protected override bool OnHide()
		{
			return base.OnHide();
		}
		protected override bool OnClose()
		{
			challengeCenter.onCenter -= OnChallengeCenter;
			return base.OnClose();
		}

		protected override void OnDispose()
		{
			challenges.ForEach((item) => { item.Dispose(); });
			challenges.Clear();
			base.OnDispose();
		}

		protected override void OnClicked(UnityEngine.GameObject go)
		{
			base.OnClicked(go);

			switch (go.name)
			{
				case "Button_LevelBegin":
					Fight();
					break;
				case "Button_LevelReturn":
					Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
					Hide();
					Window<WndMain>.Instance.CloseSecondLvWnd(go.name);
					break;
				case "Button_Previous":
					// Index moves before the bound check, so it can reach -1 here;
					// UpdatePageBtnStatus then hides Previous.
					if (--index >= 0)
					{
						challengeCenter.CenterOn(challenges[index].WndObject.transform);
					}
					UpdatePageBtnStatus();
					break;
				case "Button_Next":
					if (++index < challenges.Count)
					{
						challengeCenter.CenterOn(challenges[index].WndObject.transform);
					}
					UpdatePageBtnStatus();
					break;
				default:
					break;
			}
		}

		public void SetFightButtonEnabled(bool enabled)
		{
			// The mask is active exactly when fighting is disabled.
			fightMaskSprite.gameObject.SetActive(!enabled);
		}

		private void CreateChallenge()
		{
			// Items are named ItemChallenge_0, ItemChallenge_1, ... in the order of these IDs.
			List<string> IDs = new List<string>(DataContainer<string, DAILYEQUIPMENT>.Instance.IDs);

			for (int i = 0; i < IDs.Count; i++)
			{
				var entity = new DailyequipmentDataEntity(IDs[i]);
				var item = new ItemChallenge(this, challengeLevelGrid.gameObject, "ItemChallenge_" + i, entity);
				challenges.Add(item);
			}
			// Runs once after all items are added, so the grid lays them out together.
			challengeLevelScrollView.ResetPosition();
			challengeLevelGrid.Reposition();
		}

		private void OnChallengeCenter(GameObject go)
		{
			for (int i = 0; i < challenges.Count; i++)
			{
				if (challenges[i].WndObject == go)
				{
					index = i;

					// Unlocked when WaitPassLevelIDIndex reaches UnLockCondition, e.g. 5 against 6
					// leaves the mask on.
					if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= challenges[i].ChallengeData.UnLockCondition)
					{
						SetFightButtonEnabled(true);
					}
					else
					{
						SetFightButtonEnabled(false);
					}
				}
			}
			UpdatePageBtnStatus();
			RefreshIntegralReel();
		}

		private void UpdatePageBtnStatus()
		{
			previousBtn.gameObject.SetActive(index > 0);
			nextBtn.gameObject.SetActive(index < challenges.Count - 1);
		}

		private void RefreshIntegral()
		{
			if (challenges.Count > 0)
			{
				// Keeps the stored index inside the award range, e.g. 0..3 when
				// TotalWeekAwardsCount is 4.
				BossChallengeNativeData.CurrentWeekAwardIndex =
					Mathf.Clamp(BossChallengeNativeData.CurrentWeekAwardIndex, 0, challenges[0].ChallengeData.TotalWeekAwardsCount - 1);
				var dateTime = DateTime.Now.DayOfWeek;

				// DayOfWeek runs from Sunday as 0 to Saturday as 6, so CDtime names the reset
				// weekday.
				if ((long)dateTime == challenges[0].ChallengeData.CDtime)
				{
					// Time holds hour and minute, e.g. "20:30" passes from 20:30 onward on that
					// day.
					string[] dateTimes = challenges[0].ChallengeData.Time.Split(':');
					int hour = int.Parse(dateTimes[0]);
					int miute = int.Parse(dateTimes[1]);
					if (DateTime.Now.Hour >= hour)
					{
						if (DateTime.Now.Hour > hour || DateTime.Now.Minute >= miute)
						{
							var TimeNow = BossChallengeNativeData.RefreshIntegralTime;
							var span = DateTime.Now - TimeNow;
							// Days is 0 when under 24 hours have passed since the last reset, so
							// it runs at most once per such span.
							if (span.Days == 0)
								return;
							for (int i = 0; i < challenges.Count; i++)
							{
								int id = (int)challenges[i].ChallengeData.LevelID;
								BossChallengeNativeData.ResetIntegral(id);
								BossChallengeNativeData.ResetRecieveAwardsIndex(id);
							}
							// Wraps round, e.g. with 4 awards 3 becomes 0.
							BossChallengeNativeData.CurrentWeekAwardIndex++;
							if (BossChallengeNativeData.CurrentWeekAwardIndex == challenges[0].ChallengeData.TotalWeekAwardsCount)
							{
								BossChallengeNativeData.CurrentWeekAwardIndex = 0;
							}
							BossChallengeNativeData.RefreshIntegralTime = DateTime.Now;
						}
					}
				}
			}
			// Items refresh whether or not a reset happened.
			challenges.ForEach(item =>
			{
				item.RefreshPanel();
			});
		}

		private void RefreshIntegralReel()
		{
			uint propCount = Singleton<GameDataManager>.Instance.PlayerPropNums[(int)EPropID.EPID_WEEK_INTEGRAL];
			// Shows owned over needed, e.g. "3/5".
			integralReelLabel.text = string.Format("{0}/{1}", propCount, challenges[index].ChallengeData.Cost);
		}
		private void Fight()
		{
			// check cost
			if (Singleton<GameDataManager>.Instance.CostProp(
				(int)EPropID.EPID_WEEK_INTEGRAL, challenges[index].ChallengeData.Cost))
			{
				// The level ID is stored both globally and in the challenge data before the state
				// change starts play.
				Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
				Global.LevelID = (int)challenges[index].ChallengeData.LevelID;
				BossChallengeNativeData.CurrentChallengeLevelID = (int)challenges[index].ChallengeData.LevelID;
				Hide();
				GameManager.Instance.Reset();
				Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);

				// stastics
				DataStatisticOperator.StartMission(Global.LevelID.ToString());
			}
			else
			{
				// An open prompt replays its tween instead of opening again; the text is set
				// either way.
				if (Window<WndCostPrompt>.Exist)
				{
					Window<WndCostPrompt>.Instance.ReastTween();
				}
				else
				{
					Window<WndCostPrompt>.Instance.Open(true);
				}

				Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1320048");
			}
		}

		#endregion
	}
}
