/*
 * Holds the avatar's equipped role, primary and secondary weapons and strategic prop, each
 * resolved from BagManager's item table by bag id. SetData loads them from a server snapshot.
 * ChangeCommit swaps an item locally at once, broadcasts the slot change and stores a pending
 * commit for that slot; PushChange later sends all pending commits in one request and clears them.
 * The server reply reaches ChangeCurrentItemsRSP, which forwards its return code to the callback
 * given to the latest PushChange, so Init must have registered the listener before then.
 */
using System;
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    public sealed class CurrentEquip : Singleton<CurrentEquip>
    {
        /// <summary>
        /// Pending per-slot change for the role, with one such field per slot below; null means
        /// nothing to send. CommitChange fills these fields and PushChange empties them.
        /// </summary>
        private equipMsgInfo roleCommit;

        private equipMsgInfo weaponPrimaryCommit;

        private equipMsgInfo weaponSecondaryCommit;

        private equipMsgInfo weaponPropCommit;

        private Action<RETURN_CODE> _changeItemsCallback;

        /// <summary>
        /// Fallback weapon used when a weapon slot is empty or set to bag id 0; one instance is
        /// shared by both weapon slots, so both can point to the same object.
        /// </summary>
        private WeaponDataEntity _weaponBase = new WeaponDataEntity("WQ13001");

        public RoleDataEntity Role { get; private set; }

        public WeaponDataEntity WeaponPrimary { get; private set; }

        public WeaponDataEntity WeaponSecondary { get; private set; }

        public StrategicPropDataEntity StrategicProp { get; private set; }

        /// <summary>
        /// avatarItemId is read by position: 0 role, 1 primary, 2 secondary, 3 strategic prop. A
        /// missing position or id 0 means empty: weapons fall back to _weaponBase, role only logs
        /// an error, and the prop keeps its previous value. BagManager's items must already be
        /// loaded, and an item of the wrong type becomes null through the as cast.
        /// </summary>
        public void SetData(DT_AVATAR avatar)
        {
            var bagIDs = avatar.avatarItemId;
            int index = 0;

            //角色
            if (bagIDs.Count > index && bagIDs[index] != 0)
            {
                Role = Singleton<BagManager>.Instance.AllItems[bagIDs[index]] as RoleDataEntity;
            }
            else
            {
                Debug.LogError("current role is empty!;");
            }

            //主武器
            index = 1;
            if (bagIDs.Count > index && bagIDs[index] != 0)
            {
                WeaponPrimary = Singleton<BagManager>.Instance.AllItems[bagIDs[index]] as WeaponDataEntity;
            }
            else
            {
                WeaponPrimary = _weaponBase;
            }

            //副武器
            index = 2;
            if (bagIDs.Count > index && bagIDs[index] != 0)
            {
                WeaponSecondary = Singleton<BagManager>.Instance.AllItems[bagIDs[index]] as WeaponDataEntity;
            }
            else
            {
                WeaponSecondary = _weaponBase;
            }


            //战术
            index = 3;
            if (bagIDs.Count > index && bagIDs[index] != 0)
            {
                StrategicProp = Singleton<BagManager>.Instance.AllItems[bagIDs[index]] as StrategicPropDataEntity;
            }

        }

        #region Init

        public void Init()
        {
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_EQUIP_ITEM_RSP, typeof(SC_PKG_EQUIP_ITEM_RSP), ChangeCurrentItemsRSP);
        }

        public void Release()
        {
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_EQUIP_ITEM_RSP, ChangeCurrentItemsRSP);
        }

        #endregion

        #region Current Items Change

        /// <summary>
        /// 角色换装
        /// </summary>
        /// <param name="bagID">物品背包ID</param>
        /// <param name="slotType">换装槽位</param>
        public void ChangeCommit(ulong bagID, AVATAR_ITEM_SLOT slotType)
        {
            // A slot changes only when the requested bag id differs from the current one, so
            // re-selecting the equipped item records nothing and raises no event.
            bool isChanged = false;
            switch (slotType)
            {
                case AVATAR_ITEM_SLOT.ITEM_SLOT_ROLE:

                    // Role is read without a null check, so SetData must already have set a role.
                    if (Role.BagID != bagID)
                    {
                        this.Role = ChangeItem<RoleDataEntity>(DataType.Role, bagID);
                        CommitChange(ref roleCommit, slotType, bagID);
                        isChanged = true;
                    }
                    break;
                case AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PRI:
                    if (WeaponPrimary.BagID != bagID)
                    {
                        // Bag id 0 unequips by restoring the shared base weapon instead of looking
                        // the id up in the bag.
                        if (bagID == 0)
                        {
                            this.WeaponPrimary = _weaponBase;
                        }
                        else
                        {
                            this.WeaponPrimary = ChangeItem<WeaponDataEntity>(DataType.WeaponPri, bagID);
                        }
                        CommitChange(ref weaponPrimaryCommit, slotType, bagID);
                        isChanged = true;
                    }
                    break;
                case AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_SEC:

                    if (WeaponSecondary.BagID != bagID)
                    {
                        if (bagID == 0)
                        {
                            this.WeaponSecondary = _weaponBase;
                        }
                        else
                        {
                            this.WeaponSecondary = ChangeItem<WeaponDataEntity>(DataType.WeaponSec, bagID);
                        }
                        CommitChange(ref weaponSecondaryCommit, slotType, bagID);
                        isChanged = true;
                    }
                    break;
                case AVATAR_ITEM_SLOT.ITEM_SLOT_WEAPON_PROP:
                    if (StrategicProp == null || StrategicProp.BagID != bagID)
                    {
                        // ChangeItem throws before CommitChange runs, so a bad id leaves both the
                        // slot and its pending commit as they were.
                        this.StrategicProp = ChangeItem<StrategicPropDataEntity>(DataType.StrategicProp, bagID);
                        CommitChange(ref weaponPropCommit, slotType, bagID);
                        isChanged = true;
                    }
                    break;
                default:
                    break;
            }

            // Listeners are notified and the bag is invalidated only after a real change.
            if (isChanged)
            {
                DispatchUpdate(slotType);
                Singleton<BagManager>.Instance.Invalidate();
            }
        }

        /// <summary>
        /// Succeeds only when the bag holds the id and its ItemType equals the expected DataType;
        /// otherwise it throws ArgumentException.
        /// </summary>
        private TItem ChangeItem<TItem>(DataType type, ulong bagID) where TItem : class, IBagItem
        {
            //物品存在于服务器物品列表，并且物品类型处于对应交换区
            if (Singleton<BagManager>.Instance.AllItems.ContainsKey(bagID) && Singleton<BagManager>.Instance.AllItems[bagID].ItemType == type)
            {
                return Singleton<BagManager>.Instance.AllItems[bagID] as TItem;
            }
            throw new System.ArgumentException("change equip error! " + type.GetType().Name + " bagID : " + bagID);
        }

        /// <summary>
        /// Entries are added in fixed order role, primary, secondary, prop, and each pending commit
        /// is cleared as it is taken, so a later push does not resend it. With nothing pending, the
        /// request still goes out with an empty list. The timeout is keyed to the response id and
        /// carries the same callback.
        /// </summary>
        public void PushChange(Action<RETURN_CODE> callback)
        {
            _changeItemsCallback = callback;

            var package = new CS_PKG_EQUIP_ITEM_REQ();
            if (roleCommit != null)
            {
                package.equipInfoList.Add(roleCommit);
                roleCommit = null;
            }

            if (weaponPrimaryCommit != null)
            {
                package.equipInfoList.Add(weaponPrimaryCommit);
                weaponPrimaryCommit = null;
            }

            if (weaponSecondaryCommit != null)
            {
                package.equipInfoList.Add(weaponSecondaryCommit);
                weaponSecondaryCommit = null;
            }

            if (weaponPropCommit != null)
            {
                package.equipInfoList.Add(weaponPropCommit);
                weaponPropCommit = null;
            }

            var timeout = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_EQUIP_ITEM_RSP, 3f, _changeItemsCallback, true, 0.5f);
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_EQUIP_ITEM_REQ, package, timeout);
        }

        private void ChangeCurrentItemsRSP(object obj)
        {
            var data = obj as SC_PKG_EQUIP_ITEM_RSP;
            // A negative ret is logged, but the callback receives the code either way; the
            // callback is kept after use, so it also handles later responses until the next
            // PushChange replaces it.
            if ((int)data.ret < 0)
            {
                Debug.LogError("change equip error!");
            }
            if (_changeItemsCallback != null)
            {
                _changeItemsCallback(data.ret);
            }
        }

        /// <summary>
        /// Reuses an existing pending entry, so several changes to one slot before PushChange
        /// collapse into the last: setting the primary to bag 5 then bag 7 sends only id 7.
        /// </summary>
        private void CommitChange(ref equipMsgInfo commit, AVATAR_ITEM_SLOT slotType, ulong bagID)
        {
            if (commit == null)
            {
                commit = new equipMsgInfo();
            }
            commit.slotId = (int)slotType;
            commit.id = bagID;
        }

        /// <summary>
        /// Maps the two weapon types to their slots; any other type yields null.
        /// </summary>
        private WeaponDataEntity GetCurrentWeapon(WEAPON_TYPE type)
        {
            switch (type)
            {
                case WEAPON_TYPE.WEAPON_PRI:
                    return WeaponPrimary;
                case WEAPON_TYPE.WEAPON_SEC:
                    return WeaponSecondary;
                default:
                    return null;
            }
        }

        /// <summary>
        /// True when any of the four slots holds this bag id; null slots are skipped.
        /// </summary>
        public bool IsEquiped(ulong bagID)
        {
            return (Role != null && Role.BagID == bagID) ||
                (WeaponPrimary != null && WeaponPrimary.BagID == bagID) ||
                (WeaponSecondary != null && WeaponSecondary.BagID == bagID) ||
                (StrategicProp != null && StrategicProp.BagID == bagID);
        }

        #endregion

        #region Dispatch

        /// <summary>
        /// Broadcasts BAG_CurrentEquipUpdate with the changed slot under the argument name slot.
        /// </summary>
        private void DispatchUpdate(AVATAR_ITEM_SLOT type)
        {
            var message = new Message("BAG_CurrentEquipUpdate");
            message.AddArg("slot", type);
            Singleton<MsgManager>.Instance.SendMessage(message);
        }
        #endregion
    }
}
