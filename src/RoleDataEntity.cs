/*
 * Describes a role by its ROLE dictionary row plus the growth rows for its current level, star and
 * super level. The base class finds those rows through the static key selectors. Every constructor
 * funnels into one base call. The bag and avatar forms also record a bag ID, and the avatar form
 * passes exp in place of a level. The properties then read the ROLE row or the current growth
 * rows. Fight point and max HP add up the growth rows, and they count the super-level row only
 * when it exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A role: its ROLE row and the growth rows of its level, star and super level.
    /// </summary>
    public class RoleDataEntity : GrowthDataEntity<ROLE, ROLE_GROWTH_LV, ROLE_GROWTH_STAR, ROLE_GROWTH_SUPER_LV>, IBaseDataItem, IBagItem
    {
        /// <summary>
        /// These key selectors are shared by every role. In each growth table, RoleID links a row
        /// to its role. Level, Exp, StarLevel and CurrentLevelLimit hold the values the base class
        /// matches on. The super-level table is keyed by its own Level column.
        /// </summary>
        static readonly Keys RoleKeys = new Keys
        {
            MaxLevel = r => r.MaxLevel,
            LvOwner = r => r.RoleID, Level = r => r.Level, Exp = r => r.Exp,
            StarOwner = r => r.RoleID, Star = r => r.StarLevel, LevelLimit = r => r.CurrentLevelLimit,
            SuperOwner = r => r.RoleID, SuperLevel = r => r.Level,
        };

        #region constructor

        /// <summary>A role from the dictionary, at level 1 and star 1.</summary>
        public RoleDataEntity(string resID)
            : this(resID, 1u, 0u, 1u, false)
        {
        }

        /// <summary>A locally owned role at the given level.</summary>
        public RoleDataEntity(string resID, int level)
            : this(resID, (uint)Math.Max(1, level), 0u, 1u, false)
        {
        }

        /// <summary>
        /// levelOrExp is the level, or the accumulated exp when isExp.
        /// </summary>
        public RoleDataEntity(string resID, uint levelOrExp, uint superLv, uint star, bool isExp = false)
            : base(resID, levelOrExp, superLv, star, isExp, RoleKeys)
        {
        }

        /// <summary>A role held in the server bag.</summary>
        public RoleDataEntity(ulong bagID, string resID, uint exp, uint superLv, uint star, bool isExp)
            : this(resID, exp, superLv, star, isExp)
        {
            // BagID is set after the base constructor has run, so base setup sees no bag ID.
            BagID = bagID;
        }

        /// <summary>
        /// The avatar item's id becomes the bag ID and its itemid becomes the resource ID. Its exp
        /// is passed with isExp true, so the level is worked out from accumulated exp.
        /// </summary>
        public RoleDataEntity(VALLANIA.DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.exp, item.superLv, item.star, true)
        {
        }

        #endregion

        #region identity (IBagItem)

        [DescriptionAttribute("ROLE")]
        public ROLE _ROLE
        {
            get { return BaseData; }
        }

        public DataType ItemType
        {
            get { return DataType.Role; }
        }

        /// <summary>ROLE.QualityValue starts at 1 (white).</summary>
        public QualityType Quality
        {
            // This maps the 1-based value to a 0-based enum. For example, 1 gives 0 and 4 gives 3.
            // A value of 0 clamps to 0 instead of going negative.
            get { return (QualityType)Math.Max(0, QualityValue - 1); }
        }

        public int QualityValue
        {
            get { return (int)_ROLE.QualityValue; }
        }

        public string Name { get { return _ROLE.Name; } }
        public string Icon { get { return _ROLE.Icon; } }
        public string BagIcon { get { return _ROLE.BagIcon; } }
        public string Description { get { return _ROLE.Description; } }

        public string Prefab
        {
            // The current star row's prefab wins, and the ROLE row's prefab is used only when the
            // star row's is null or empty.
            get { return string.IsNullOrEmpty(StarData.Prefab) ? _ROLE.Prefab : StarData.Prefab; }
        }

        public uint GetExpOfProvide(DataType targetType)
        {
            // A role gives exp only to another role. Any other target type gets 0.
            return targetType == DataType.Role ? ExpOfProvide : 0;
        }

        #endregion

        #region growth

        /// <summary>Gold to go from the current level to the next.</summary>
        public uint Gold__ROLE_GROWTH_LV
        {
            get { return LvData.Gold; }
        }

        public List<MaterialItem> MaterialsToNext
        {
            get { return StarData.MaterialToNext; }
        }

        public List<string> BuffInfoOfMaxStarLevel
        {
            // When no max-star row exists, a new empty list is returned on each call, so callers
            // can iterate without a null check.
            get { return MaxStarRow != null ? MaxStarRow.BuffInfo : new List<string>(); }
        }

        #endregion

        #region attributes

        public uint FightPoint
        {
            // For example, level 120 plus star 40 plus no super row gives 160. With a super row of
            // 30, it gives 190.
            get { return LvData.FightPoint + StarData.FightPoint + (SuperData != null ? SuperData.FightPoint : 0); }
        }

        public uint MaxHp
        {
            // Star rows add no HP. Only the level row and an existing super row count.
            get { return LvData.MaxHp + (SuperData != null ? SuperData.MaxHp : 0); }
        }

        public uint MoveSpeed { get { return _ROLE.MoveSpeed; } }
        public uint Evade { get { return _ROLE.Evade; } }
        public uint Hit { get { return _ROLE.Hit; } }
        public uint Tenacity { get { return _ROLE.Tenacity; } }
        public uint CriticalRate { get { return _ROLE.CriticalRate; } }
        public string AvatarIcon { get { return _ROLE.AvatarIcon; } }
        public string SkillIcon { get { return _ROLE.SkillIcon; } }
        public string SkillDes { get { return _ROLE.SkillDes; } }
        public string BgPicture { get { return _ROLE.BgPicture; } }

        #endregion

        #region unlock

        /// <summary>2 gold, 3 diamond, 5 video (GoodsUnLockType).</summary>
        public uint UnLockType { get { return _ROLE.UnLockType; } }
        public uint UnLockSpend { get { return _ROLE.UnLockSpend; } }
        public uint UnLockDiamond { get { return _ROLE.UnLockDiamond; } }
        public string Condition { get { return _ROLE.Condition; } }
        /// <summary>
        /// A missing HideAdd yields a fresh empty ItemInitialInfo on each call, never null.
        /// </summary>
        public ItemInitialInfo HideAdd { get { return _ROLE.HideAdd ?? new ItemInitialInfo(); } }
        public uint AdLimit { get { return _ROLE.AdLimit; } }
        public uint AdSpend { get { return _ROLE.AdSpend; } }
        public uint PieceNum { get { return _ROLE.PieceNum; } }

        #endregion
    }
}
