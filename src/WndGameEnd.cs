/*
 * Shows the end-of-level result screen and plays its reveal as a short sequence driven by timers,
 * tween callbacks and a state field that UpDate advances. Init picks the win or lose layout and
 * starts a timer. A win shows the wing, then the stars one after another, until the star count is
 * reached. A loss swaps the two lose textures. Both paths then count the fight time, then the gold
 * and experience, and only then enable the three buttons. Init reads widget fields set in OnOpen,
 * so it has to run after the window has opened.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
	public sealed class WndGameEnd : Window<WndGameEnd>
	{
		private bool mWin;
		/// <summary>
		/// Number of stars to reveal; 1 and 2 stop the chain early, and any other value reveals all
		/// three.
		/// </summary>
		private uint mStarLevel;

		private float		mCurTime;
		private float		mMaxTime;
		private uint		mCurGold;
		private uint		mMaxGold;
		/// <summary>
		/// Experience still to be added to the bar; it starts at mMaxExp and counts down to 0.
		/// </summary>
		private uint		mCurExp;
		private uint		mMaxExp;
		
		/// <summary>
		/// Step of the counting animation run by UpDate: EWS_Nothing idles, EWS_FightTime counts
		/// the timer, and EWS_ExpAndGold counts the rewards.
		/// </summary>
		private UIHelper.ECountWndState mState = UIHelper.ECountWndState.EWS_Nothing;
		
		private GameObject	mAwardPanel;
		private UITexture	mTextureWing;
		private UITexture	mTextureLose1;
		private UITexture	mTextureLose2;
		
		private UILabel mLabelMinutes;
		private UILabel mLabelSeconds;
		private UILabel mLabelGold;
		private UILabel mLabelLevel;
		private UIProgressBar mProgressBarExp;
		private UnityEngine.BoxCollider mColliderRestart;
		private UnityEngine.BoxCollider mColliderReturn;
		private UnityEngine.BoxCollider mColliderContinue;
		private UIButton mButtonRestart;
		private UIButton mButtonReturn;
		private UIButton mButtonContinue;
		private GameObject mStarLeft;
		private GameObject mStarCenter;
		private GameObject mStarRight;
		private UIWidget mWidgetWin;
		private UIWidget mWidgetWin_1;
		private UIWidget mWidgetAward;
		private UIWidget mWidgetLose;
		private UIWidget mWidgetPrompts;
		private UIGrid mGridsDrops;
		
		/// <summary>
		/// Drop item widgets created in OnOpen and destroyed in OnClose.
		/// </summary>
		private List<ItemDropShow> mShowDrops = new List<ItemDropShow>();

		public WndGameEnd()
		{
		}

		public override string PrefabName
		{
			get
			{
				return "WndGameEnd";
			}
		}
		
		protected override bool OnOpen()
		{
			mAwardPanel	= Helper.Find(mWndObject.transform, "DropPanel", false).gameObject;
			
			mTextureWing = GetUITexture("Texture_Wing");
			mTextureLose1 = GetUITexture("Texture_Lose_1");
			mTextureLose2 = GetUITexture("Texture_Lose_2");
			
			mLabelMinutes = Label ("Label_LevelTimeM");
			mLabelSeconds = Label ("Label_LevelTimeS");
			mLabelGold = Label ("Label_Gold");
			mLabelLevel = Label ("Label_Level");
			
			mProgressBarExp = Progressbar ("ProgressBar_Exp");
			
			mColliderRestart = Button ("Button_Restart");
			mColliderReturn = Button ("Button_Return");
			mColliderContinue = Button ("Button_Continue");
			
			mButtonRestart = UButton ("Button_Restart");
			mButtonReturn = UButton ("Button_Return");
			mButtonContinue = UButton ("Button_Continue");
			
			mStarLeft = Sprite ("Sprite_StarLeft").transform.gameObject;
			mStarCenter = Sprite ("Sprite_StarCenter").transform.gameObject;
			mStarRight = Sprite ("Sprite_StarRight").transform.gameObject;
			
			mWidgetWin = UWidget ("Widget_Win");
			mWidgetWin_1 = UWidget ("Widget_Win_1");
			mWidgetAward = UWidget ("Widget_Award");
			mWidgetLose = UWidget ("Widget_Lose");
			mWidgetPrompts = UWidget ("Widget_Prompts");
			
			mGridsDrops	= Grid ("Grid_Drop");
			
			// The drop items must be created before SetShowDropItem fills them with the current
			// level's drops.
			UIHelper.CreateShowDropItem("ItemDropShow_2", mShowDrops, this, mGridsDrops);
			
			UIHelper.SetShowDropItem(mShowDrops, LevelHelper.GetLevelDropsUI(Data.Global.LevelName), mGridsDrops);
			
			return true;
		}
		
		protected override bool OnShow()
		{
			Singleton<AudioManager>.Instance.Play("Audio_GameEnd_Enter", AudioManager.AudioCategory.UI);
			
			// Buttons stay disabled while the result animates; ShowEnd enables them once the
			// counting is finished.
			ActionButton(mButtonRestart, mColliderRestart, false);
			ActionButton(mButtonReturn, mColliderReturn, false);
			ActionButton(mButtonContinue, mColliderContinue, false);
			
			mStarLeft.SetActive(false);
			mStarCenter.SetActive(false);
			mStarRight.SetActive(false);
			mLabelMinutes.text = string.Empty;
			mLabelSeconds.text = string.Empty;
			mLabelGold.text = string.Empty;
			
			// Fills the bar with progress inside the current level, e.g. Exp 150, ExpToPreLevel
			// 100 and ExpToNextLevel 300 give 50 / 200 = 0.25.
			mProgressBarExp.value = (float)(Singleton<AccountDataManager>.Instance.Exp - Singleton<AccountDataManager>.Instance.ExpToPreLevel) /
				(float)(Singleton<AccountDataManager>.Instance.ExpToNextLevel - Singleton<AccountDataManager>.Instance.ExpToPreLevel);
			
			mLabelLevel.text = "Lv." + Singleton<AccountDataManager>.Instance.Level.ToString();
			
			return true;
		}
		
		protected override bool OnClose()
		{
			UIHelper.DestroyShowDropItem(mShowDrops);
			
			return true;
		}
		
		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Button_Restart":
				// The window stays open until StartFightCallback reports success.
				Singleton<SettleAccountManager>.Instance.StartLevel(Data.Global.LevelName, StartFightCallback);
				break;
			case "Button_Return":
			{
				Message msg = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(msg);
				Hide();
				// Return and Continue differ only in the value left in Data.Global.WndSwitch: null
				// here, "WndLevel" for Continue.
				Data.Global.WndSwitch = null;
				DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), false, "default");
				break;
			}
			case "Button_Continue":
			{
				Message msg = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(msg);
				Hide();
				Data.Global.WndSwitch = "WndLevel";
				DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), false, "default");
				break;
			}
			}
		}
		
		/// <summary>
		/// Each star's position tween chains to the next. The star that matches mStarLevel switches
		/// UpDate to the time count, so with mStarLevel 2 the left and center stars play and the
		/// right one stays hidden.
		/// </summary>
		protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			switch(go.name)
			{
			case "Sprite_StarLeft":
				// Other tween types on the same sprite are ignored, so only the position tween
				// moves the chain forward.
				if (tween is TweenPosition)
				{
					Transform trans		= Helper.Find(mWndObject.transform, "EffectDummy1", false);
					Singleton<UEffectManager>.Instance.PlayEffect("Effect_jiemian_xingxing", trans.gameObject, true, 
						true, Handler);
					Singleton<AudioManager>.Instance.Play("Audio_GameEnd_StarOne", AudioManager.AudioCategory.UI);

					if(mStarLevel == 1)
					{
						mState			= UIHelper.ECountWndState.EWS_FightTime;
					}
					else
					{
						mStarCenter.gameObject.SetActive(true);
					}
				}
				break;
			case "Sprite_StarCenter":
				if (tween is TweenPosition)
				{
					Transform trans		= Helper.Find(mWndObject.transform, "EffectDummy2", false);
					Singleton<UEffectManager>.Instance.PlayEffect("Effect_jiemian_xingxing", trans.gameObject, true, 
						true, Handler);
					Singleton<AudioManager>.Instance.Play("Audio_GameEnd_StarTwo", AudioManager.AudioCategory.UI);

					if(mStarLevel == 2)
					{
						mState			= UIHelper.ECountWndState.EWS_FightTime;
					}
					else
					{
						mStarRight.gameObject.SetActive(true);
					}
				}
				break;
			case "Sprite_StarRight":
				if (tween is TweenPosition)
				{
					Transform trans		= Helper.Find(mWndObject.transform, "EffectDummy3", false);
					Singleton<UEffectManager>.Instance.PlayEffect("Effect_jiemian_xingxing", trans.gameObject, true, 
						true, Handler);
					Singleton<AudioManager>.Instance.Play("Audio_GameEnd_StarThree", AudioManager.AudioCategory.UI);

					mState			= UIHelper.ECountWndState.EWS_FightTime;
				}
				break;
			}
		}
		
		/// <summary>
		/// Turns off both the UIButton and its collider, so a disabled button shows the disabled
		/// look and its clicks never reach OnClicked.
		/// </summary>
		private void ActionButton(UIButton uButton, UnityEngine.BoxCollider bCollider, bool active)
		{
			uButton.enabled				= active;
			uButton.SetState(active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			bCollider.enabled 			= active;
		}
		
		private void StartFightCallback(VALLANIA.RETURN_CODE ret, List<ItemMapCell> items)
		{
			// Return codes at or above OK count as success; the drops are stored for the next
			// level before CMD_ENTERSKIP is sent.
			if (ret >= VALLANIA.RETURN_CODE.OK)
			{
				Singleton<DropItemManager>.Instance.DropData	= items;
				
				Message msg = new Message("CMD_ENTERSKIP");
				Singleton<MsgManager>.Instance.SendMessage(msg);
				
				Hide();
			}
			else
			{
				// On failure the stored drops are replaced with an empty list, and the window
				// stays open with its buttons enabled.
				Singleton<DropItemManager>.Instance.DropData	= new List<ItemMapCell>();
				Debug.Log(ret);
			}
		}
		
		/// <summary>
		/// Given to PlayEffect as the callback for each star effect; destroys the effect it
		/// receives.
		/// </summary>
		public void Handler(UEffect effect)
		{
			Singleton<UEffectManager>.Instance.DestroyEffect(effect);
		}
		
		private void ShowEnd()
		{
			ActionButton(mButtonRestart, mColliderRestart, true);
			ActionButton(mButtonReturn, mColliderReturn, true);
			ActionButton(mButtonContinue, mColliderContinue, true);
		}

		/// <summary>
		/// Resets the counters and state before scheduling the reveal. Gold counts up from 0 to
		/// mMaxGold, and experience counts down from mMaxExp to 0. Both totals come from the
		/// cleared level's items.
		/// </summary>
		public void Init(bool Win, uint starLevel, float fightTime, List<ItemMapCell> items)
		{
			mWin		= Win;
			mStarLevel		= starLevel;
			
			mCurTime	= 0;
			mMaxTime	= fightTime;
			
			mCurGold	= 0;
			UIHelper.GetClearLevelExpAndGold(items, out mMaxExp, out mMaxGold);
			mCurExp		= mMaxExp;
			
			mState		= UIHelper.ECountWndState.EWS_Nothing;
			
			// The wing stays hidden until WingActive runs, 0.5 s after a win.
			mTextureWing.gameObject.SetActive(false);
			
			if (Win)
			{
				mWidgetLose.gameObject.SetActive(false);
				mWidgetPrompts.gameObject.SetActive(false);
				mWidgetWin.gameObject.SetActive(true);
				mWidgetWin_1.gameObject.SetActive(true);
				mWidgetAward.gameObject.SetActive(true);
				// The award panel stays hidden until UpDate finishes counting gold and experience.
				mAwardPanel.SetActive(false);
				Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, WingActive);
			}
			else
			{ 
				mWidgetLose.gameObject.SetActive(true);
				mWidgetPrompts.gameObject.SetActive(true);
				mWidgetWin.gameObject.SetActive(false);
				mWidgetWin_1.gameObject.SetActive(false);
				mWidgetAward.gameObject.SetActive(false);
				mTextureLose1.gameObject.SetActive(true);
				mTextureLose2.gameObject.SetActive(false);
				Singleton<TimerManager>.Instance.AddTimer(1f, false, 0, LoseActive);
			}
		}
		
		public void WingActive(params object[] obj)
		{
			mTextureWing.gameObject.SetActive(true);
			// A further 0.5 s later, BeginStars shows the left star, and its tween starts the star
			// chain.
			Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, BeginStars);
		}
		
		public void BeginStars(params object[] obj)
		{
			mStarLeft.gameObject.SetActive(true);
		}
		
		public void LoseActive(params object[] obj)
		{
			mTextureLose1.gameObject.SetActive(false);
			mTextureLose2.gameObject.SetActive(true);
			// A loss skips the stars and starts the time count straight away.
			mState = UIHelper.ECountWndState.EWS_FightTime;
		}
		
		/// <summary>
		/// Advances one step of the counting animation per call, using fTick as the elapsed time.
		/// </summary>
		public void UpDate(float fTick)
		{
			switch (mState)
			{
			case UIHelper.ECountWndState.EWS_FightTime:
			{
				mCurTime	= UIHelper.SetUITimeCount(mLabelMinutes, mLabelSeconds, Helper.FormatTime(mCurTime), fTick, mMaxTime, mCurTime);
				// Needs SetUITimeCount to return exactly mMaxTime when it finishes; otherwise the
				// state never moves on.
				if (mCurTime == mMaxTime)
				{
					mState	= UIHelper.ECountWndState.EWS_ExpAndGold;
				}
				break;
			}
			case UIHelper.ECountWndState.EWS_ExpAndGold:
			{
				if (mWin)
				{
					// Gold and experience count in the same calls, and the step ends only when
					// gold has reached its total and experience has dropped to 0.
					if (mCurGold < mMaxGold)
					{
						mCurGold	= UIHelper.SetUIGoldCount(mLabelGold, mCurGold, mMaxGold);
					}
					
					if (mCurExp > 0)
					{
						mCurExp		= UIHelper.SetUIExpAndLvCount(mProgressBarExp, mLabelLevel, mCurExp, mMaxExp);
					}
					
					if (mCurGold == mMaxGold && mCurExp == 0)
					{
						mAwardPanel.gameObject.SetActive(true);
						mState	= UIHelper.ECountWndState.EWS_Nothing;
						ShowEnd();
					}
				}
				else
				{
					// A loss shows zero gold and enables the buttons without counting rewards.
					mLabelGold.text				= "0";
					mState	= UIHelper.ECountWndState.EWS_Nothing;
					ShowEnd();
				}
				break;
			}
			}
		}
	}
}
