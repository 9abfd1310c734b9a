/*
 * Weapon list window. On open it builds one ItemWeapon per shared weapon entry, marks the equipped
 * weapon as selected and equipped, and attaches a highlight effect to it. Other windows use
 * CurSelItem, CurEquipItem, ViewCamera and UpdateArrow, as the level-up dialog does after an
 * upgrade. Showing opens WndWeaponInfo for the selected item and hiding closes it. Return moves
 * the equipped item back to the front before the window closes.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;

namespace BeldeVia
{
	public class WndWeapon : Window<WndWeapon>
	{
		private UIScrollView mScrollViewWepaon;
		private UIGrid mGridWeapon;
		
		private ItemWeapon mCurSelItem;
		private ItemWeapon mCurEquipItem;
		
		private List<ItemWeapon> mWeaponItems = new List<ItemWeapon>();
		
		private UIWidget mWidgetPrompt;
		private UILabel mLabelPrompt;
		private TweenScale mPromptScaleTween;
		private TweenAlpha mPromptAlphaTween;
		
		private UEffect mSelectEffect;
		
		private GameObject mViewCamera;

		public override string PrefabName
		{
			get
			{
				return "WndWeapons";
			}
		}

        public ItemWeapon CurSelItem
		{
			get
			{
				return mCurSelItem;
			}
			set
			{
				mCurSelItem = value;
			}
		}
		
		public ItemWeapon CurEquipItem
		{
			get
			{
				return mCurEquipItem;
			}
			set
			{
				mCurEquipItem = value;
			}
		}
		
		public TweenAlpha PromptAlphaTween
		{
			get
			{
				return mPromptAlphaTween;
			}
		}
		
		public TweenScale PromptScaleTween
		{
			get
			{
				return mPromptScaleTween;
			}
		}
		
		public UIScrollView ScrollViewWepaon
		{
			get
			{
				return mScrollViewWepaon;
			}
		}

		public UEffect SelectEffect
		{
			get
			{
				return mSelectEffect;
			}
			set
			{
				mSelectEffect = value;
			}
		}
		
		public GameObject ViewCamera
		{
			get
			{
				return mViewCamera;
			}
		}


		protected override bool OnOpen()
		{
			// The preview viewport takes the UI camera as its source camera.
			mViewCamera = Helper.Find(mWndObject.transform, "ViewCamera", false).gameObject;
			UIViewport tUIViewport = mViewCamera.GetComponent<UIViewport>();
			tUIViewport.sourceCamera = Singleton<UIManager>.Instance.UICamera;

			mGridWeapon = Grid("Grid_Weapons");
			mScrollViewWepaon = ScrollView("ScrollView_Weapon");
			
			CreateWeaponItem();
			
			return true;
		}
		
		protected override bool OnClose()
		{
			DestroyWeaponItem();
			
			mGridWeapon = null;
			mScrollViewWepaon = null;

			mWidgetPrompt = null;
			mLabelPrompt = null;
			mPromptScaleTween = null;
			mPromptAlphaTween = null;
			
			return true;
		}
		
		/// <summary>
		/// mCurSelItem is set only in CreateWeaponItem when an entry matches CurWeapon, so showing
		/// depends on such a match.
		/// </summary>
		protected override bool OnShow()
		{
			Window<WndWeaponInfo>.Instance.Open(true);
			Window<WndWeaponInfo>.Instance.SetWeaponInformation(mCurSelItem.Entity, mCurSelItem.UnLockState);
			return true;
		}

		protected override bool OnHide()
		{
			Window<WndWeaponInfo>.Instance.Close();
			return base.OnHide();
		}
		
		protected override void OnClicked( GameObject go )
		{
			if("Button_Return" == (go.name))
			{
				Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", EAudioType.EAT_Sound);
				
				ReastWeaponItem();
				Window<WndMain>.Instance.CloseSecondLvWnd("WndWeapon");
			}
		}
		#region 回调方法
        /// <summary>
        /// Hides the prompt widget only when its alpha tween ends.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
		{
			if (tween == mPromptAlphaTween)
			{
				mWidgetPrompt.gameObject.SetActive(false);
			}
		}
		#endregion
		/// <summary>
		/// WeaponLocks is read at the same index as Weapons, so it needs matching order and at
		/// least as many entries. An item counts as equipped when its ResID equals CurWeapon's. If
		/// several match, each gets an effect and the last one stays selected.
		/// </summary>
		private void CreateWeaponItem()
		{
			mWeaponItems.Clear();
			int tIndex = 0;

			foreach (WeaponDataEntity temp in Singleton<GameDataManager>.Instance.Weapons)
			{
				bool tIsEquip = temp.ResID == Singleton<GameDataManager>.Instance.CurWeapon.ResID;
				
				int tLockState = Singleton<GameDataManager>.Instance.WeaponLocks[tIndex];
				
				ItemWeapon tWeapon = new ItemWeapon(this, mGridWeapon.gameObject);
				tWeapon.SetItemWeaponData(tLockState, tIsEquip, tIsEquip, temp);

				if (tIsEquip)
				{
					mCurSelItem = tWeapon;
					mCurEquipItem = tWeapon;
					
					mSelectEffect = Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_guangxiao", tWeapon.WndObject);
				}
				
				mWeaponItems.Add(tWeapon);
				tIndex++;
			}
		}
		
		private void DestroyWeaponItem()
		{
			foreach (ItemWeapon tWeapon in mWeaponItems)
			{
				tWeapon.Destroy();
			}
			mWeaponItems.Clear();
		}
		
		/// <summary>
		/// Swaps the screen position of the equipped item with the first item and moves it to index
		/// 0 in the list. It then restores selection to the equipped item, reparents the highlight
		/// effect and resets the scroll view. It expects at least one item.
		/// </summary>
		public void ReastWeaponItem()
		{
			if (mWeaponItems[0] != mCurEquipItem)
			{
				Vector3 tPos = mWeaponItems[0].WndObject.transform.position;
				mWeaponItems[0].WndObject.transform.position = mCurEquipItem.WndObject.transform.position;
				mCurEquipItem.WndObject.transform.position = tPos;
				
				mWeaponItems.Remove(mCurEquipItem);
				mWeaponItems.Insert(0, mCurEquipItem);
			}
			
			if (mCurEquipItem != mCurSelItem)
			{
				mCurSelItem.SetSelectState(false);
				mCurSelItem = mCurEquipItem;
				mCurSelItem.SetSelectState(true);
			}
			
			Helper.AddChild(mSelectEffect.gameObject, mCurEquipItem.WndObject);
			mScrollViewWepaon.ResetPosition();
		}
		
		/// <summary>
		/// Asks every item to refresh its arrow, as the level-up dialog does after a successful
		/// upgrade.
		/// </summary>
		public void UpdateArrow( )
		{
			foreach (ItemWeapon tWeapon in mWeaponItems)
			{
				tWeapon.SetArrow();
			}
		}
		
		/// <summary>
		/// On success one message is shown; on failure isDiamondCost picks between two texts. The
		/// cost argument is not read.
		/// </summary>
		public void OpenBuyPrompt(bool succeed, bool isDiamondCost, uint cost=0)
		{
			mWidgetPrompt.gameObject.SetActive(true);
			UIHelper.ActionTween(mPromptScaleTween, true);
			UIHelper.ActionTween(mPromptAlphaTween, true);
			
			if (succeed)
			{
				mLabelPrompt.text = Localization.Get("1000006");
			}
			else
			{
				mLabelPrompt.text = isDiamondCost ? Localization.Get("1000007") : Localization.Get("1000008");
			}
		}
		
		/// <summary>
		/// Linear search that returns the first item whose entity ResID matches, or null.
		/// </summary>
		public ItemWeapon GetItemWeaponForResID(string ResID)
		{
			foreach (ItemWeapon tWeapon in mWeaponItems)
			{
				if (tWeapon.Entity.ResID == ResID)
					return tWeapon;
			}
			return null;
		}
	}
}
