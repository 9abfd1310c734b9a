/*
 * Runs the main-city game state, which shows a rotatable player character with its weapon and an
 * optional mech model in a loaded scene, surrounded by the hub windows. Enter registers message
 * handlers and starts loading the scene asynchronously, and the real setup happens in
 * OnSceneLoadFinished once that load completes. UI messages then rebuild the shown character or
 * swap its weapon, and each rebuild also replaces the mech. Update drives the async loader, the
 * units and a daily sign-in check. Exit and Destroy tear the windows and the shown unit back down.
 */
using System;
using BeldeVia;
using BeldeVia.Data;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
	public sealed class MainCityState : GameState
	{
		/// <summary>
		/// Fixed world position where every shown character is spawned.
		/// </summary>
		private static readonly Vector3 mPosition = new Vector3(0.43f, -0.55598f, -2.51f);

		/// <summary>
		/// Fixed world position where the mech model is spawned, apart from the character.
		/// </summary>
		private static readonly Vector3 mGundamPos = new Vector3(0.86f, -0.94f, -4.58f);

		/// <summary>
		/// Set only in OnSceneLoadFinished from the object tagged MainCamera, and cleared on Exit
		/// or Destroy. The arc-ball rotation binds to it.
		/// </summary>
		private Camera mCamera;

		private Unit mCurUnit;

		/// <summary>
		/// Set together with mGundamPool in CreateGundamToShow and cleared together in
		/// ChangeRoleToShow, so the object always goes back to the pool that spawned it.
		/// </summary>
		private GameObject mGundamObj;

		private ObjectPool mGundamPool;

		public EGameStateType StateType
		{
			get
			{
				return EGameStateType.EGST_MainCity;
			}
		}

		public void Init()
		{
		}

		/// <summary>
		/// Closes or disposes the same hub windows as Exit, plus the rank and endless-ready
		/// windows. It skips unit destruction when no character was ever created.
		/// </summary>
		public void Destroy()
		{
			Window<WndRank>.Instance.Close();
			Window<WndEndlessReady>.Instance.Close();
			Window<WndMain>.Instance.Close();
			Window<WndRole>.Instance.Close();
			Window<WndWeapon>.Instance.Close();
			Window<WndLevel>.Instance.Close();
			Window<WndDailyTask>.Instance.Close();
			Window<WndPaymentOptions>.Instance.Close();
			if (Window<WndPay>.Exist)
			{
				Window<WndPay>.Instance.Dispose();
			}
			if (Window<WndLevelReady>.Exist)
			{
				Window<WndLevelReady>.Instance.Dispose();
			}
			if (Window<WndTeachSecond>.Exist)
			{
				Window<WndTeachSecond>.Instance.Dispose();
			}
			if (Window<WndUpLv>.Exist)
			{
				Window<WndUpLv>.Instance.Dispose();
			}
			if (Window<WndRoleInfo>.Exist)
			{
				Window<WndRoleInfo>.Instance.Dispose();
			}
			if (Window<WndWeaponInfo>.Exist)
			{
				Window<WndWeaponInfo>.Instance.Dispose();
			}
			if (Window<WndAdvertisement>.Exist)
			{
				Window<WndAdvertisement>.Instance.Dispose();
			}
			if (Window<WndSign>.Exist)
			{
				Window<WndSign>.Instance.Dispose();
			}
			if (Window<WndBackpack>.Exist)
			{
				Window<WndBackpack>.Instance.Close();
			}
			if (Window<WndLuckDraw>.Exist)
			{
				Window<WndLuckDraw>.Instance.Close();
			}
			if (Window<WndEquipDetail>.Exist)
			{
				Window<WndEquipDetail>.Instance.Close();
			}
			if (Window<WndSelectNum>.Exist)
			{
				Window<WndSelectNum>.Instance.Close();
			}
			if (Window<WndAwardGiftBag>.Exist)
			{
				Window<WndAwardGiftBag>.Instance.Close();
			}
			if (mCurUnit != null)
			{
				Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
			}
			mCamera = null;
		}

		/// <summary>
		/// Handlers must be registered before the load starts so role and weapon change messages
		/// are caught. The loading window stays up until OnSceneLoadFinished hides it.
		/// </summary>
		public void Enter()
		{
			Singleton<MsgManager>.Instance.Register("UI_ChangeRole", OnMessage);
			Singleton<MsgManager>.Instance.Register("UI_ChangeWeapon", OnMessage);
			Singleton<MsgManager>.Instance.Register("ActionUnitArcBar", OnMessage);
			Singleton<MsgManager>.Instance.Register("CMD_ENTERSKIP", OnMessage);
			Window<WndLoading>.Instance.Show();
			Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("Role", OnSceneLoadFinished, 0.01f);
		}

		/// <summary>
		/// Unregisters the four handlers added in Enter, so messages stop reaching this state once
		/// it is left. Windows that may never have been created are checked with Exist before they
		/// are touched.
		/// </summary>
		public void Exit()
		{
			Singleton<MsgManager>.Instance.Unregister("UI_ChangeRole", OnMessage);
			Singleton<MsgManager>.Instance.Unregister("UI_ChangeWeapon", OnMessage);
			Singleton<MsgManager>.Instance.Unregister("ActionUnitArcBar", OnMessage);
			Singleton<MsgManager>.Instance.Unregister("CMD_ENTERSKIP", OnMessage);
			Window<WndMain>.Instance.Close();
			Window<WndRole>.Instance.Close();
			Window<WndWeapon>.Instance.Close();
			Window<WndLevel>.Instance.Close();
			Window<WndDailyTask>.Instance.Close();
			Window<WndEquipment>.Instance.Close();
			if (Window<WndPay>.Exist)
			{
				Window<WndPay>.Instance.Dispose();
			}
			if (Window<WndLevelReady>.Exist)
			{
				Window<WndLevelReady>.Instance.Dispose();
			}
			if (Window<WndTeachSecond>.Exist)
			{
				Window<WndTeachSecond>.Instance.Dispose();
			}
			if (Window<WndUpLv>.Exist)
			{
				Window<WndUpLv>.Instance.Dispose();
			}
			if (Window<WndRoleInfo>.Exist)
			{
				Window<WndRoleInfo>.Instance.Dispose();
			}
			if (Window<WndWeaponInfo>.Exist)
			{
				Window<WndWeaponInfo>.Instance.Dispose();
			}
			if (Window<WndAdvertisement>.Exist)
			{
				Window<WndAdvertisement>.Instance.Dispose();
			}
			if (Window<WndSign>.Exist)
			{
				Window<WndSign>.Instance.Dispose();
			}
			if (Window<WndBackpack>.Exist)
			{
				Window<WndBackpack>.Instance.Close();
			}
			if (Window<WndLuckDraw>.Exist)
			{
				Window<WndLuckDraw>.Instance.Close();
			}
			if (Window<WndEquipDetail>.Exist)
			{
				Window<WndEquipDetail>.Instance.Close();
			}
			if (Window<WndSelectNum>.Exist)
			{
				Window<WndSelectNum>.Instance.Close();
			}
			if (Window<WndEquipment>.Exist)
			{
				Window<WndEquipment>.Instance.Dispose();
			}
			if (Window<WndAwardGiftBag>.Exist)
			{
				Window<WndAwardGiftBag>.Instance.Close();
			}
			if (Window<WndPaymentOptions>.Exist)
			{
				Window<WndPaymentOptions>.Instance.Close();
			}
			Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
			mCamera = null;
		}

		public void Update(float fTick)
		{
			// Ticks the async loader used by Enter for the scene load.
			Singleton<HelperAsynLoading>.Instance.Update(fTick);
			Singleton<UnitManager>.Instance.Update(fTick);
			// Global.SignInTimeAction gates the per-frame sign-in check, and UpdateSignIn clears
			// it once the check succeeds.
			if (Data.Global.SignInTimeAction)
			{
				UpdateSignIn();
			}
		}

		public void FixedUpdate(float fTick)
		{
		}

		public void LateUpdate(float fTick)
		{
			Singleton<UnitManager>.Instance.LateUpdate(fTick);
		}

		public void OnMessage(Message msg)
		{
			switch (msg.Name)
			{
			case "UI_ChangeRole":
			{
				string resID = msg.GetArg("ID") as string;
				string weaponResId2 = msg.GetArg("WeaponID") as string;
				ChangeRoleToShow(resID, weaponResId2);
				break;
			}
			case "UI_ChangeWeapon":
			{
				string weaponResId = msg.GetArg("ID") as string;
				ChangeWeaponToShow(weaponResId);
				break;
			}
			case "ActionUnitArcBar":
			{
				// Turns the shown unit's capsule collider on or off, so arc-ball picking can be
				// suspended while other UI is active.
				bool flag = (bool)msg.GetArg("Action");
				CapsuleCollider capsuleCollider = mCurUnit.UObject.gameObject.GetComponent<CapsuleCollider>();
				if (capsuleCollider != null)
				{
					capsuleCollider.enabled = flag;
				}
				break;
			}
			case "CMD_ENTERSKIP":
				// Resets the game manager and clears SkipState.EnterPlayStata before switching to
				// the Skip state.
				GameManager.Instance.Reset();
				SkipState.EnterPlayStata = false;
				Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Skip);
				break;
			}
		}

		private void OnSceneLoadFinished()
		{
			// The camera must be captured before any character is created, because
			// CreateRoleToShow binds the arc-ball to it.
			GameObject gameObject = GameObject.FindWithTag("MainCamera");
			mCamera = gameObject.GetComponent<Camera>();
			// Logged in, the level returns to the online hub.
			if (WndMainCity.Back())
				return;
			Window<WndMain>.Instance.Open();
			Window<WndRole>.Instance.Open(false);
			Window<WndWeapon>.Instance.Open(false);
			Window<WndLevel>.Instance.Open(false);
			Window<WndDailyTask>.Instance.Open(false);
			Window<WndBackpack>.Instance.Open(false);
			Window<WndLuckDraw>.Instance.Open(false);
			Window<WndSelectNum>.Instance.Open(false);
			Window<WndEquipDetail>.Instance.Open(false);
			Window<WndEquipment>.Instance.Open(false);
			Window<WndPaymentOptions>.Instance.Open(false);
			// A pending window name is opened only when the tutorial is not at one of the listed
			// steps, and it is cleared afterwards so it opens once. During those steps it stays
			// set for a later visit.
			if (!string.IsNullOrEmpty(Data.Global.OpenWindow) && Singleton<GameDataManager>.Instance.TeachStep != 4 && Singleton<GameDataManager>.Instance.TeachStep != 6 && Singleton<GameDataManager>.Instance.TeachStep != 9 && Singleton<GameDataManager>.Instance.TeachStep != 11 && Singleton<GameDataManager>.Instance.TeachStep != 13 && Singleton<GameDataManager>.Instance.TeachStep != 15 && Singleton<GameDataManager>.Instance.TeachStep != 16)
			{
				Window<WndMain>.Instance.OpenSecondLvWnd(Data.Global.OpenWindow);
				Data.Global.OpenWindow = null;
			}
			DateTime dateTime = DateTime.Now;
			DateTime dateTime2 = DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate);
			// TimeSpan.Days counts whole 24-hour spans, so a SignDate 23 hours ago gives 0 and no
			// window. The sign window also requires today's slot and the last slot of
			// WeekSignStates to be unsigned.
			if ((dateTime - dateTime2).Days >= 1 && Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.SignIndex] == 0 && Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.WeekSignStates.Length - 1] == 0)
			{
				Window<WndSign>.Instance.Open();
			}
			Window<WndLoading>.Instance.Hide();
			Singleton<AudioManager>.Instance.Play("Audio_MainCity_Bgm");
			// Starts tutorial step messages for the same steps that suppress the pending window
			// above, plus steps 1 and 2.
			Singleton<TeachManeger>.Instance.SendStepBeginMsg(1, 2, 4, 6, 9, 11, 13, 15, 16);
			if (Data.Global.GiveUp)
			{
				Window<WndPromote>.Instance.Open();
			}
		}

		/// <summary>
		/// Builds the display character. It switches the weapon only when one is given, sets the
		/// weapon's render mode, adds a special effect for resource "6", makes the unit rotatable,
		/// plays its show pose and sound, and then spawns the mech.
		/// </summary>
		public void CreateRoleToShow(string resID, string weaponResId = "")
		{
			mCurUnit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Player, ECampType.EFT_Friend, resID, mPosition, 0f, 1u, 1u, 0u, true);
			if (!string.IsNullOrEmpty(weaponResId))
			{
				mCurUnit.SwitchWeapon(weaponResId);
			}
			mCurUnit.EquipWeapon.SetPrincipleMode("_MODE_ALL");
			if (resID.Equals("6"))
			{
				UEffect uEffect = Singleton<UEffectManager>.Instance.PlayEffect("effect_juese_zistexiao", mCurUnit.UObject.gameObject);
				mCurUnit.EffectList.Add(uEffect);
			}
			CapsuleCollider capsuleCollider = mCurUnit.UCollider as CapsuleCollider;
			// Setting the radius to half the height turns the capsule into a sphere, e.g. height 2
			// gives radius 1.
			capsuleCollider.radius = capsuleCollider.height / 2f;
			CharacterController characterController = mCurUnit.UObject.gameObject.GetComponent<CharacterController>();
			if (characterController != null)
			{
				characterController.enabled = false;
			}
			UArcBall uArcBall = mCurUnit.UObject.gameObject.GetComponent<UArcBall>();
			if (uArcBall == null)
			{
				uArcBall = mCurUnit.UObject.gameObject.AddComponent<UArcBall>();
			}
			// The arc-ball rotates the unit around Y only and picks on the LocalPlayer, Role and
			// Weapon layers.
			uArcBall.Bind(mCamera, LayerMask.GetMask("LocalPlayer", "Role", "Weapon"), UArcBall.ERotateType.ERT_Y, 0.5f, 0.9f);
			mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());
			PlayWeaponAudio();
			CreateGundamToShow();
		}

		/// <summary>
		/// Destroys the previous unit and returns the mech to its pool before building the new one,
		/// so only one character and one mech are shown at a time.
		/// </summary>
		public void ChangeRoleToShow(string resId, string weaponResId = "")
		{
			if (mCurUnit != null)
			{
				Singleton<UnitManager>.Instance.DestroyUnit(mCurUnit);
			}
			if (mGundamObj != null)
			{
				mGundamPool.Unspawn(mGundamObj);
				mGundamObj = null;
				mGundamPool = null;
			}
			CreateRoleToShow(resId, weaponResId);
		}

		public void ChangeWeaponToShow(string resId)
		{
			// Changes the weapon on the existing unit without rebuilding it, so the mech stays in
			// place.
			mCurUnit.SwitchWeapon(resId);
			mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());
			PlayWeaponAudio();
		}

		public void CreateGundamToShow()
		{
			// Only a Player carries the startup strategic prop that names a mech. For any other
			// unit, or a prop without a mech resource ID, nothing is spawned.
			Player player = mCurUnit as Player;
			if (player == null)
			{
				return;
			}
			StrategicPropDataEntity strategicPropDataEntity = new StrategicPropDataEntity(player.Property.StartupStrategicProp);
			if (string.IsNullOrEmpty(strategicPropDataEntity.GundamResID))
			{
				return;
			}
			GundamDataEntity gundamDataEntity = new GundamDataEntity(strategicPropDataEntity.GundamResID);
			if (gundamDataEntity == null)
			{
				return;
			}
			string perfab = gundamDataEntity.Perfab;
			mGundamPool = Singleton<ObjectPoolManager>.Instance.GetPool(perfab);
			mGundamObj = mGundamPool.Spawn(mGundamPos);
			Singleton<AudioManager>.Instance.Play("Audio_JiQiRen_Show", AudioManager.ETag.ET_Effect);
			SkinnedMeshRenderer[] componentsInChildren = mGundamObj.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				SkinnedMeshRenderer skinnedMeshRenderer = componentsInChildren[i];
				// Clears all four render-mode keywords and then enables only _MODE_ALL, matching
				// the mode set on the character's weapon. Accessing .material gives each renderer
				// its own material instance.
				skinnedMeshRenderer.material.DisableKeyword("_MODE_SHOWCASE");
				skinnedMeshRenderer.material.DisableKeyword("_MODE_GAMEPLAY");
				skinnedMeshRenderer.material.DisableKeyword("_MODE_GAMEPLAY_RIMLIGHTING");
				skinnedMeshRenderer.material.DisableKeyword("_MODE_ALL");
				skinnedMeshRenderer.material.EnableKeyword("_MODE_ALL");
			}
		}

		/// <summary>
		/// Builds the clip name from a weapon-type prefix and a sex suffix, e.g. EWT_SnipeGun with
		/// EPS_Man gives "Audio_JuJiShow_PlayerMan". Other weapon types leave the name null and
		/// play nothing.
		/// </summary>
		private void PlayWeaponAudio()
		{
			string text = null;
			switch (mCurUnit.EquipWeapon.Attrib.WeaponType)
			{
			case WeaponProperty.EWeaponType.EWT_DoubleGun:
				text = "Audio_ShuangQiangShow_";
				break;
			case WeaponProperty.EWeaponType.EWT_ScatterGun:
				text = "Audio_SandanQiangShow_";
				break;
			case WeaponProperty.EWeaponType.EWT_FireCannon:
				text = "Audio_HuoshenPaoShow_";
				break;
			case WeaponProperty.EWeaponType.EWT_SnipeGun:
				text = "Audio_JuJiShow_";
				break;
			}
			if (!string.IsNullOrEmpty(text))
			{
				// For a sex that is neither value, the prefix alone is played.
				if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Man)
				{
					text += "PlayerMan";
				}
				else if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Woman)
				{
					text += "PlayerWoman";
				}
				Singleton<AudioManager>.Instance.Play(text, AudioManager.ETag.ET_Effect);
			}
		}

		/// <summary>
		/// Uses the same whole-day test as OnSceneLoadFinished but ignores the last week slot. On
		/// success it turns itself off, flags the sign-in award on the main window and resets the
		/// sign window's buttons.
		/// </summary>
		private void UpdateSignIn()
		{
			DateTime dateTime = DateTime.Now;
			DateTime dateTime2 = DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate);
			if ((dateTime - dateTime2).Days >= 1 && Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.SignIndex] == 0)
			{
				Data.Global.SignInTimeAction = false;
				if (Window<WndMain>.Exist)
				{
					Window<WndMain>.Instance.SetSignInAward(true);
				}
				if (Window<WndSign>.Exist)
				{
					Window<WndSign>.Instance.ResetButtonState();
				}
			}
		}
	}
}
