/*
 * Level-up dialog for one role or one weapon, with a gold-priced single-level upgrade and a
 * diamond-priced jump to max level. InitWndUpLv must run after OnOpen has bound the widgets. It
 * records which kind of item is upgraded and the info window that holds it. A click goes to
 * CommonUpLv or SuperUpLv, which check the level cap and pass a success callback to the
 * GameDataManager payment call. That callback builds a replacement entity, and RoleUpLvSucceed or
 * WeaponUpLvSucceed swaps it into shared game data, refreshes the labels and notifies the list
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;
using System;

namespace BeldeVia
{
	public class WndUpLv : Window<WndUpLv>
	{
		/// <summary>
		/// Selects which entity the dialog upgrades; with EUT_None both upgrade paths return
		/// without doing anything.
		/// </summary>
		public enum EUpLvType
		{
			EUT_None = 0,
			EUT_Role,
			EUT_Weapon,
		}
		
		/// <summary>
		/// Set by InitWndUpLv; decides whether mRole or mWeapon is read, so only the one matching
		/// this type needs to be non-null.
		/// </summary>
		private EUpLvType mUpLvType;
		private WndWeaponInfo mWeapon;
		private WndRoleInfo mRole;
		
		private UILabel mLabelCommonCost;
		private UISprite mSpriteCommonUpIcon;

		private UISprite mSpriteUp1;
		private UISprite mSpriteUp2;
		private UISprite mSpriteUp3;
		private UILabel mLabelLv;

		private UILabel mlabeltext1;
		private UILabel mlabeltext2;
		private UILabel mlabeltext3;
		
		private UILabel mlabelCurlv;
		private UILabel mlabelCurdemage;
		private UILabel mlabelCurbullets;
		
		private UILabel mlabelNextlv;
		private UILabel mlabelNextdemage;
		private UILabel mlabelNextbullets;
		
		private UILabel mlabelName;

		private UIButton mButtonCommonUpLv;
		private UIButton mButtonSuperUpLv;
		private UILabel mLabelCommonUpLv;
		private UILabel mLabelSuperUpLv;
		private UIWidget mWidgetSuccess;
		
		/// <summary>
		/// Both prices are overwritten from the player data each time InitWndUpLv runs;
		/// mSuperUpDiamond is the amount SuperUpLv charges and reports.
		/// </summary>
		private uint mSuperUpSourceDiamond = 120;
		private uint mSuperUpDiamond = 80;
		
		public override string PrefabName
		{
			get
			{
				return "WndUpLv";
			}
		}
		
		/// <summary>
		/// Clears the target until InitWndUpLv supplies one, so an upgrade click that arrives
		/// before then does nothing.
		/// </summary>
		protected override bool OnOpen()
		{
			mUpLvType = EUpLvType.EUT_None;
			mWeapon = null;
			mRole = null;
			
			mLabelCommonCost = Label("Label_CommonCost");
			
			mSpriteCommonUpIcon = Sprite("Sprite_CommonUpIcon");

			mLabelLv = Label("Label_Lv");


			mlabeltext1 = Label("Label_text1");
			mlabeltext2 = Label("Label_text2");
			mlabeltext3 = Label("Label_text3");

			mlabelCurlv = Label("Label_Curlv");
			mlabelCurdemage = Label("Label_Curdemage");
			mlabelCurbullets = Label("Label_Curbullets");
			
			mlabelNextlv = Label("Label_Nextlv");
			mlabelNextdemage = Label("Label_Nextdemage");
			mlabelNextbullets = Label("Label_Nextbullets");
			
			mlabelName = Label("Label_Name");

			mWidgetSuccess = UWidget("Widget_Upsuccess");

			mSpriteUp1 = Sprite("Sprite_Up1");
			mSpriteUp2 = Sprite("Sprite_Up2");
			mSpriteUp3 = Sprite("Sprite_Up3");

			mButtonCommonUpLv = UButton("Button_CommonUpLv");
			mButtonSuperUpLv = UButton("Button_SuperUpLv");
			mLabelCommonUpLv = Label("Label_CommonUpLv");
			mLabelSuperUpLv = Label("Label_SuperUpLv");


			// Turns off model rotation and both preview cameras while the dialog is open; OnClose
			// turns the same three back on, so the two lists must stay in step.
			UIHelper.ActionModelArcBall (false);
			Window<WndRole>.Instance.ViewCamera.SetActive (false);
			Window<WndWeapon>.Instance.ViewCamera.SetActive (false);
			
			return true;
		}
		
		protected override bool OnClose()
		{
			UIHelper.ActionModelArcBall (true);
			Window<WndRole>.Instance.ViewCamera.SetActive (true);
			Window<WndWeapon>.Instance.ViewCamera.SetActive (true);
			return true;
		}
		
		protected override void OnClicked( GameObject go )
		{
			// Every button, including return, is ignored while the tutorial manager reports it
			// disabled.
			if(Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
			{
				switch(go.name)
				{
				case "Button_UpLvReturn":
					Close();
					break;
				case "Button_CommonUpLv":
					CommonUpLv();
					// The tutorial message and the guide step are sent even when CommonUpLv
					// returned false at the level cap.
					Singleton<TeachManeger>.Instance.SendStepBeginMsg(ETeachStepType.ETST_TapJoy_UpWeoponSend);
					if (Window<WndPromote>.Exist)
						Window<WndPromote>.Instance.LaunchGuide(3);
					break;
				case "Button_SuperUpLv":
					SuperUpLv ();
					break;
				default :
					break;
				}
			}
		}
		
		/// <summary>
		/// Puts newRole at the old entity's index so list order is kept, e.g. an entity at index 2
		/// is removed and newRole is inserted at index 2; mRole.Entity must be in Roles.
		/// </summary>
		private void RoleUpLvSucceed( RoleDataEntity newRole )
		{
			int tIndex = Singleton<GameDataManager>.Instance.Roles.IndexOf(mRole.Entity);

			Singleton<GameDataManager>.Instance.Roles.Remove(mRole.Entity);
			Singleton<GameDataManager>.Instance.Roles.Insert(tIndex, newRole);

			// This check and the IndexOf above use mRole.Entity as the old entity, which is why
			// both run before mRole.SetRoleInformation receives newRole.
			if (Singleton<GameDataManager>.Instance.CurRole == mRole.Entity)
			{
				Singleton<GameDataManager>.Instance.CurRole = newRole;
				Window<WndMain>.Instance.SetPlayerFightPoint();
			}


			// Saves the new level in player preferences under the role ID.
			PlayerPrefs.SetInt(newRole.ID, (int)newRole.CurrentLevel);

			// At the cap the cost is blanked and the level shows MAX; otherwise the success banner
			// plays and the columns are rewritten for a role, with the weapon-only sprites and
			// next-level fields cleared.
			if(newRole.CurrentLevel >= newRole.MaxLevel)
			{
				mLabelCommonCost.text = string.Empty;
				mLabelLv.text = "MAX";
				mLabelCommonUpLv.text = Localization.Get("1120003");
			}else{

				ShowUpSuccess();

				mSpriteUp2.gameObject.SetActive(false);
				mSpriteUp3.gameObject.SetActive(false);

				mlabelCurlv.text = string.Format("LV.{0}", newRole.CurrentLevel);



				mlabelNextlv.text = string.Empty;



				mlabeltext1.text = string.Empty;
				mlabeltext2.text = Localization.Get("1350008");
				mlabeltext3.text = string.Empty;

				mlabelNextbullets.text = string.Empty;
				// For roles the next-damage label is reused to show MaxHp.
				mlabelNextdemage.text = newRole.MaxHp.ToString();

				mLabelCommonCost.text = ((uint)(newRole.Gold__ROLE_GROWTH_LV)).ToString();
				mLabelLv.text = newRole.CurrentLevel.ToString();
			}

			mRole.SetRoleInformation(newRole, 0);

			// Relies on WndRole having a selected item, since CurSelItem is used without a check.
			Window<WndRole>.Instance.CurSelItem.RoleLvUpSucceed(newRole);
			Window<WndRole>.Instance.UpdateArrow();
		}
		
		/// <summary>
		/// Same replacement flow as RoleUpLvSucceed, applied to Weapons and CurWeapon, with the
		/// labels showing the next level, CurAttack and MaxMagazineNum.
		/// </summary>
		private void WeaponUpLvSucceed( WeaponDataEntity newWeapon )
		{
			int tIndex = Singleton<GameDataManager>.Instance.Weapons.IndexOf(mWeapon.Entity);

			Singleton<GameDataManager>.Instance.Weapons.Remove(mWeapon.Entity);
			Singleton<GameDataManager>.Instance.Weapons.Insert(tIndex, newWeapon);

			if (Singleton<GameDataManager>.Instance.CurWeapon == mWeapon.Entity)
			{
				Singleton<GameDataManager>.Instance.CurWeapon = newWeapon;
				Window<WndMain>.Instance.SetPlayerFightPoint();
			}

			PlayerPrefs.SetInt(newWeapon.ID, (int)newWeapon.CurrentLevel);

			if(newWeapon.CurrentLevel >= newWeapon.MaxLevel)
			{
				mLabelCommonCost.text = string.Empty;
				mLabelLv.text = "MAX";
				mLabelCommonUpLv.text = Localization.Get("1120003");
			}else{

				ShowUpSuccess();
				

				mlabeltext1.text = Localization.Get("1020025");
				mlabeltext2.text = Localization.Get("1080001");
				mlabeltext3.text = Localization.Get("1080009");

				mlabelNextlv.text = string.Format("{0}", newWeapon.CurrentLevel);

				mlabelNextdemage.text = newWeapon.CurAttack().ToString();
				mlabelNextbullets.text = newWeapon.MaxMagazineNum.ToString();

				mLabelCommonCost.text = ((uint)(newWeapon.Gold__WEAPON_GROWTH_LV)).ToString();
				mLabelLv.text = newWeapon.CurrentLevel.ToString();
			}

			mWeapon.SetWeaponInformation(newWeapon, 0);
			Window<WndWeapon>.Instance.CurSelItem.WeaponLvUpSucceed(newWeapon);
			Window<WndWeapon>.Instance.UpdateArrow();
		}

		/// <summary>
		/// Restarts the success banner: the widget and all three sprites are shown, alpha is forced
		/// to 1, and the TweenAlpha is rewound and played again.
		/// </summary>
		public void ShowUpSuccess()
		{
			mWidgetSuccess.gameObject.SetActive (true);
			mSpriteUp1.gameObject.SetActive (true);
			mSpriteUp2.gameObject.SetActive (true);
			mSpriteUp3.gameObject.SetActive (true);
		
			mWidgetSuccess.alpha = 1;
			mWidgetSuccess.GetComponent<TweenAlpha>().ResetToBeginning();
			mWidgetSuccess.GetComponent<TweenAlpha>().PlayForward();
		}
		
		/// <summary>
		/// Completion step for a gold upgrade: plays the pay sound, counts one daily task and
		/// builds an entity one level higher, e.g. CurrentLevel 4 gives 5. It then plays an effect
		/// on the icon, passing EffectHandler, which destroys the effect it receives.
		/// </summary>
		private void CommonUpLvSucceed()
		{
			Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", EAudioType.EAT_Sound);
			
			Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_UpRoleOrWeapon);
			if (mUpLvType == EUpLvType.EUT_Role)
			{
				RoleDataEntity tNewRole = new RoleDataEntity(mRole.Entity.ID, mRole.Entity.CurrentLevel + 1);
				RoleUpLvSucceed(tNewRole);
				Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("7");
			}
			else
			{
				WeaponDataEntity tNewWeapon = new WeaponDataEntity(mWeapon.Entity.ID, mWeapon.Entity.CurrentLevel + 1);
				WeaponUpLvSucceed(tNewWeapon);
				Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("8");
			}

			Singleton<UEffectManager>.Instance.PlayEffect("effect_wuqisji", mSpriteCommonUpIcon.gameObject, true, true,
			                                              EffectHandler);

			Window<WndMain>.Instance.SetPlayerGold();
		}
		
		/// <summary>
		/// Completion step for the diamond upgrade: counts the daily task once per level skipped,
		/// e.g. CurrentLevel 3 and MaxLevel 10 count 7, then builds the entity at MaxLevel. It also
		/// reports the purchase at mSuperUpDiamond, adds 20000 gold and refreshes the gold and
		/// diamond displays.
		/// </summary>
		private void SuperUpLvSucceed()
		{
			if (mUpLvType == EUpLvType.EUT_Role)
			{
				Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_UpRoleOrWeapon, (int)(mRole.Entity.MaxLevel - mRole.Entity.CurrentLevel));
				RoleDataEntity tNewRole = new RoleDataEntity(mRole.Entity.ID, mRole.Entity.MaxLevel);
				RoleUpLvSucceed(tNewRole);

				DataStatisticOperator.OnPurchase("一键满级_" + mRole.Entity.Name, 1, (int)mSuperUpDiamond);
			}
			else
			{
				Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_UpRoleOrWeapon, (int)(mWeapon.Entity.MaxLevel - mWeapon.Entity.CurrentLevel));
				WeaponDataEntity tNewWeapon = new WeaponDataEntity(mWeapon.Entity.ID, mWeapon.Entity.MaxLevel);
				WeaponUpLvSucceed(tNewWeapon);

				DataStatisticOperator.OnPurchase("一键满级_" + mWeapon.Entity.Name, 1, (int)mSuperUpDiamond);
			}
			Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", EAudioType.EAT_Sound);
			
			Singleton<GameDataManager>.Instance.AddGold(20000);

			Window<WndMain>.Instance.SetPlayerGold ();
			Window<WndMain>.Instance.SetPlayerDiamond ();
		}

		private void EffectHandler(UEffect ue)
		{
			Singleton<UEffectManager>.Instance.DestroyEffect(ue);
		}
		
		/// <summary>
		/// Returns false without charging when there is no target or the target is already at
		/// MaxLevel; otherwise passes the growth cost to CostGold with CommonUpLvSucceed as the
		/// callback.
		/// </summary>
		private bool CommonUpLv()
		{
			uint tCost = 0;
			if (mUpLvType == EUpLvType.EUT_None)
			{
				return false;
			}
			
			if(mUpLvType == EUpLvType.EUT_Role)
			{
				if(mRole.Entity.CurrentLevel >= mRole.Entity.MaxLevel)
				{
					return false;
				}
				
				tCost = mRole.Entity.Gold__ROLE_GROWTH_LV;
				Singleton<GameDataManager>.Instance.CostGold(tCost,CommonUpLvSucceed);
			}
			else
			{
				if(mWeapon.Entity.CurrentLevel >= mWeapon.Entity.MaxLevel)
				{
					return false;
				}
				
				tCost = mWeapon.Entity.Gold__WEAPON_GROWTH_LV;
				// While the tutorial's free level-up check passes, the weapon cost becomes 0.
				if(Singleton<TeachManeger>.Instance.CheckTeachSixthStepAndFreeLevelUp())
					tCost = 0;
				Singleton<GameDataManager>.Instance.CostGold(tCost,CommonUpLvSucceed);
			}
			return true;
		}
		
		/// <summary>
		/// Uses the same guards as CommonUpLv, then calls CostDiamond with mSuperUpDiamond, passing
		/// SuperUpLvSucceed and this method itself as the callbacks.
		/// </summary>
		private void SuperUpLv()
		{
			if (mUpLvType == EUpLvType.EUT_None)
			{
				return;
			}
			
			if(mUpLvType == EUpLvType.EUT_Role)
			{
				if(mRole.Entity.CurrentLevel >= mRole.Entity.MaxLevel)
				{
					return;
				}

				Singleton<GameDataManager>.Instance.CostDiamond(mSuperUpDiamond, SuperUpLvSucceed,SuperUpLv);
			}
			else
			{
				if(mWeapon.Entity.CurrentLevel >= mWeapon.Entity.MaxLevel)
				{
					return;
				}

				Singleton<GameDataManager>.Instance.CostDiamond(mSuperUpDiamond, SuperUpLvSucceed,SuperUpLv);
			}
		}
        #region 回调方法
        /// <summary>
        /// Rewinds the finished tween and hides its object so that ShowUpSuccess can replay it from
        /// the start.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			tween.ResetToBeginning();
			go.SetActive (false);
		}
		#endregion
		
		/// <summary>
		/// Writes widgets bound in OnOpen, so it must run after it. The banner starts hidden, and
		/// the icon and name come from the selected entity. At MaxLevel the cost is blanked and the
		/// level reads MAX.
		/// </summary>
		public void InitWndUpLv(EUpLvType type, WndWeaponInfo weapon, WndRoleInfo role)
		{
			mUpLvType = type;
			mWeapon = weapon;
			mRole = role;
			mWidgetSuccess.gameObject.SetActive (false);
			if(mUpLvType == EUpLvType.EUT_Role)
			{
				mSpriteCommonUpIcon.spriteName = mRole.Entity.AvatarIcon;
				mSpriteCommonUpIcon.MakePixelPerfect();
	
				mlabelName.text = Localization.Get(mRole.Entity.Name);
				
				
				if (mRole.Entity.CurrentLevel >= mRole.Entity.MaxLevel)
				{
					mLabelCommonCost.text = string.Empty;
					mLabelLv.text = "MAX";
					mLabelCommonUpLv.text = Localization.Get("1120003");
				}else{
					mLabelLv.text = mRole.Entity.CurrentLevel.ToString();
					mLabelCommonCost.text = ((uint)(mRole.Entity.Gold__ROLE_GROWTH_LV)).ToString();
				}
			}
			else if(mUpLvType == EUpLvType.EUT_Weapon)
			{
				mSpriteCommonUpIcon.spriteName = mWeapon.Entity.BagIcon;
				mSpriteCommonUpIcon.MakePixelPerfect();
	
				mlabelName.text = Localization.Get(mWeapon.Entity.Name);
				
				
				if (mWeapon.Entity.CurrentLevel >= mWeapon.Entity.MaxLevel)
				{
					mLabelCommonCost.text = string.Empty;
					mLabelLv.text = "MAX";
					mLabelCommonUpLv.text = Localization.Get("1120003");
				}else{
					mLabelLv.text = mWeapon.Entity.CurrentLevel.ToString();
					mLabelCommonCost.text = ((uint)(mWeapon.Entity.Gold__WEAPON_GROWTH_LV)).ToString();
				}
			}
			// Both diamond prices are reloaded from the player data on every init.
			mSuperUpSourceDiamond = Singleton<GameDataManager>.Instance.Player.OriginalPrice;
			mSuperUpDiamond = Singleton<GameDataManager>.Instance.Player.Price;
		}
	}
}
