/*
 * Pauses a running level: it freezes game time, hides the combat HUD, and shows the current time,
 * gold, score and three task entries. Continue reverses the pause. Return banks the gold, and
 * experience if the player is below max level, saves the data, and goes to the main city. A toggle
 * switches the auto-present setting, and two sprites show its state.
 */
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndPause : Window<WndPause>
	{	
		private UILabel mLabelGold;
		private UILabel mLabelScore;
		private UILabel mLabelMinutes;
		private UILabel mLabelSeconds;
		private UISprite mSprite_Present_Open;
		private UISprite mSprite_Present_Close;
		private UIGrid mGridTask;

		/// <summary>
		/// Filled with three ItemTask entries in OnOpen and emptied in OnClose. OnShow indexes the
		/// three task records by position in this list.
		/// </summary>
		private List<WindowItem> mTaskItems = new List<WindowItem>();
		
		public WndPause()
		{
		}
		
		public override string PrefabName
		{
			get
			{
				return "WndPause";
			}
		}
		
		protected override bool OnShow()
		{
			Singleton<InputManager>.Instance.EnableJoystick = false;
			// A time scale of 0 stops time-scaled updates until Continue or Return sets it back to
			// 1.
			UnityEngine.Time.timeScale	= 0f;
			Window<WndCombat>.Instance.Hide();
			
			// Time and gold are copied from the combat HUD's labels, so the pause screen shows
			// what the HUD showed.
			mLabelMinutes.text			= Window<WndCombat>.Instance.LabelMinutes.text;
			mLabelSeconds.text			= Window<WndCombat>.Instance.LabelSeconds.text;
			mLabelGold.text				= Window<WndCombat>.Instance.LabelDropGold.text;
			mLabelScore.text			= Singleton<LevelManager>.Instance.CurIntegral.ToString();
			
			// Adds 1% of the score to the player's experience, e.g. CurIntegral 2500 adds 25.
			uint exp = Singleton<GameDataManager>.Instance.Player.CurrentExp + (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
			PlayerDataEntity data		= new PlayerDataEntity("normal", exp);
			// Order is monster, gold, integral, matched by index to ItemTask0, ItemTask1 and
			// ItemTask2.
			TaskDataEntity[] taskDatas	= new TaskDataEntity[3];
			taskDatas[0]				= Singleton<GameDataManager>.Instance.MonsterTask;
			taskDatas[1]				= Singleton<GameDataManager>.Instance.GoldTask;
			taskDatas[2]				= Singleton<GameDataManager>.Instance.IntegralTask;
			
			int num						= 0;
			foreach (WindowItem iter in mTaskItems)
			{
				ItemTask item		= iter as ItemTask;
				if (item != null)
				{
					item.SetItemTask(taskDatas[num], false, false);
				}
				// num advances even for entries that are not ItemTask, so each record stays
				// matched to its position in the list.
				++num;
			}
			
			return true;
		}

		protected override bool OnOpen()
		{
			mLabelGold					= Label("Label_Gold");
			mLabelScore					= Label("Label_Score");
			mLabelMinutes				= Label("Label_LevelTimeM");
			mLabelSeconds				= Label("Label_LevelTimeS");
			mGridTask					= Grid ("Grid_Task");
			
			for (int i = 0; i < 3; ++i)
			{
				ItemTask item		= new ItemTask(this, mGridTask.gameObject, "ItemTask" + i);
				mTaskItems.Add(item);
			}

			mSprite_Present_Open		= Sprite ("Sprite_PresentOpen");
			mSprite_Present_Close		= Sprite ("Sprite_PresentClose");
			
			// Runs after both present sprites are found, because it toggles them.
			SetPresentInfo ();
						
			return true;
		}

		protected override bool OnClose()
		{
			foreach (WindowItem iter in mTaskItems)
			{
				iter.Destroy();
			}
			// Clearing the list keeps a later OnOpen from adding three more entries beside the
			// destroyed ones.
			mTaskItems.Clear();
			
			mLabelGold					= null;
			mLabelScore					= null;
			mLabelMinutes				= null;
			mLabelSeconds				= null;
			mGridTask					= null;
			
			return true;
		}

		protected override void OnClicked(UnityEngine.GameObject go)
		{
			switch (go.name)
			{
				case "Button_Continue":
				{
					UnityEngine.Time.timeScale	= 1f;
					Singleton<InputManager>.Instance.EnableJoystick = true;
					Window<WndCombat>.Instance.Show();
					Hide();
					break;
				}
				case "Button_Return":
				{
					UnityEngine.Time.timeScale	= 1f;
					// The gold label's text is parsed as a number; Convert.ToUInt32 throws if it
					// is not numeric.
					Singleton<GameDataManager>.Instance.AddGold(System.Convert.ToUInt32(Window<WndCombat>.Instance.LabelDropGold.text));

					// Experience is added only below max level, and Player is rebuilt from the new
					// total.
					if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel) 
					{
						Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
						Singleton<GameDataManager>.Instance.Player	= new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
					}
					
					// Saves before leaving for the main city, with the mission recorded as ended
					// by "quit".
					Singleton<GameDataManager>.Instance.SaveAccountData();
					Singleton<GameDataManager>.Instance.SaveTaskData();

					Message msg = new Message("CMD_ENTERMAINCITY");
					Singleton<MsgManager>.Instance.SendMessage(msg);
					DataStatisticOperator.EndMission(Data.Global.LevelID.ToString(), true, "quit");
					Hide();
					break;
				}
				case "Button_Present":
				{
					Singleton<GameDataManager>.Instance.AutoPresent = !Singleton<GameDataManager>.Instance.AutoPresent;
					SetPresentInfo ();
					break;
				}
			}
		}

		/// <summary>
		/// Shows exactly one of the two present sprites, matching the current AutoPresent value.
		/// </summary>
		private void SetPresentInfo()
		{
			if(Singleton<GameDataManager>.Instance.AutoPresent)
			{
				mSprite_Present_Open.gameObject.SetActive (true);
				mSprite_Present_Close.gameObject.SetActive (false);
			}
			else
			{
				mSprite_Present_Close.gameObject.SetActive (true);
				mSprite_Present_Open.gameObject.SetActive (false);
			}
		}
	
	}

}
