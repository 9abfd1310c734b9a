/*
 * Sorts every LEVEL row once into lists by difficulty, lists of daily and weekly challenge groups,
 * and a single endless level, so callers read ready lists instead of scanning the table. The
 * private constructor does all the work when the singleton is first built. The lists then keep the
 * container's ID order and are handed out by reference.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// The LEVEL rows grouped by their Type (and Group for the daily and weekly challenges), in
    /// file order; built on first use.
    /// </summary>
    public sealed class LevelArchive : Singleton<LevelArchive>
    {
        private List<LEVEL> mMapEasyLevelGroup = new List<LEVEL>();
        private List<LEVEL> mMapMiddleLevelGroup = new List<LEVEL>();
        private List<LEVEL> mMapHardLevelGroup = new List<LEVEL>();
        private List<List<LEVEL>> mChallengeDailyLevelGroup = new List<List<LEVEL>>();
        private List<List<LEVEL>> mChallengeWeekLevelGroup = new List<List<LEVEL>>();
        private LEVEL mEndlessLevel;

        /// <summary>
        /// The easy, middle and hard lists each take both the normal and the boss type; rows of any
        /// other type are skipped.
        /// </summary>
        private LevelArchive()
        {
            foreach (string id in DataContainer<string, LEVEL>.Instance.IDs)
            {
                LEVEL level = DataContainer<string, LEVEL>.Instance[id];
                switch (level.Type)
                {
                    case LevelType.ELT_MapEasyNormal:
                    case LevelType.ELT_MapEasyBoss:
                        mMapEasyLevelGroup.Add(level);
                        break;
                    case LevelType.ELT_MapMiddleNormal:
                    case LevelType.ELT_MapMiddleBoss:
                        mMapMiddleLevelGroup.Add(level);
                        break;
                    case LevelType.ELT_MapHardNormal:
                    case LevelType.ELT_MapHardBoss:
                        mMapHardLevelGroup.Add(level);
                        break;
                    case LevelType.ELT_Daily:
                        GroupOf(mChallengeDailyLevelGroup, level.Group).Add(level);
                        break;
                    case LevelType.ELT_Week:
                        GroupOf(mChallengeWeekLevelGroup, level.Group).Add(level);
                        break;
                    case LevelType.ELT_Endless:
                        // Only the first endless row is kept; later ones are ignored.
                        if (mEndlessLevel == null)
                        {
                            mEndlessLevel = level;
                        }
                        break;
                }
            }
            // With no endless row, a new empty LEVEL is stored, so EndlessLevel is never null.
            if (mEndlessLevel == null)
            {
                mEndlessLevel = new LEVEL();
            }
        }

        /// <summary>
        /// Grows the outer list with empty lists until the group id is a valid index, so the index
        /// equals the Group value; e.g. group 2 on an empty list adds three lists and returns the
        /// third. Ids with no rows stay as empty lists.
        /// </summary>
        static List<LEVEL> GroupOf(List<List<LEVEL>> groups, uint group)
        {
            while (groups.Count <= group)
            {
                groups.Add(new List<LEVEL>());
            }
            return groups[(int)group];
        }

        public List<LEVEL> MapEasyLevelGroup { get { return mMapEasyLevelGroup; } }
        public List<LEVEL> MapMiddleLevelGroup { get { return mMapMiddleLevelGroup; } }
        public List<LEVEL> MapHardLevelGroup { get { return mMapHardLevelGroup; } }
        public LEVEL EndlessLevel { get { return mEndlessLevel; } }
        /// <summary>Daily challenge levels by group id.</summary>
        public List<List<LEVEL>> ChallengeDailyLevelGroup { get { return mChallengeDailyLevelGroup; } }
        /// <summary>Weekly challenge levels by group id.</summary>
        public List<List<LEVEL>> ChallengeWeekLevelGroup { get { return mChallengeWeekLevelGroup; } }
    }
}
