/*
 * Runs enemy spawning in sequence. Spawners are grouped by area ID into SpawnerPoint objects, and
 * within each area by round number. SpawnerManager.Update advances only the lowest-numbered
 * unfinished area. Within an area, rounds run in ascending key order, and a round ends once every
 * one of its spawners reports IsCleared. The next round waits for the largest StartDelay among its
 * spawners, while an area's first round starts at once. Each round start is counted and reported
 * to LevelManager, and in endless levels AllSpawnerFinished asks LevelManager for more areas
 * before reporting the end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 一个生成区域:按波次保存生成器,空气墙和区域触发器
    /// </summary>
    public class SpawnerPoint
    {
        private int mID;
        /// <summary>
        /// Maps a round key (Spawner.SpawnAtTimes) to the spawners started together in that round;
        /// keys need not be contiguous, so keys 1, 3 and 7 run in that order.
        /// </summary>
        private Dictionary<int, List<Spawner>> mSpawnerHash = new Dictionary<int, List<Spawner>>();
        /// <summary>
        /// 波次 -> (空气墙名字, 是否打开);场景里没有墙,只做记录
        /// </summary>
        private Dictionary<int, List<KeyValuePair<string, bool>>> mAirWallHash = new Dictionary<int, List<KeyValuePair<string, bool>>>();
        private Dictionary<int, List<string>> mAreaTriggerHash = new Dictionary<int, List<string>>();
        /// <summary>
        /// Holds the sorted round keys cached by Update; mRoundIndex indexes this list, and -1
        /// means no round has started.
        /// </summary>
        private List<int> mRounds;
        private int mRoundIndex = -1;
        private bool mRoundRunning;
        private float mWaitTime;
        private bool mFinished;

        public SpawnerPoint(int id)
        {
            mID = id;
        }

        public int ID { get { return mID; } }
        public Dictionary<int, List<Spawner>> SpawnerHash { get { return mSpawnerHash; } }
        public Dictionary<int, List<KeyValuePair<string, bool>>> AirWallHash { get { return mAirWallHash; } }
        public Dictionary<int, List<string>> AreaTriggerHash { get { return mAreaTriggerHash; } }
        public bool IsStarted { get { return mRoundIndex >= 0; } }
        public bool IsFinished { get { return mFinished; } }

        public void AddSpawner(Spawner spawner)
        {
            int round = spawner.SpawnAtTimes;
            List<Spawner> list;
            if (!mSpawnerHash.TryGetValue(round, out list))
            {
                list = new List<Spawner>();
                mSpawnerHash.Add(round, list);
            }
            list.Add(spawner);
            // Clears the finished flag so a later Update rebuilds the round list and runs any
            // round added after the current one.
            mFinished = false;
        }

        public void AddObstructAirWall(int round, string name, bool open)
        {
            List<KeyValuePair<string, bool>> list;
            if (!mAirWallHash.TryGetValue(round, out list))
            {
                list = new List<KeyValuePair<string, bool>>();
                mAirWallHash.Add(round, list);
            }
            list.Add(new KeyValuePair<string, bool>(name, open));
        }

        public void AddAreaTrigger(int round, string name)
        {
            List<string> list;
            if (!mAreaTriggerHash.TryGetValue(round, out list))
            {
                list = new List<string>();
                mAreaTriggerHash.Add(round, list);
            }
            list.Add(name);
        }

        /// <summary>
        /// 第一个生成器(给指向下一个战斗点的箭头用)
        /// </summary>
        public Spawner FirstSpawner()
        {
            // Takes the lowest round first and skips rounds with an empty list; returns null when
            // the area has no spawners.
            foreach (var round in mSpawnerHash.Keys.OrderBy(k => k))
            {
                if (mSpawnerHash[round].Count > 0) return mSpawnerHash[round][0];
            }
            return null;
        }

        /// <summary>
        /// 波次按升序进行:上一波清完后等待下一波的间隔再开始
        /// </summary>
        public void Update(float fTick)
        {
            if (mFinished) return;
            // Rebuilding on a count change picks up new round keys; with no keys at all the list
            // is empty and the area finishes on this call.
            if (mRounds == null || mRounds.Count != mSpawnerHash.Count)
                mRounds = mSpawnerHash.Keys.OrderBy(k => k).ToList();

            if (mRoundRunning)
            {
                bool cleared = true;
                foreach (var spawner in mSpawnerHash[mRounds[mRoundIndex]])
                {
                    spawner.Update(fTick);
                    if (!spawner.IsCleared) cleared = false;
                }
                if (!cleared) return;
                // The tick that sees the round cleared falls through below, so it already counts
                // toward the next round's wait.
                mRoundRunning = false;
                mWaitTime = 0;
            }

            if (mRoundIndex + 1 >= mRounds.Count)
            {
                mFinished = true;
                return;
            }

            // 下一波的等待时间
            float delay = 0;
            // The wait before a round is the largest StartDelay of its spawners, never less than
            // 0.
            foreach (var spawner in mSpawnerHash[mRounds[mRoundIndex + 1]])
            {
                if (spawner.StartDelay > delay) delay = spawner.StartDelay;
            }
            // The first round ignores the delay. For example, with a delay of 2 and ticks of 0.5,
            // the wait grows to 0.5, 1.0, 1.5 and 2.0 on the clearing tick and the next three, and
            // the round starts on the fifth tick.
            if (mRoundIndex >= 0 && mWaitTime < delay)
            {
                mWaitTime += fTick;
                return;
            }

            mRoundIndex++;
            mRoundRunning = true;
            foreach (var spawner in mSpawnerHash[mRounds[mRoundIndex]])
            {
                spawner.Start();
            }
            // Reports every round start to the manager, which keeps the running total.
            Singleton<SpawnerManager>.Instance.OnRoundStart();
        }

        public void Destroy()
        {
            foreach (var item in mSpawnerHash)
            {
                foreach (var spawner in item.Value)
                {
                    spawner.Destroy();
                }
            }
            mSpawnerHash.Clear();
            mAirWallHash.Clear();
            mAreaTriggerHash.Clear();
        }
    }

    /// <summary>
    /// 生成器管理:生成区域按编号升序依次进行
    /// </summary>
    public class SpawnerManager : Singleton<SpawnerManager>
    {
        /// <summary>
        /// Sorted by area ID, so iteration order is the play order of the areas.
        /// </summary>
        private SortedDictionary<int, SpawnerPoint> mSpawnerPointHash = new SortedDictionary<int, SpawnerPoint>();
        private bool mCanUpdate = true;
        private int mCurPointID;
        private int mSpawnTimes;

        public SortedDictionary<int, SpawnerPoint> SpawnerPointHash { get { return mSpawnerPointHash; } }
        public int CurPointID { get { return mCurPointID; } }

        public void Init()
        {
            Destroy();
        }

        public Spawner CreateSpawner()
        {
            Spawner spawner = new Spawner();
            spawner.Init();
            return spawner;
        }

        public void AddSpawner(Spawner spawner)
        {
            // Routes the spawner to its area by CurProperty.SpawnerID, creating the area on first
            // use.
            GetSpawnerPointByID(spawner.CurProperty.SpawnerID).AddSpawner(spawner);
        }

        public SpawnerPoint GetSpawnerPointByID(int id)
        {
            SpawnerPoint point;
            if (!mSpawnerPointHash.TryGetValue(id, out point))
            {
                point = new SpawnerPoint(id);
                mSpawnerPointHash.Add(id, point);
            }
            return point;
        }

        /// <summary>
        /// 没有场景,空气墙只在各区域里记录
        /// </summary>
        public void AddAllAirWall()
        {
            foreach (var point in mSpawnerPointHash.Values)
            {
                foreach (var walls in point.AirWallHash.Values)
                {
                    foreach (var wall in walls)
                    {
                        Debug.Log(string.Format("AirWall {0} point {1} open {2}", wall.Key, point.ID, wall.Value));
                    }
                }
            }
        }

        public void SetCanUpdate(bool val)
        {
            mCanUpdate = val;
        }

        public void Update(float fTick)
        {
            if (!mCanUpdate) return;
            // Iterates a copy so the dictionary can gain areas during the pass. An area that
            // finishes in this call lets the next one start in the same tick, because a first
            // round has no wait.
            foreach (var point in mSpawnerPointHash.Values.ToList())
            {
                if (point.IsFinished) continue;
                mCurPointID = point.ID;
                point.Update(fTick);
                // 当前区域没结束就不进入下一个区域
                if (!point.IsFinished) return;
            }
        }

        internal void OnRoundStart()
        {
            // Counts round starts across all areas; only Destroy resets it.
            ++mSpawnTimes;
            Singleton<LevelManager>.Instance.UpdateSpawnTimes(mSpawnTimes);
        }

        /// <summary>
        /// 下一个还没开始的区域里的生成器
        /// </summary>
        public Spawner GetNextFightSpawner()
        {
            foreach (var point in mSpawnerPointHash.Values)
            {
                // Only areas whose first round has not begun are considered, in ID order.
                if (point.IsStarted) continue;
                Spawner spawner = point.FirstSpawner();
                if (spawner != null) return spawner;
            }
            return null;
        }

        public bool AllSpawnerFinished()
        {
            foreach (var point in mSpawnerPointHash.Values)
            {
                if (!point.IsFinished) return false;
            }
            // 无尽模式重新构建循环的波次
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
            {
                int count = mSpawnerPointHash.Count;
                Singleton<LevelManager>.Instance.BuildLoopSpawn();
                // Only a change in the number of areas counts as new work; with no areas in a
                // non-endless level the method returns true.
                if (mSpawnerPointHash.Count != count) return false;
            }
            return true;
        }

        public void Destroy()
        {
            foreach (var point in mSpawnerPointHash.Values)
            {
                point.Destroy();
            }
            mSpawnerPointHash.Clear();
            // Resets the pause flag and counters so that Init leaves the manager as newly built.
            mCanUpdate = true;
            mCurPointID = 0;
            mSpawnTimes = 0;
        }
    }
}
