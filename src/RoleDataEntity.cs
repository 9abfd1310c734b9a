using System;
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A role: its ROLE row and the growth rows of its level, star and super level. Rows are
    /// read lazily (Global and CurrentEquip build entities before the tables may be loaded).
    /// </summary>
    public class RoleDataEntity : IBaseDataItem, IBagItem
    {
        #region inner field

        private string mResID;
        private int mLevel;
        private uint mExp;
        private bool mByExp;
        private uint mStar;
        private uint mSuperLevel;

        private ROLE mBaseData;
        private ROLE_GROWTH_LV mLvData;
        private ROLE_GROWTH_STAR mStarData;
        private ROLE_GROWTH_SUPER_LV mSuperData;
        private List<ROLE_GROWTH_LV> mLvRows;
        private List<ROLE_GROWTH_STAR> mStarRows;

        #endregion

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
        {
            mResID = resID;
            mSuperLevel = superLv;
            mStar = Math.Max(1u, star);
            mByExp = isExp;
            if (isExp)
            {
                mExp = levelOrExp;
            }
            else
            {
                mLevel = (int)Math.Max(1u, levelOrExp);
            }
        }

        /// <summary>A role held in the server bag.</summary>
        public RoleDataEntity(ulong bagID, string resID, uint exp, uint superLv, uint star, bool isExp)
            : this(resID, exp, superLv, star, isExp)
        {
            BagID = bagID;
        }

        public RoleDataEntity(VALLANIA.DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.exp, item.superLv, item.star, true)
        {
        }

        #endregion

        #region rows

        void ClearRows()
        {
            mBaseData = null;
            mLvData = null;
            mStarData = null;
            mSuperData = null;
            mLvRows = null;
            mStarRows = null;
        }

        List<ROLE_GROWTH_LV> LvRows
        {
            get
            {
                if (mLvRows == null)
                {
                    mLvRows = DataRows.FindAll<ROLE_GROWTH_LV>(r => r.RoleID == mResID);
                    mLvRows.Sort((a, b) => a.Level.CompareTo(b.Level));
                }
                return mLvRows;
            }
        }

        List<ROLE_GROWTH_STAR> StarRows
        {
            get
            {
                if (mStarRows == null)
                {
                    mStarRows = DataRows.FindAll<ROLE_GROWTH_STAR>(r => r.RoleID == mResID);
                    mStarRows.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
                }
                return mStarRows;
            }
        }

        ROLE_GROWTH_LV LvRow(int level)
        {
            foreach (ROLE_GROWTH_LV row in LvRows)
            {
                if (row.Level == level)
                {
                    return row;
                }
            }
            return null;
        }

        ROLE_GROWTH_LV LvData
        {
            get
            {
                if (mLvData == null)
                {
                    mLvData = LvRow(CurrentLevel) ?? new ROLE_GROWTH_LV();
                }
                return mLvData;
            }
        }

        ROLE_GROWTH_STAR StarData
        {
            get
            {
                if (mStarData == null)
                {
                    mStarData = StarRows.Find(r => r.StarLevel == mStar) ?? new ROLE_GROWTH_STAR();
                }
                return mStarData;
            }
        }

        /// <summary>Null below super level 1.</summary>
        ROLE_GROWTH_SUPER_LV SuperData
        {
            get
            {
                if (mSuperData == null && mSuperLevel > 0)
                {
                    mSuperData = DataRows.Find<ROLE_GROWTH_SUPER_LV>(r => r.RoleID == mResID && r.Level == mSuperLevel);
                }
                return mSuperData;
            }
        }

        #endregion

        #region identity (IBagItem)

        [DescriptionAttribute("ROLE")]
        public ROLE _ROLE
        {
            get
            {
                if (mBaseData == null)
                {
                    mBaseData = DataContainer<string, ROLE>.Instance[mResID] ?? new ROLE();
                }
                return mBaseData;
            }
        }

        public ulong BagID { get; set; }

        public string ResID
        {
            get { return mResID; }
            set
            {
                if (mResID != value)
                {
                    mResID = value;
                    ClearRows();
                }
            }
        }

        public string ID
        {
            get { return mResID; }
        }

        public DataType ItemType
        {
            get { return DataType.Role; }
        }

        /// <summary>ROLE.QualityValue starts at 1 (white).</summary>
        public QualityType Quality
        {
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
            get { return string.IsNullOrEmpty(StarData.Prefab) ? _ROLE.Prefab : StarData.Prefab; }
        }

        public uint CurrentNumber { get { return 1; } }

        /// <summary>
        /// Exp given when fed to another role: its own exp plus the first level's.
        /// </summary>
        public uint GetExpOfProvide(DataType targetType)
        {
            if (targetType != DataType.Role)
            {
                return 0;
            }
            ROLE_GROWTH_LV first = LvRows.Count > 0 ? LvRows[0] : null;
            return CurrentExp / 2 + (first != null ? Math.Max(1u, first.Exp) : 1u);
        }

        #endregion

        #region level

        public int CurrentLevel
        {
            get
            {
                if (mByExp)
                {
                    return (int)Math.Min(CurrentOverflowShowLevel, CurrentLevelLimit);
                }
                return mLevel;
            }
        }

        public int MaxLevel
        {
            get
            {
                if (_ROLE.MaxLevel > 0)
                {
                    return (int)_ROLE.MaxLevel;
                }
                return LvRows.Count > 0 ? (int)LvRows[LvRows.Count - 1].Level : 1;
            }
        }

        /// <summary>The highest level the current star allows.</summary>
        uint CurrentLevelLimit
        {
            get { return StarData.CurrentLevelLimit > 0 ? Math.Min(StarData.CurrentLevelLimit, (uint)MaxLevel) : (uint)MaxLevel; }
        }

        public uint CurrentExp
        {
            get { return mByExp ? mExp : CurrentLevelLeastExp; }
            set
            {
                mExp = value;
                mByExp = true;
                mLvData = null;
            }
        }

        /// <summary>Exp at which the current level starts (the previous level's row).</summary>
        public uint CurrentLevelLeastExp
        {
            get
            {
                ROLE_GROWTH_LV previous = LvRow(CurrentLevel - 1);
                return previous != null ? previous.Exp : 0;
            }
        }

        /// <summary>Exp that ends the current level (its row holds the cumulative exp to leave it).</summary>
        public uint NextLevelExp
        {
            get { return LvData.Exp; }
        }

        public uint CurrentShowLevel
        {
            get { return (uint)CurrentLevel; }
        }

        public uint CurrentShowLevelLimit
        {
            get { return CurrentLevelLimit; }
        }

        /// <summary>The level the exp reaches, not capped by the star's limit.</summary>
        public uint CurrentOverflowShowLevel
        {
            get
            {
                if (!mByExp)
                {
                    return (uint)mLevel;
                }
                foreach (ROLE_GROWTH_LV row in LvRows)
                {
                    if (mExp < row.Exp)
                    {
                        return Math.Max(1u, row.Level);
                    }
                }
                return (uint)MaxLevel;
            }
        }

        /// <summary>Gold to go from the current level to the next.</summary>
        public uint Gold__ROLE_GROWTH_LV
        {
            get { return LvData.Gold; }
        }

        #endregion

        #region star and super level

        public uint CurrentStarLevel
        {
            get { return mStar; }
            set
            {
                mStar = Math.Max(1u, value);
                mStarData = null;
            }
        }

        public uint StarLevel
        {
            get { return mStar; }
        }

        public uint CurrentStarLevelLimit
        {
            get { return StarRows.Count > 0 ? StarRows[StarRows.Count - 1].StarLevel : 1; }
        }

        public uint CurrentSuperLevel
        {
            get { return mSuperLevel; }
            set
            {
                mSuperLevel = value;
                mSuperData = null;
            }
        }

        /// <summary>Percent added to a super-level roll when this role is fed: 10 per star.</summary>
        public uint SuperLevelGrowthChance
        {
            get { return Math.Min(100u, 10u * mStar); }
        }

        public List<MaterialItem> MaterialsToNext
        {
            get { return StarData.MaterialToNext; }
        }

        public List<string> BuffInfoOfMaxStarLevel
        {
            get { return StarRows.Count > 0 ? StarRows[StarRows.Count - 1].BuffInfo : new List<string>(); }
        }

        #endregion

        #region attributes

        public uint FightPoint
        {
            get
            {
                uint point = LvData.FightPoint + StarData.FightPoint;
                if (SuperData != null)
                {
                    point += SuperData.FightPoint;
                }
                return point;
            }
        }

        public uint MaxHp
        {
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
        public ItemInitialInfo HideAdd { get { return _ROLE.HideAdd ?? new ItemInitialInfo(); } }
        public uint AdLimit { get { return _ROLE.AdLimit; } }
        public uint AdSpend { get { return _ROLE.AdSpend; } }
        public uint PieceNum { get { return _ROLE.PieceNum; } }

        #endregion
    }
}
