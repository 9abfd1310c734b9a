/*
 * Holds one owned item's growth state (resource id, level or accumulated exp, star and super
 * level) and derives its figures from config rows owned by that id. Rows are fetched on first read
 * and cached. The ResID, CurrentExp, CurrentStarLevel and CurrentSuperLevel setters drop the
 * caches they affect, so the next read looks again. The level comes either from a stored level or
 * from exp matched against the level rows' cumulative Exp, capped by the star row's LevelLimit and
 * by MaxLevel. Missing base, level or star rows fall back to a default-constructed row; the super
 * row stays null.
 */
using System;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// What roles and weapons share: a base row and the growth rows of level, star and super
    /// level, read lazily (Global and CurrentEquip build entities before the tables may be loaded).
    /// The row classes share member names but no type, so a subclass names them in its Keys.
    /// </summary>
    public abstract class GrowthDataEntity<TBase, TLv, TStar, TSuper>
        where TBase : class, new()
        where TLv : class, new()
        where TStar : class, new()
        where TSuper : class
    {
        /// <summary>The row members the shared code reads.</summary>
        protected class Keys
        {
            public Func<TBase, uint> MaxLevel;
            public Func<TLv, string> LvOwner;
            public Func<TLv, uint> Level;
            public Func<TLv, uint> Exp;
            public Func<TStar, string> StarOwner;
            public Func<TStar, uint> Star;
            public Func<TStar, uint> LevelLimit;
            public Func<TSuper, string> SuperOwner;
            public Func<TSuper, uint> SuperLevel;
        }

        #region inner field

        private Keys mKeys;
        private string mResID;
        private int mLevel;
        private uint mExp;
        /// <summary>
        /// Decides whether mLevel or mExp is authoritative; the CurrentExp setter switches to exp
        /// mode, and nothing in this class switches back.
        /// </summary>
        private bool mByExp;
        private uint mStar;
        private uint mSuperLevel;

        private TBase mBaseData;
        private TLv mLvData;
        private TStar mStarData;
        private TSuper mSuperData;
        private List<TLv> mLvRows;
        private List<TStar> mStarRows;

        #endregion

        /// <summary>
        /// levelOrExp is the level, or the accumulated exp when isExp.
        /// </summary>
        protected GrowthDataEntity(string resID, uint levelOrExp, uint superLv, uint star, bool isExp, Keys keys)
        {
            mKeys = keys;
            mResID = resID;
            mSuperLevel = superLv;
            // Star is floored to 1, so an input of 0 looks up the star-1 row; in level mode the
            // level is floored to 1 too, while an exp of 0 is kept.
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

        protected TBase BaseData
        {
            get
            {
                if (mBaseData == null)
                {
                    // An unknown id yields a default row, so readers never get null; MaxLevel then
                    // falls back to the level rows if the base row gives no positive maximum.
                    mBaseData = DataContainer<string, TBase>.Instance[mResID] ?? new TBase();
                }
                return mBaseData;
            }
        }

        List<TLv> LvRows
        {
            get
            {
                if (mLvRows == null)
                {
                    // Rows are sorted by ascending level, so index 0 is the lowest level and the
                    // last is the highest; ExpOfProvide, MaxLevel and the first-match search in
                    // CurrentOverflowShowLevel rely on this order.
                    mLvRows = DataRows.FindAll<TLv>(r => mKeys.LvOwner(r) == mResID);
                    mLvRows.Sort((a, b) => mKeys.Level(a).CompareTo(mKeys.Level(b)));
                }
                return mLvRows;
            }
        }

        List<TStar> StarRows
        {
            get
            {
                if (mStarRows == null)
                {
                    mStarRows = DataRows.FindAll<TStar>(r => mKeys.StarOwner(r) == mResID);
                    mStarRows.Sort((a, b) => mKeys.Star(a).CompareTo(mKeys.Star(b)));
                }
                return mStarRows;
            }
        }

        /// <summary>The row of the highest star; null without star rows.</summary>
        protected TStar MaxStarRow
        {
            get { return StarRows.Count > 0 ? StarRows[StarRows.Count - 1] : null; }
        }

        TLv LvRow(int level)
        {
            return LvRows.Find(r => mKeys.Level(r) == level);
        }

        protected TLv LvData
        {
            get
            {
                if (mLvData == null)
                {
                    // Cached for the level current at first read; the CurrentExp setter clears it.
                    mLvData = LvRow(CurrentLevel) ?? new TLv();
                }
                return mLvData;
            }
        }

        protected TStar StarData
        {
            get
            {
                if (mStarData == null)
                {
                    mStarData = StarRows.Find(r => mKeys.Star(r) == mStar) ?? new TStar();
                }
                return mStarData;
            }
        }

        /// <summary>Null below super level 1.</summary>
        protected TSuper SuperData
        {
            get
            {
                if (mSuperData == null && mSuperLevel > 0)
                {
                    // Needs both owner and exact super level to match; when nothing matches it
                    // stays null and is searched again on every read.
                    mSuperData = DataRows.Find<TSuper>(r => mKeys.SuperOwner(r) == mResID && mKeys.SuperLevel(r) == mSuperLevel);
                }
                return mSuperData;
            }
        }

        #endregion

        #region identity (IBagItem)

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

        public uint CurrentNumber { get { return 1; } }

        /// <summary>
        /// Exp given when fed to one of its kind: its own exp plus the first level's.
        /// </summary>
        protected uint ExpOfProvide
        {
            get
            {
                TLv first = LvRows.Count > 0 ? LvRows[0] : null;
                // Example: CurrentExp 300 and a first row with Exp 50 give 150 + 50 = 200; with no
                // rows, or a first row of Exp 0, the second term is 1.
                return CurrentExp / 2 + (first != null ? Math.Max(1u, mKeys.Exp(first)) : 1u);
            }
        }

        #endregion

        #region level

        public int CurrentLevel
        {
            get
            {
                if (mByExp)
                {
                    // Exp mode is capped by the star: exp reaching level 25 under a star limit of
                    // 20 gives 20.
                    return (int)Math.Min(CurrentOverflowShowLevel, CurrentLevelLimit);
                }
                return mLevel;
            }
        }

        public int MaxLevel
        {
            get
            {
                // A positive maximum on the base row wins; otherwise the highest level row is
                // used, and 1 is used when there are no rows.
                if (mKeys.MaxLevel(BaseData) > 0)
                {
                    return (int)mKeys.MaxLevel(BaseData);
                }
                return LvRows.Count > 0 ? (int)mKeys.Level(LvRows[LvRows.Count - 1]) : 1;
            }
        }

        /// <summary>The highest level the current star allows.</summary>
        uint CurrentLevelLimit
        {
            get
            {
                uint limit = mKeys.LevelLimit(StarData);
                // A LevelLimit of 0 means the star sets no cap, so MaxLevel alone applies; a limit
                // above MaxLevel is cut down to it.
                return limit > 0 ? Math.Min(limit, (uint)MaxLevel) : (uint)MaxLevel;
            }
        }

        public uint CurrentExp
        {
            // In level mode the reported exp is where the current level starts.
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
                // Level 1 has no previous row, so it starts at 0. With rows (1, Exp 100) and (2,
                // Exp 250), level 2 starts at 100 and NextLevelExp is 250.
                TLv previous = LvRow(CurrentLevel - 1);
                return previous != null ? mKeys.Exp(previous) : 0;
            }
        }

        /// <summary>Exp that ends the current level (its row holds the cumulative exp to leave it).</summary>
        public uint NextLevelExp
        {
            get { return mKeys.Exp(LvData); }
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
                // The first row whose cumulative Exp exceeds the exp is the level in progress.
                // With rows (1,100) and (2,250): exp 99 gives 1, exp 100 gives 2 (strict
                // comparison), and exp 250 or more gives MaxLevel.
                TLv reached = LvRows.Find(r => mExp < mKeys.Exp(r));
                return reached != null ? Math.Max(1u, mKeys.Level(reached)) : (uint)MaxLevel;
            }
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
            // Highest star among the rows, or 1 when there are none.
            get { return MaxStarRow != null ? mKeys.Star(MaxStarRow) : 1; }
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

        /// <summary>Percent added to a super-level roll when this one is fed: 10 per star.</summary>
        public uint SuperLevelGrowthChance
        {
            // Example: star 3 gives 30; star 10 or more is capped at 100.
            get { return Math.Min(100u, 10u * mStar); }
        }

        #endregion
    }
}
