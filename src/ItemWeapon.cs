/*
 * Represents one weapon in the weapon list and mirrors the role item: SetItemWeaponData fills its
 * labels, lock, selection, equip state, arrow and new marker from a WeaponDataEntity. A click on
 * the select button counts only when the TeachManeger allows that button; it then plays a sound
 * and runs SelectWeaponItem. That method moves the highlight and selection effect from WndWeapon's
 * current item, updates WndWeaponInfo, clears the saved new marker and sends UI_ChangeWeapon with
 * the weapon ID.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemWeapon : WindowItem
    {
        public ItemWeapon(WindowBase owner, GameObject parent, string rename = null) : base(owner, parent, rename)
        {
            mLabelName = Label("Label_Name");
            // Unlike the role item, the UILocalize is only looked up, so the name label in the
            // prefab must already have one for ReSetKey to work.
            mLabelNameLocalize = mLabelName.gameObject.GetComponent<UILocalize>();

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
            get { return "ItemWeapon"; }
        }

        WeaponDataEntity mEntity;
        public WeaponDataEntity Entity
        {
            get { return mEntity; }
        }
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
                    // ButtonIsEnabled gates the click, so while it returns false the press does
                    // nothing, not even play the sound.
                    if (Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name, null))
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", AudioCategory.Effect);
                        SelectWeaponItem();
                    }
                    break;
            }
        }

        /// <summary>
        /// 条目被选中
        /// </summary>
        public void SelectWeaponItem()
        {
            // Returns early for the already-selected item, so the info refresh and the change
            // message are not sent again.
            if (Window<WndWeapon>.Instance.CurSelItem == this)
            {
                return;
            }
            Helper.AddChild(Window<WndWeapon>.Instance.SelectEffect.gameObject, mWndObject);

            // The old item is deselected before CurSelItem is replaced, which keeps a single
            // highlight in the list.
            Window<WndWeapon>.Instance.CurSelItem.SetSelectState(false);
            Window<WndWeapon>.Instance.CurSelItem = this;
            SetSelectState(true);

            Window<WndWeaponInfo>.Instance.SetWeaponInformation(mEntity, mUnLockState);
            // The new marker is cleared and saved only when it is visible; the main window's
            // new-weapon badge is hidden once no new weapon is left.
            if (mSpriteNewMark.gameObject.activeInHierarchy)
            {
                mSpriteNewMark.gameObject.SetActive(false);
                Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewWeapon, mEntity.ResID, false);

                if (!Singleton<GameDataManager>.Instance.ExistNewWeapon())
                {
                    Window<WndMain>.Instance.SpriteNewWeaponMark.gameObject.SetActive(false);
                }
            }

            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", mEntity.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        public void SetItemWeaponData(int unlock, bool isSelect, bool isEquip, WeaponDataEntity entity)
        {
            mEntity = entity;
            mLabelNameLocalize.ReSetKey(mEntity.Name);
            mLabelLv.text = "Lv:" + mEntity.CurrentLevel;
            mSpriteIcon.spriteName = mEntity.BagIcon;
            SetUnLockState(unlock);
            SetSelectState(isSelect);
            SetEquipState(isEquip);
            SetArrow();

            if (Singleton<GameDataManager>.Instance.GetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewWeapon, mEntity.ResID))
            {
                mSpriteNewMark.gameObject.SetActive(true);
            }
            else
            {
                mSpriteNewMark.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Compares this weapon's fight point with the equipped weapon's: higher and lower pick
        /// different sprites and equal clears the arrow. CurWeapon is read on each call, so the
        /// result reflects whichever weapon is current at that moment.
        /// </summary>
        public void SetArrow()
        {
            if (mEntity.FightPoint > Singleton<GameDataManager>.Instance.CurWeapon.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zls";
            }
            else if (mEntity.FightPoint < Singleton<GameDataManager>.Instance.CurWeapon.FightPoint)
            {
                mSpriteArrow.spriteName = "ui_zp_wq_zlx";
            }
            else
            {
                mSpriteArrow.spriteName = string.Empty;
            }
        }
        public void SetUnLockState(int unlock)
        {
            mUnLockState = unlock;
            // States 0 and 1 hide the lock and 2 shows it; any other value changes only the stored
            // state.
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
        /// Updates only the entity and the level text; the arrow and the other visuals keep their
        /// earlier state.
        /// </summary>
        public void WeaponLvUpSucceed(WeaponDataEntity entity)
        {
            mEntity = entity;
            mLabelLv.text = "Lv:" + mEntity.CurrentLevel;
        }
    }
}
