/*
 * Runs the pre-fight countdown and then the Ready/GO intro before play begins. SetDelayTime starts
 * a countdown of digit sprites, and UpDate swaps the digit once per second. When the countdown
 * ends, UpDate closes the background panels and schedules ShowReady. The GO scale tween then
 * slides the images off and reopens the backgrounds. When the Ready texture's tween finishes, the
 * joystick and level updates are enabled and the window closes.
 */
namespace BeldeVia
{
	public sealed class WndReady : Window<WndReady>
	{
		private UILabel mLabelText;

		/// <summary>
		/// Seconds left plus one, as set by SetDelayTime; counting stops once this is no longer
		/// above 1.
		/// </summary>
		private float mTime	= 0f;
		/// <summary>
		/// Time gathered toward the next one-second step.
		/// </summary>
		private float mCurTime;
		
		private UITexture mSpriteReady;
		private TweenPosition mTPReady;

		private UITexture mSpGo;
		private TweenScale mTSGo;
		private TweenPosition mTPGo;
		
		private TweenPosition mTPLeftBG;
		private TweenPosition mTPRightBG;

		private UISprite mSprite_Time;
		private TweenAlpha mTA_Time;
		private TweenScale mTS_Time;
		
		public WndReady()
		{
		}
		
		public override string PrefabName
		{
			get
			{
				return "WndReady";
			}
		}
		
		protected override bool OnOpen()
		{
			mLabelText		= Label("Label_Text");
			mSpriteReady   	= GetUITexture("Texture_Ready");
			mTPReady 		= mSpriteReady.GetComponent<TweenPosition> ();
			mSpriteReady.gameObject.SetActive(false);
			mSpGo			= GetUITexture("Texture_GO");
			mTSGo			= mSpGo.GetComponent<TweenScale>();
			mTPGo 			= mSpGo.GetComponent<TweenPosition>();
			mSpGo.gameObject.SetActive(false);
			UITexture texture1= GetUITexture("Texture_LeftBG");
			mTPLeftBG 		= texture1.GetComponent<TweenPosition> ();
			UITexture texture2= GetUITexture("Texture_RightBG");
			mTPRightBG 		= texture2.GetComponent<TweenPosition> ();
			
			mSprite_Time	= Sprite ("Sprite_Time");
			mTS_Time		= mSprite_Time.GetComponent<TweenScale>();
			mTA_Time		= mSprite_Time.GetComponent<TweenAlpha> ();
			
			return true;
		}
		
		protected override bool OnShow()
		{
			// Input stays off until the Ready texture's tween finishes.
			Singleton<InputManager>.Instance.EnableJoystick = false;
			
			return true;
		}
		
		protected override bool OnClose()
		{
			mSpriteReady = null;
			mTPReady = null;
			mTSGo = null;
			mTPGo = null;
			mTPLeftBG = null;
			mTPRightBG = null;
			mSprite_Time = null;
			mTA_Time = null;
			mTS_Time = null;
			
			mCurTime = 0;
			return true;
		}
		
		protected override void OnTweenFinished(UnityEngine.GameObject go, UITweener tween)
		{
			// The end of any scale tween other than the countdown sprite's starts the exit: Ready
			// and GO play forward, and the backgrounds play back.
			if (tween is TweenScale && !go.name.Equals("Sprite_Time"))
			{
				mTPReady.PlayForward();
				mTPGo.PlayForward();
				mTPLeftBG.PlayReverse ();
				mTPRightBG.PlayReverse ();
			}

			switch(go.name)
			{
			case "Texture_Ready":
				// Enables play, then posts a prompt for any temporary weapon or role, made from a
				// localized label and the localized item name.
				Singleton<InputManager>.Instance.EnableJoystick = true;
				Singleton<LevelManager>.Instance.SetCanUpdate(true);
				if (Singleton<GameDataManager>.Instance.TempWeapon != null)
				{
					Window<WndCombat>.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_PickUpWeapon, string.Format(Localization.Get("1000027") + ": {0}", Localization.Get(Singleton<GameDataManager>.Instance.TempWeapon.Name)));
				}
				if (Singleton<GameDataManager>.Instance.TempRole != null)
				{
					Window<WndCombat>.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_PickUpWeapon, string.Format(Localization.Get("1000028") + ": {0}", Localization.Get(Singleton<GameDataManager>.Instance.TempRole.Name)));
				}
				
				Close();
				break;
			}
		}
		
		public void UpDate(float fTick)
		{
			if (!mWndObject.activeInHierarchy)
				return;

			// Each time a full second has gathered, that time is taken off mTime and the digit
			// sprite changes. With SetDelayTime(3), mTime starts at 4 and shows 3; frames adding
			// up to 1.02 s leave 2.98, which shows 2; later it shows 1; once mTime is below 1 the
			// countdown ends.
			if (mTime > 1)
			{
				mCurTime += fTick;
				if (mCurTime >= 1)
				{
					mTime -= mCurTime;
					mCurTime = 0F;
					mSprite_Time.spriteName = "ui_hud_djs_" + (int)mTime;
					mTS_Time.ResetToBeginning();
					mTS_Time.PlayForward();
					mTA_Time.ResetToBeginning();
					mTA_Time.PlayForward();
				}
				
				// After mTime falls below 1, the outer check fails on every later call, so the
				// timer is added once.
				if (mTime < 1)
				{
					mSprite_Time.gameObject.SetActive(false);
					
					mTPLeftBG.PlayForward ();
					mTPRightBG.PlayForward ();
					
					// ShowReady waits as long as the left background takes to close.
					Singleton<TimerManager>.Instance.AddTimer(mTPLeftBG.duration ,false, 0, ShowReady);
				}
			}
		}
		
		void ShowReady(params object[] obj)
		{
			mSpriteReady.gameObject.SetActive(true);
			mSpGo.gameObject.SetActive(true);
			mTSGo.PlayForward();
		}
		
		/// <summary>
		/// time is the whole number of seconds to show; the +1 lets the last digit stay for a full
		/// second before mTime falls below 1.
		/// </summary>
		public void SetDelayTime(float time)
		{
			mTime = time+1;
			mSprite_Time.spriteName = "ui_hud_djs_" + (int)time;
			mTS_Time.ResetToBeginning();
			mTS_Time.PlayForward();
			mTA_Time.ResetToBeginning();
			mTA_Time.PlayForward();
		}
	}
}
