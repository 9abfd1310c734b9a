using System;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// The endless leaderboard: keeps the uploaded entries, best score first, and serves the rows
    /// around the player and the top rows.
    /// </summary>
    public class RankManager : Singleton<RankManager>
    {
        private const int AroundSelf = 5;

        private List<RankUserInfo> mEntries = new List<RankUserInfo>();
        private RankUserInfo mSelf;

        public List<RankUserInfo> selfRegion { get; } = new List<RankUserInfo>();
        public List<RankUserInfo> topRegion { get; } = new List<RankUserInfo>();

        // The leaderboard lives in the game, so it is always reachable.
        public bool InternetReachability
        {
            get { return true; }
        }

        public void UploadSelfData(string name, int score, int fight, string iconindex, Action<bool> callback)
        {
            if (mSelf == null)
            {
                mSelf = new RankUserInfo();
                mSelf.isSelf = true;
                mEntries.Add(mSelf);
            }
            mSelf.username = name;
            mSelf.score = score;
            mSelf.fight = fight;
            mSelf.iconindex = iconindex;

            mEntries.Sort((a, b) => b.score.CompareTo(a.score));
            for (int i = 0; i < mEntries.Count; i++)
            {
                mEntries[i].rank = i + 1;
            }
            callback(true);
        }

        public void GetRankDataAroundSelf(Action<bool> callback)
        {
            int from = mSelf == null ? 0 : Math.Max(0, mSelf.rank - 1 - AroundSelf);
            Fill(selfRegion, from, from + 2 * AroundSelf);
            callback(true);
        }

        public void GetRankData(int from, int to, Action<bool> callback)
        {
            Fill(topRegion, from, to);
            callback(true);
        }

        // Rows from..to (indexes, both included) that exist.
        private void Fill(List<RankUserInfo> region, int from, int to)
        {
            region.Clear();
            for (int i = from; i <= to && i < mEntries.Count; i++)
            {
                region.Add(mEntries[i]);
            }
        }
    }
}
