/*
 * Represents one role in the role selection list: SetItemRoleData fills the name, level, icon,
 * lock, selection, equip state, fight-point arrow and new marker from a RoleDataEntity. Clicking
 * the select button plays a sound and runs SelectRoleItem. That method moves the selection effect
 * and highlight from WndRole's current item to this one, updates WndRoleInfo, clears and saves the
 * new marker, and sends a UI_ChangeRole message. The arrow compares this role's fight point with
 * that of the player's current role.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemRole : WindowItem
    {
        public ItemRole(WindowBase owner, GameObject parent, string rename) : base(owner, parent, rename)
        {
            mLabelName = Label("Label_Name");
            // An existing UILocalize is reused and one is added otherwise, so SetItemRoleData can
            // always call ReSetKey on it.
            if (mLabelName.gameObject.GetComponent<UILocalize>() != null)
            {
                mLabelNameLocalize = mLabelName.gameObject.GetComponent<UILocalize>();
            }
            else
            {
                mLabelNameLocalize = mLabelName.gameObject.AddComponent<UILocalize>();
            }

            mLabelLv = Label("Label_Lv");
            mSpriteIcon = Sprite("Sprite_Icon");
            mSpriteSelect = Sprite("Sprite_Select");
            mLabelEquip = Label("Label_Equip");
            mSpriteLock = Sprite("Sprite_Lock");
            mSpriteNewMark = Sprite("Sprite_NewMark");
            mSpriteArrow = Sprite("Sprite_Arrow");
        }
        public override string PrefabName
        {
            get { return "ItemRole"; }
        }
        RoleDataEntity mEntity;
        public RoleDataEntity Entity
        {
            get { return mEntity; }
        }
        /// <summary>
        /// Stored by SetUnLockState and passed to WndRoleInfo when the item is selected.
        /// </summary>
        int mUnLockState;
        public int UnLockState
        {
            get { return mUnLockState; }
            set { mUnLockState = value; }
        }

        UILabel mLabelName;
        UILocalize mLabelNameLocalize;
        UILabel mLabelLv;
        UISprite mSpriteIcon;
        UISprite mSpriteArrow;
        UISprite mSpriteSelect;
        UILabel mLabelEquip;
        UISprite mSpriteLock;
        UISprite mSpriteNewMark;

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Select":
                    Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchRole", AudioCategory.Effect);
                    SelectRoleItem();
                    break;
            }
        }

        /// <summary>
        /// 选中条目
        /// </summary>
        public void SelectRoleItem()
        {
            // Returns early for the current item, so selecting it again does not resend the info
            // or the change message.
            if (Window<WndRole>.Instance.CurSelItem == this)
            {
                return;
            }
            Helper.AddChild(Window<WndRole>.Instance.SelectEffect.gameObject, mWndObject);

            // The previous item is deselected before CurSelItem is replaced, so only one highlight
            // stays on.
            Window<WndRole>.Instance.CurSelItem.SetSelectState(false);
            Window<WndRole>.Instance.CurSelItem = this;
            SetSelectState(true);

            Window<WndRoleInfo>.Instance.SetRoleInformation(mEntity, mUnLockState);
            // The marker is cleared only when it is actually showing; the main window's new-role
            // badge is hidden once no new role remains.
            if (mSpriteNewMark.gameObject.activeInHierarchy)
            {
                mSpriteNewMark.gameObject.SetActive(false);
                Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, mEntity.ResID, false);

                if(!Singleton<GameDataManager>.Instance.ExistNewRole())
                {
                    Window<WndMain>.Instance.SpriteNewRoleMark.gameObject.SetActive(false);
                }
            }

            Message msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", mEntity.ResID);
            // The message carries the current weapon's ID along with the role ID.
            msg.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        public void SetItemRoleData(int unlock, bool isSelect, bool isEquip, RoleDataEntity entity)
        {
            mEntity = entity;
            mLabelNameLocalize.ReSetKey(mEntity.Name);
            mLabelLv.text = "Lv:" + mEntity.CurrentLevel;
            mSpriteIcon.spriteName = mEntity.AvatarIcon;
            SetUnLockState(unlock);
            SetSelectState(isSelect);
            SetEquipState(isEquip);
            // The arrow shows one sprite when this role's fight point is above the current role's,
            // another when below, and none when they are equal; UpdateArrow repeats this check.
            if (entity.FightPoint > Singleton<GameDataManager>.Instance.CurRole.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zls";
            }
            else if (entity.FightPoint < Singleton<GameDataManager>.Instance.CurRole.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zlx";
            }
            else
            {
                mSpriteArrow.spriteName = string.Empty;
            }

            if(Singleton<GameDataManager>.Instance.GetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, mEntity.ResID))
            {
                mSpriteNewMark.gameObject.SetActive(true);
            }
            else
            {
                mSpriteNewMark.gameObject.SetActive(false);
            }
        }

        public void SetUnLockState(int unlock)
        {
            mUnLockState = unlock;
            // States 0 and 1 both hide the lock and 2 shows it; any other value only records the
            // state and leaves the lock as it was.
            switch (unlock)
            {
                case 0:
                case 1:
                    mSpriteLock.gameObject.SetActive(false);
                    break;
                case 2:
                    mSpriteLock.gameObject.SetActive(true);
                    break;
            }
        }
        public void SetEquipState(bool equip)
        {
            mLabelEquip.gameObject.SetActive(equip);
        }
        public void SetSelectState(bool select)
        {
            mSpriteSelect.gameObject.SetActive(select);
        }
        /// <summary>
        /// Refreshes only the entity and the level text after a level-up; the arrow is not
        /// recomputed here.
        /// </summary>
        public void RoleLvUpSucceed(RoleDataEntity entity)
        {
            mEntity = entity;
            mLabelLv.text = "Lv:" + mEntity.CurrentLevel;
        }

        /// <summary>
        /// 更新箭头
        /// </summary>
        public void UpdateArrow()
        {
            if (mEntity.FightPoint > Singleton<GameDataManager>.Instance.CurRole.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zls";
            }
            else if (mEntity.FightPoint < Singleton<GameDataManager>.Instance.CurRole.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zlx";
            }
            else
            {
                mSpriteArrow.spriteName = string.Empty;
            }
        }
    }
}
