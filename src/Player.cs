/*
 * A player unit built from the player property of its ResID, with fixed health and the weapon
 * given.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 玩家角色(主城里展示的角色,没有AI)
    /// </summary>
    public class Player : Unit
    {
        protected PlayerProperty mProperty;

        public Player(Unit.EUnitType type, ECampType camp, string resID, Vector3 pos, float yaw, int level, string weaponID)
            : base(type, camp, resID, Singleton<PropertyManager>.Instance.GetPlayerProperty(resID).Prefab, pos, yaw, level)
        {
            mProperty = Singleton<PropertyManager>.Instance.GetPlayerProperty(resID);
            // Health is 100 at every level; unlike monsters, the level does not scale it.
            mAttrib.MaxHP = 100f;
            mAttrib.CurHP = mAttrib.MaxHP;
            SwitchWeapon(weaponID);
        }

        public PlayerProperty Property { get { return mProperty; } }

        public override EPlayerSex GetUnitSex()
        {
            return mProperty.Sex;
        }
    }
}
