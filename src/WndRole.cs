/*
 * Lists every role as an ItemRole in a scrollable grid and tracks which item is selected and which
 * is equipped, while WndRoleInfo shows the details of the selected one. CreateRoleItem builds the
 * items on open and marks the current role's item as both selected and equipped, attaching the
 * selection effect to it. WndRoleInfo later changes CurEquipItem through the public properties
 * when a role is equipped. Showing this window opens WndRoleInfo for the selected item, and hiding
 * it closes that window. On return, ReastRoleItem moves the equipped item to the front before
 * WndMain closes this window.
 */
using System.Collections.Generic;
using BeldeVia.Data;
using UnityEngine;

namespace BeldeVia
{
    public class WndRole : Window<WndRole>
    {
        public override string PrefabName {
            get {
                return "WndRoles";
            }
        }

        /// <summary>
        /// One item per entry of GameDataManager.Roles, in that order until ReastRoleItem moves the
        /// equipped item to the front.
        /// </summary>
        private List<ItemRole> mRoleItems = new List<ItemRole>();

        private UIScrollView mScrollViewRole;

        private UIGrid mGridRole;

        private ItemRole mCurSelItem;

        private ItemRole mCurEquipItem;

        private UIWidget mWidgetPrompt;

        private UILabel mLabelPrompt;

        private TweenScale mPromptScaleTween;

        private TweenAlpha mPromptAlphaTween;

        private UEffect mSelectEffect;

        private GameObject mViewCamera;

        public ItemRole CurSelItem {
            get { return mCurSelItem; }
            set { mCurSelItem = value; }
        }

        /// <summary>
        /// Reassigned by WndRoleInfo.EquipRole to the selected item when a role is equipped.
        /// </summary>
        public ItemRole CurEquipItem {
            get { return mCurEquipItem; }
            set { mCurEquipItem = value; }
        }

        public TweenAlpha PromptAlphaTween {
            get { return mPromptAlphaTween; }
        }

        public TweenScale PromptScaleTween {
            get { return mPromptScaleTween; }
        }

        public UEffect SelectEffect {
            get { return mSelectEffect; }
            set { mSelectEffect = value; }
        }

        public GameObject ViewCamera {
            get { return mViewCamera; }
        }

        public UIScrollView ScrollViewRole {
            get { return mScrollViewRole; }
        }

        protected override bool OnOpen()
        {
            mViewCamera = Helper.Find(mWndObject.transform, "ViewCamera").gameObject;
            UIViewport uiViewport = mViewCamera.GetComponent<UIViewport>();
            uiViewport.sourceCamera = Singleton<UIManager>.Instance.UICamera;

            mGridRole = Grid("Grid_Roles");
            mScrollViewRole = ScrollView("ScrollView_Role");

            CreateRoleItem();

            return true;
        }

        /// <summary>
        /// Destroys every item first, then drops the widget references; OnOpen binds the grid and
        /// scroll view again on the next open.
        /// </summary>
        protected override bool OnClose()
        {
            DestroyRoleItem();

            mGridRole = null;
            mScrollViewRole = null;
            mWidgetPrompt = null;
            mLabelPrompt = null;
            mPromptScaleTween = null;
            mPromptAlphaTween = null;

            return true;
        }

        /// <summary>
        /// Needs mCurSelItem, which CreateRoleItem sets only when some role matches the current
        /// role.
        /// </summary>
        protected override bool OnShow()
        {
            Window<WndRoleInfo>.Instance.Open(true);
            Window<WndRoleInfo>.Instance.SetRoleInformation(mCurSelItem.Entity, mCurSelItem.UnLockState);

            return true;
        }

        protected override bool OnHide()
        {
            Window<WndRoleInfo>.Instance.Close();
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Return")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn");
                ReastRoleItem();
                Window<WndMain>.Instance.CloseSecondLvWnd("WndRole");
            }
        }

        /// <summary>
        /// Hides the prompt once its fade finishes; the end of the scale tween is ignored.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            if (tween == mPromptAlphaTween)
            {
                mWidgetPrompt.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Roles and RoleLocks are read in step by position, so RoleLocks needs at least as many
        /// entries as Roles. isEquip is passed twice, so the current role's item starts out both
        /// selected and equipped.
        /// </summary>
        private void CreateRoleItem()
        {
            mRoleItems.Clear();

            int index = 0;
            foreach (var data in Singleton<GameDataManager>.Instance.Roles)
            {
                bool isEquip = (data.ResID == Singleton<GameDataManager>.Instance.CurRole.ResID);

                int state = Singleton<GameDataManager>.Instance.RoleLocks[index];
                ItemRole itemRole = new ItemRole(this, mGridRole.gameObject, null);

                itemRole.SetItemRoleData(state, isEquip, isEquip, data);

                if (isEquip)
                {
                    mCurSelItem = itemRole;
                    mCurEquipItem = itemRole;
                    mSelectEffect = Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_guangxiao", itemRole.WndObject, true, true);
                }

                mRoleItems.Add(itemRole);

                index++;
            }
        }

        private void DestroyRoleItem()
        {
            foreach (var item in mRoleItems)
            {
                item.Destroy();
            }
            mRoleItems.Clear();
        }

        /// <summary>
        /// Puts the equipped item back at the front and reselects it. The first item and the
        /// equipped item swap world positions, and the list moves the equipped item to index 0:
        /// with [A, B, C] and C equipped, C takes A's place, A takes C's, and the list becomes [C,
        /// A, B]. Needs a non-empty list and a non-null CurEquipItem.
        /// </summary>
        public void ReastRoleItem()
        {
            if (mRoleItems[0] != mCurEquipItem)
            {
                Vector3 position = mRoleItems[0].WndObject.transform.position;
                mRoleItems[0].WndObject.transform.position = mCurEquipItem.WndObject.transform.position;
                mCurEquipItem.WndObject.transform.position = position;

                mRoleItems.Remove(mCurEquipItem);
                mRoleItems.Insert(0, mCurEquipItem);
            }

            if (mCurEquipItem != mCurSelItem)
            {
                mCurSelItem.SetSelectState(false);
                mCurSelItem = mCurEquipItem;
                mCurSelItem.SetSelectState(true);
            }

            // The selection effect is reparented under the equipped item, wherever it was attached
            // before.
            Helper.AddChild(mSelectEffect.gameObject, mCurEquipItem.WndObject);

            // Resets the scroll view so that the first slot, now the equipped item, is in view.
            mScrollViewRole.ResetPosition();
        }

        public void UpdateArrow()
        {
            foreach (var item in mRoleItems)
            {
                item.UpdateArrow();
            }
        }

        /// <summary>
        /// Shows the prompt and plays both tweens forward; the alpha tween's end hides it again
        /// through OnTweenFinished. On failure the message text depends on isDiamondCost.
        /// </summary>
        public void OpenBuyPrompt(bool succeed, bool isDiamondCost, uint cost = 0)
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
        /// Linear search that returns the first item whose role ResID matches, or null when none
        /// does.
        /// </summary>
        public ItemRole GetItemRoleForResID(string ResID)
        {
            foreach (var item in mRoleItems)
            {
                if (item.Entity.ResID == ResID)
                    return item;
            }
            return null;
        }
    }
}
