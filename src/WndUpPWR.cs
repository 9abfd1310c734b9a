/*
 * Shortcut popup shown before a level that sends the player to the weapon, role or equipment
 * screens, or starts the fight. Each screen shortcut plays a sound, closes WndLevelReady, hides
 * WndLevel, opens its target and then closes this popup. Equipment stays locked until the tutorial
 * step reaches ETST_7_Fight.
 */
using UnityEngine;
using BeldeVia.Data;
using System;

namespace BeldeVia
{   
	public class WndUpPWR : Window<WndUpPWR>
	{		
		private UIButton mButtonClose;
		private UIButton mButtonEuqipment;
		private UIButton mButtonWeapon;
		private UIButton mButtonRole;
		private UIButton mButtonFight;
		private UISprite mSprite_EquipLock;

		public override string PrefabName
		{
			get
			{
				return "WndUpPWR";
			}
		}
		
		protected override bool OnOpen()
		{			
			mButtonClose = UButton("Button_Close");
			mButtonEuqipment = UButton("Button_Equipment");
			mButtonWeapon = UButton("Button_Weapon");
			mButtonRole = UButton("Button_Role");
			mButtonFight = UButton("Button_Fight");
			mSprite_EquipLock = Sprite("Sprite_EquipLock");

			// The lock sprite is hidden once TeachStep reaches ETST_7_Fight; the equipment click
			// applies the same test.
			if (Singleton<GameDataManager>.Instance.TeachStep >= (int)ETeachStepType.ETST_7_Fight)
				mSprite_EquipLock.gameObject.SetActive (false);


			return true;
		}
		
		protected override void OnClicked( GameObject go )
		{
			switch(go.name)
			{
			case "Button_Close":
				Close();
				break;
			case "Button_Weapon":
				Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.EAT_Sound);
				Window<WndLevelReady>.Instance.Close();
				Window<WndLevel>.Instance.Hide();
				Window<WndMain>.Instance.OpenSecondLvWnd("Button_Weapon");
				Close();
				break;
			case "Button_Role":
				Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.EAT_Sound);
				Window<WndLevelReady>.Instance.Close();
				Window<WndLevel>.Instance.Hide();
				Window<WndMain>.Instance.OpenSecondLvWnd("Button_Role");
				Close();
				break;
			case "Button_Equipment":
				if(Singleton<GameDataManager>.Instance.TeachStep >= (int)ETeachStepType.ETST_7_Fight)
				{
					Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.EAT_Sound);
					Window<WndLevelReady>.Instance.Close();
					Window<WndLevel>.Instance.Hide();
					Window<WndEquipment>.Instance.Show();
					Close();
				}
				else 
				{
					// Before that step a prompt is shown instead, with the "$" in the localized
					// text replaced by the literal 15. An existing prompt window has its text
					// updated and its tween restarted; otherwise it is opened first.
					if(Window<WndCostPrompt>.Exist)
					{
						Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1350019").Replace("$","15");
						Window<WndCostPrompt>.Instance.ReastTween();
					}
					else
					{
						Window<WndCostPrompt>.Instance.Open(true);
						Window<WndCostPrompt>.Instance.LabelPrompt.text = Localization.Get("1350019").Replace("$","15");
					}
				}
				break;
			// Starts play: closes this popup, clears the drop data with a new empty list and
			// resets the GameManager. It then switches to EGST_Play, records the mission start for
			// Global.LevelID, and closes WndLevelReady if it exists.
			case "Button_Fight":
				Close();
				Singleton<DropItemManager>.Instance.DropData = new System.Collections.Generic.List<ItemMapCell>();
				GameManager.Instance.Reset();
				Singleton<GameStateManager>.Instance.ChangeState( EGameStateType.EGST_Play );
				DataStatisticOperator.StartMission(Global.LevelID.ToString());
				if(Window<WndLevelReady>.Exist)
					Window<WndLevelReady>.Instance.Close();
				break;
			default :
				break;
			}
		}
		
	}
}
