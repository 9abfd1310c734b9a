/*
 * Offers to revive the player after death, or to give up. SetPlayer stores the dead unit, its
 * resource id and position, and plays a death sound. OnShow picks the cost shown: free, a relive
 * currency item, or a diamond price. PayRevive pays in the same order. PayReviveSuccess sends a
 * CMD_REVIVE message with the stored unit data.
 */
using UnityEngine;

namespace BeldeVia
{
	public class WndRevive : Window<WndRevive>
	{
		private Unit mPlayer;
		private string mResID;
		private Vector3 mPosition;
		private UILabel mLabel_TimeS;
		private UILabel mLabel_TimeM;
		private UILabel mLabel_Score;
		private UILabel mLabel_Gold;
		private UILabel mLabelcost;
		private UILabel mLabel_ReliveCost;
		private UILabel mLabel_HaveNum;
		private UIWidget mWidget_CostDiamond;
		private UIWidget mWidget_CostReliveCurrency;
		private UILabel mlabeltip;
		private UIWidget mWidgetReliveguide; //复活引导页
		/// <summary>
		/// Diamond price set by SetReliveCostInfo; PayRevive's diamond branch reads it under the
		/// same conditions, so it is set before use.
		/// </summary>
		private uint mReliveCost;
		
		public WndRevive()
		{
		}
		
		public override string PrefabName
		{
			get
			{
				return "WndRevive";
			}
		}
		
		public void SetPlayer(Unit player, string resID, Vector3 pos)
		{
			mPlayer	= player;
			mResID	= resID;
			mPosition = pos;
			// Units that are neither man nor woman play no death sound.
			if(mPlayer.GetUnitSex() == EPlayerSex.EPS_Man)
			{
				Singleton<AudioManager>.Instance.Play("Audio_Man_Dead", AudioManager.AudioCategory.Game);
			}
			else if(mPlayer.GetUnitSex() == EPlayerSex.EPS_Woman)
			{
				Singleton<AudioManager>.Instance.Play("Audio_Woman_Dead", AudioManager.AudioCategory.Game);
			}
		}
	
		protected override void OnClicked(GameObject go)
		{
			switch(go.name)
			{
				case "Button_Back":
				
					// Giving up in ELT_WuJin mode settles the run as a win with the current time
					// and score; in another level the server started, as a loss. Teach levels
					// return to the main city and are flagged as given up. Other levels go on to
					// the weapon recommendation.
					if(Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin || WndMainCity.ServerLevel)
					{
						Message msg					= new Message("CMD_SETTLEACCOUNT");
						msg.AddArg("Win", Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin);
						msg.AddArg("Time", Singleton<LevelManager>.Instance.CurPlayingTime);
						msg.AddArg("Integral", Singleton<LevelManager>.Instance.CurIntegral);
						msg.AddArg("MaxSpawnTimes", Singleton<LevelManager>.Instance.MaxSpawnTimes);
						Singleton<MsgManager>.Instance.SendMessage(msg);
					}
					else if(Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
					{
						Data.Global.GiveUp			= true;
						Message msg					= new Message("CMD_ENTERMAINCITY");
						Singleton<MsgManager>.Instance.SendMessage(msg);
						DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), true, "dead");
					}
					else
					{
						Window<WndRecommendWeapon>.Instance.Open(true);
					}
					
					Hide();				
					break;
				case "Button_Relive":
					PayRevive();
					break;
			}
		}
		
		protected override bool OnClose()
		{
			mPlayer						= null;
			mResID						= null;
			mLabel_TimeS				= null;
			mLabel_TimeM				= null;
			mLabel_Score				= null;
			mLabel_Gold					= null;
			mLabel_ReliveCost			= null;
			mLabel_HaveNum				= null;
			mWidget_CostDiamond			= null;
			mWidget_CostReliveCurrency	= null;
			
			return true;
		}
		
		protected override bool OnOpen()
		{
			mLabel_TimeS				= Label("Label_TimeS");
			mLabel_TimeM				= Label("Label_TimeM");
			mLabel_Score				= Label("Label_Score");
			mLabel_Gold					= Label("Label_Gold");
			mlabeltip					= Label("Label_tip");
			mLabel_ReliveCost			= Label("Label_CostNum");
			mLabelcost					= Label("Label_cost");
			mWidgetReliveguide			= UWidget("Widget_Dialogue");
			mLabel_HaveNum				= Label("Label_HaveNum");
			mWidget_CostDiamond			= UWidget("Widget_CostDiamond");
			mWidget_CostReliveCurrency	= UWidget("Widget_CostReliveCurrency");
			
			return true;
		}

		protected override bool OnShow()
		{
			SetReliveCostInfo();
			return true;
		}
		
		void PayRevive()
		{
			// Payment order: a free first revive, then one relive currency item, then diamonds.
			int currency = Singleton<GameDataManager>.Instance.GetReliveCurrencys();
			if(Singleton<GameDataManager>.Instance.FirstRevive())
			{
				PayReviveSuccess();

			}else if(currency > 0)
			{
				Singleton<GameDataManager>.Instance.AddReliveCurrency(-1);
				PayReviveSuccess();

			}else
			{
				// PayRevive itself is passed as the second callback, so any call through it runs
				// this same choice of payment again.
				Singleton<GameDataManager>.Instance.CostDiamond(mReliveCost,  PayReviveSuccess, PayRevive);
			}
		}

		public void PayReviveSuccess()
		{
			Singleton<GameDataManager>.Instance.ReliveSuccess();
			Message msg					= new Message("CMD_REVIVE");
			msg.AddArg("Unit", mPlayer);
			// The field is cleared once the unit has been added to the message, so the window no
			// longer refers to the unit.
			mPlayer						= null;
			msg.AddArg("ResID", mResID);
			msg.AddArg("Position", mPosition);
			Singleton<MsgManager>.Instance.SendMessage(msg);
			Hide();	
		}
		
		
		void SetReliveCostInfo()
		{ //设置复活信息
			if(PlayerPrefs.GetInt("FirstDead", 0)==0)
			{//第一次死亡：弹出说明气泡
				mWidgetReliveguide.gameObject.SetActive(true);
				// The "FirstDead" flag is saved in PlayerPrefs, so the guide appears only once for
				// all later deaths.
				PlayerPrefs.SetInt("FirstDead", 1);
			}
			else
			{
				mWidgetReliveguide.gameObject.SetActive(false);
			}

			int currencys = Singleton<GameDataManager>.Instance.GetReliveCurrencys();

			// Both cost widgets are hidden first, and then at most one is shown.
			mWidget_CostDiamond.gameObject.SetActive(false);
			mWidget_CostReliveCurrency.gameObject.SetActive(false);

			if(! Singleton<GameDataManager>.Instance.FirstRevive() )
			{
				mlabeltip.text = string.Empty;
				mLabelcost.text = Localization.Get("1280001");
				if(currencys > 0)
				{
					mWidget_CostReliveCurrency.gameObject.SetActive(true);
					// The localized text has its "$" replaced by the count, so 3 items put 3 in
					// that place.
					mLabel_HaveNum.text = "(" + Localization.Get("1280005").Replace("$", currencys.ToString()) + ")";
				}else
				{
					mWidget_CostDiamond.gameObject.SetActive(true);
					mReliveCost = Singleton<GameDataManager>.Instance.GetReliveCost();
					mLabel_ReliveCost.text = mReliveCost.ToString();
				}
			}else
			{
				// A free revive shows a tip and no cost label.
				mlabeltip.text = Localization.Get("1330031");
				mLabelcost.text = string.Empty;
			}

		}
		
	}
}
