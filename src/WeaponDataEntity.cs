using System;
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A weapon: its WEAPON row and the growth rows of its level, star and super level. Rows are
    /// read lazily (Global and CurrentEquip build entities before the tables may be loaded).
    /// </summary>
    public class WeaponDataEntity : IBaseDataItem, IBagItem
    {
        #region inner field

        private string mResID;
        private int mLevel;
        private uint mExp;
        private bool mByExp;
        private uint mStar;
        private uint mSuperLevel;

        private WEAPON mBaseData;
        private WEAPON_GROWTH_LV mLvData;
        private WEAPON_GROWTH_STAR mStarData;
        private WEAPON_GROWTH_SUPER_LV mSuperData;
        private List<WEAPON_GROWTH_LV> mLvRows;
        private List<WEAPON_GROWTH_STAR> mStarRows;

        #endregion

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

        /// <summary>A weapon at a level, super level (given as int) and star.</summary>
        public WeaponDataEntity(string resID, uint level, int superLv, uint star)
            : this(resID, level, (uint)Math.Max(0, superLv), star, false)
        {
        }

        /// <summary>A weapon held in the server bag.</summary>
        public WeaponDataEntity(ulong bagID, string resID, uint exp, uint superLv, uint star, bool isExp)
            : this(resID, exp, superLv, star, isExp)
        {
            BagID = bagID;
        }

        public WeaponDataEntity(VALLANIA.DT_AVATAR_ITEM item)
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

        List<WEAPON_GROWTH_LV> LvRows
        {
            get
            {
                if (mLvRows == null)
                {
                    mLvRows = DataRows.FindAll<WEAPON_GROWTH_LV>(r => r.WeaponID == mResID);
                    mLvRows.Sort((a, b) => a.Level.CompareTo(b.Level));
                }
                return mLvRows;
            }
        }

        List<WEAPON_GROWTH_STAR> StarRows
        {
            get
            {
                if (mStarRows == null)
                {
                    mStarRows = DataRows.FindAll<WEAPON_GROWTH_STAR>(r => r.WeaponID == mResID);
                    mStarRows.Sort((a, b) => a.StarLevel.CompareTo(b.StarLevel));
                }
                return mStarRows;
            }
        }

        WEAPON_GROWTH_LV LvRow(int level)
        {
            foreach (WEAPON_GROWTH_LV row in LvRows)
            {
                if (row.Level == level)
                {
                    return row;
                }
            }
            return null;
        }

        WEAPON_GROWTH_LV LvData
        {
            get
            {
                if (mLvData == null)
                {
                    mLvData = LvRow(CurrentLevel) ?? new WEAPON_GROWTH_LV();
                }
                return mLvData;
            }
        }

        WEAPON_GROWTH_STAR StarData
        {
            get
            {
                if (mStarData == null)
                {
                    mStarData = StarRows.Find(r => r.StarLevel == mStar) ?? new WEAPON_GROWTH_STAR();
                }
                return mStarData;
            }
        }

        /// <summary>Null below super level 1.</summary>
        WEAPON_GROWTH_SUPER_LV SuperData
        {
            get
            {
                if (mSuperData == null && mSuperLevel > 0)
                {
                    mSuperData = DataRows.Find<WEAPON_GROWTH_SUPER_LV>(r => r.WeaponID == mResID && r.Level == mSuperLevel);
                }
                return mSuperData;
            }
        }

        #endregion

        #region identity (IBagItem)

        [DescriptionAttribute("WEAPON")]
        public WEAPON _WEAPON
        {
            get
            {
                if (mBaseData == null)
                {
                    mBaseData = DataContainer<string, WEAPON>.Instance[mResID] ?? new WEAPON();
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

        /// <summary>The tables hold no weapon slot, so every weapon counts as a primary one.</summary>
        public DataType ItemType
        {
            get { return DataType.WeaponPri; }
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
            get { return string.IsNullOrEmpty(StarData.Prefab) ? _WEAPON.Prefab : StarData.Prefab; }
        }

        public uint CurrentNumber { get { return 1; } }

        /// <summary>
        /// Exp given when fed to another weapon: its own exp plus the first level's.
        /// </summary>
        public uint GetExpOfProvide(DataType targetType)
        {
            if (targetType != DataType.WeaponBase && targetType != DataType.WeaponPri && targetType != DataType.WeaponSec)
            {
                return 0;
            }
            WEAPON_GROWTH_LV first = LvRows.Count > 0 ? LvRows[0] : null;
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
                if (_WEAPON.MaxLevel > 0)
                {
                    return (int)_WEAPON.MaxLevel;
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
                WEAPON_GROWTH_LV previous = LvRow(CurrentLevel - 1);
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
                foreach (WEAPON_GROWTH_LV row in LvRows)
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
        public uint Gold__WEAPON_GROWTH_LV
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

        /// <summary>Percent added to a super-level roll when this weapon is fed: 10 per star.</summary>
        public uint SuperLevelGrowthChance
        {
            get { return Math.Min(100u, 10u * mStar); }
        }

        public List<MaterialItem> MaterialToNext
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

        public uint PhysicalAttack
        {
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
            return PhysicalAttack + FireAttack + IceAttack + ThunderAttack;
        }

        /// <summary>A localization key.</summary>
        public string ShootSpeed { get { return _WEAPON.ShootSpeed; } }
        public uint ShootDist { get { return _WEAPON.ShootDist; } }
        public uint MaxMagazineNum { get { return LvData.MaxMagazineNum; } }
        public uint MagazineBullets { get { return _WEAPON.MagazineBullets; } }

        #endregion

        #region unlock

        /// <summary>2/4 gold, 3 diamond, 5 video (GoodsUnLockType).</summary>
        public uint UnLockType { get { return _WEAPON.UnLockType; } }
        public uint UnLockSpend { get { return _WEAPON.UnLockSpend; } }
        public uint UnLockDiamond { get { return _WEAPON.UnLockDiamond; } }
        public string Condition { get { return _WEAPON.Condition; } }
        public ItemInitialInfo HideAdd { get { return _WEAPON.HideAdd ?? new ItemInitialInfo(); } }
        public uint AdLimit { get { return _WEAPON.AdLimit; } }
        public uint AdSpend { get { return _WEAPON.AdSpend; } }
        public uint PieceNum { get { return _WEAPON.PieceNum; } }

        #endregion
    }
}
