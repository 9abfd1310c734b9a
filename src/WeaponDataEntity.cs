/*
 * A WeaponDataEntity wraps one weapon's dictionary data: its WEAPON row plus the level, star and
 * super-level growth rows that the GrowthDataEntity base resolves using the column selectors in
 * WeaponKeys. Every constructor funnels into the (resID, levelOrExp, superLv, star, isExp)
 * overload; the bag-backed ones pass accumulated exp with isExp true and also record BagID. Fixed
 * facts come from the WEAPON row, and stats are sums over growth rows, where a missing super-level
 * row adds 0. Weapon reads MagazineBullets, MaxMagazineNum and the four attacks from here for its
 * ammo and damage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A weapon: its WEAPON row and the growth rows of its level, star and super level.
    /// </summary>
    public class WeaponDataEntity : GrowthDataEntity<WEAPON, WEAPON_GROWTH_LV, WEAPON_GROWTH_STAR, WEAPON_GROWTH_SUPER_LV>, IBaseDataItem, IBagItem
    {
        /// <summary>
        /// Maps the base class's generic lookups onto WEAPON_* columns; all three *Owner selectors
        /// read WeaponID. Being static, it is shared by every instance.
        /// </summary>
        static readonly Keys WeaponKeys = new Keys
        {
            MaxLevel = r => r.MaxLevel,
            LvOwner = r => r.WeaponID, Level = r => r.Level, Exp = r => r.Exp,
            StarOwner = r => r.WeaponID, Star = r => r.StarLevel, LevelLimit = r => r.CurrentLevelLimit,
            SuperOwner = r => r.WeaponID, SuperLevel = r => r.Level,
        };

        #region constructor

        /// <summary>A weapon from the dictionary, at level 1 and star 1.</summary>
        public WeaponDataEntity(string resID)
            : this(resID, 1u, 0u, 1u, false)
        {
        }

        /// <summary>A locally owned weapon at the given level.</summary>
        public WeaponDataEntity(string resID, int level)
            : this(resID, (uint)Math.Max(1, level), 0u, 1u, false)
        {
        }

        /// <summary>
        /// levelOrExp is the level, or the accumulated exp when isExp.
        /// </summary>
        public WeaponDataEntity(string resID, uint levelOrExp, uint superLv, uint star, bool isExp = false)
            : base(resID, levelOrExp, superLv, star, isExp, WeaponKeys)
        {
        }

        /// <summary>A weapon at a level, super level (given as int) and star.</summary>
        public WeaponDataEntity(string resID, uint level, int superLv, uint star)
            : this(resID, level, (uint)Math.Max(0, superLv), star, false)
        {
        }

        /// <summary>A weapon held in the server bag.</summary>
        public WeaponDataEntity(ulong bagID, string resID, uint exp, uint superLv, uint star, bool isExp)
            : this(resID, exp, superLv, star, isExp)
        {
            // Only this overload and the DT_AVATAR_ITEM one set BagID; all the others leave it at
            // its default.
            BagID = bagID;
        }

        /// <summary>
        /// The level is derived from accumulated exp, since isExp is true; num and expiringDate on
        /// the item are not used.
        /// </summary>
        public WeaponDataEntity(VALLANIA.DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.exp, item.superLv, item.star, true)
        {
        }

        #endregion

        #region identity (IBagItem)

        [DescriptionAttribute("WEAPON")]
        public WEAPON _WEAPON
        {
            get { return BaseData; }
        }

        /// <summary>The slot the WEAPON row names: primary or secondary.</summary>
        public DataType ItemType
        {
            // Only WEAPON_SEC maps to WeaponSec; a value of 0 or any other value yields WeaponPri.
            get { return (VALLANIA.WEAPON_TYPE)_WEAPON.WeaponType == VALLANIA.WEAPON_TYPE.WEAPON_SEC ? DataType.WeaponSec : DataType.WeaponPri; }
        }

        public QualityType Quality
        {
            get { return (QualityType)QualityValue; }
        }

        public int QualityValue
        {
            get { return (int)_WEAPON.QualityValue; }
        }

        public string Name { get { return _WEAPON.Name; } }
        public string Icon { get { return _WEAPON.Icon; } }
        public string BagIcon { get { return _WEAPON.BagIcon; } }
        public string Description { get { return _WEAPON.Description; } }

        public string Prefab
        {
            // A non-empty Prefab on the current star row overrides the base row's prefab.
            get { return string.IsNullOrEmpty(StarData.Prefab) ? _WEAPON.Prefab : StarData.Prefab; }
        }

        public uint GetExpOfProvide(DataType targetType)
        {
            // A weapon provides exp only to a weapon-type target; any other target gets 0.
            bool weapon = targetType == DataType.WeaponBase || targetType == DataType.WeaponPri || targetType == DataType.WeaponSec;
            return weapon ? ExpOfProvide : 0;
        }

        #endregion

        #region growth

        /// <summary>Gold to go from the current level to the next.</summary>
        public uint Gold__WEAPON_GROWTH_LV
        {
            get { return LvData.Gold; }
        }

        public List<MaterialItem> MaterialToNext
        {
            get { return StarData.MaterialToNext; }
        }

        public List<string> BuffInfoOfMaxStarLevel
        {
            // Without a max-star row, each call returns a fresh empty list, so additions to it are
            // not kept.
            get { return MaxStarRow != null ? MaxStarRow.BuffInfo : new List<string>(); }
        }

        #endregion

        #region attributes

        public uint FightPoint
        {
            // Unlike the attack stats, FightPoint also counts the star row; e.g. level 100 plus
            // star 20 with no super row gives 120.
            get { return LvData.FightPoint + StarData.FightPoint + (SuperData != null ? SuperData.FightPoint : 0); }
        }

        public uint PhysicalAttack
        {
            // The attack stats come only from the level row and the optional super row; star rows
            // add nothing to them.
            get { return LvData.PhysicalAttack + (SuperData != null ? SuperData.PhysicalAttack : 0); }
        }

        public uint FireAttack
        {
            get { return LvData.FireAttack + (SuperData != null ? SuperData.FireAttack : 0); }
        }

        public uint IceAttack
        {
            get { return LvData.IceAttack + (SuperData != null ? SuperData.IceAttack : 0); }
        }

        public uint ThunderAttack
        {
            get { return LvData.ThunderAttack + (SuperData != null ? SuperData.ThunderAttack : 0); }
        }

        /// <summary>All four attacks together.</summary>
        public uint CurAttack()
        {
            // The same sum that Weapon.Damage computes as a float, kept here in uint.
            return PhysicalAttack + FireAttack + IceAttack + ThunderAttack;
        }

        /// <summary>A localization key.</summary>
        public string ShootSpeed { get { return _WEAPON.ShootSpeed; } }
        public uint ShootDist { get { return _WEAPON.ShootDist; } }
        /// <summary>
        /// Reserve capacity grows with level through this value, while clip size comes from the
        /// fixed WEAPON row; Weapon.MaxTotalBullets is their product.
        /// </summary>
        public uint MaxMagazineNum { get { return LvData.MaxMagazineNum; } }
        public uint MagazineBullets { get { return _WEAPON.MagazineBullets; } }

        #endregion

        #region unlock

        /// <summary>2/4 gold, 3 diamond, 5 video (GoodsUnLockType).</summary>
        public uint UnLockType { get { return _WEAPON.UnLockType; } }
        public uint UnLockSpend { get { return _WEAPON.UnLockSpend; } }
        public uint UnLockDiamond { get { return _WEAPON.UnLockDiamond; } }
        public string Condition { get { return _WEAPON.Condition; } }
        /// <summary>
        /// When the row has no HideAdd, each call returns a new empty ItemInitialInfo.
        /// </summary>
        public ItemInitialInfo HideAdd { get { return _WEAPON.HideAdd ?? new ItemInitialInfo(); } }
        public uint AdLimit { get { return _WEAPON.AdLimit; } }
        public uint AdSpend { get { return _WEAPON.AdSpend; } }
        public uint PieceNum { get { return _WEAPON.PieceNum; } }

        #endregion
    }
}
