/*
 * Keeps the player's level progress for the three map difficulties, the daily and weekly
 * challenges and the endless level, as LevelRecord lists laid out in the order of LevelArchive's
 * level groups. SetData builds the map lists and the endless record from a full snapshot. Init
 * registers for server pushes; after that, LevelUpdateCallback patches records in place and the
 * reply to UpdateChallengeRecord replaces the challenge lists. After each map rebuild or patch,
 * BuildLastRecordIndex recomputes the resume index for each difficulty, while the unlock flags and
 * CurrentMapDegree read the same lists on demand.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    public class CareerManager : Singleton<CareerManager>
    {
        /// <summary>
        /// Values match the three map record lists; CurrentMapDegree returns one of them.
        /// </summary>
        public enum MapDegree
        {
            Easy = 0,
            Middle = 1,
            Hard = 2,
        }

        ///地图刷记录
        private List<LevelRecord> _mapEasyLevelRecords;
        private List<LevelRecord> _mapMiddleLevelRecords;
        private List<LevelRecord> _mapHardLevelRecords;

        ///挑战刷记录
        private List<LevelRecord> _challengeDailyRecords;
        private List<LevelRecord> _challengeWeekRecords;

        /// <summary>
        /// Set by SetData; LevelUpdateCallback mutates this same object in place for endless-type
        /// updates.
        /// </summary>
        public LevelRecord EndlessLevelRecord;

        /// <summary>
        /// A difficulty counts as unlocked when its first level's record is anything but Locked; an
        /// empty list, as before SetData or after Release, reads as locked.
        /// </summary>
        public bool IsEasyUnlock
        {
            get
            {
                return MapEasyLevelRecords.Count > 0 ? MapEasyLevelRecords[0].state != LevelRecord.State.Locked : false;
            }
        }

        /// <summary>
        /// Position of the first UnlockedWithoutRecord easy level, or 0 when there is none; written
        /// only by BuildLastRecordIndex.
        /// </summary>
        public int LastEasyRecordIndex { get; private set; }

        public bool IsMiddleUnlock
        {
            get
            {
                return MapMiddleLevelRecords.Count > 0 ? MapMiddleLevelRecords[0].state != LevelRecord.State.Locked : false;
            }
        }

        public int LastMiddleRecordIndex { get; private set; }

        public bool IsHardUnlock
        {
            get
            {
                return MapHardLevelRecords.Count > 0 ? MapHardLevelRecords[0].state != LevelRecord.State.Locked : false;
            }
        }

        public int LastHardRecordIndex { get; private set; }

        /// <summary>
        /// Picks the earliest difficulty whose last level is still Locked or UnlockedWithoutRecord,
        /// and falls back to Hard. For example, Easy ending in Unlocked and Middle ending in Locked
        /// gives Middle; empty lists are skipped, so three empty lists give Hard.
        /// </summary>
        public MapDegree CurrentMapDegree
        {
            get
            {
                //经典已开启&&经典关卡有未开启存档
                if (MapEasyLevelRecords.Count > 0)
                {
                    if (MapEasyLevelRecords[MapEasyLevelRecords.Count - 1].state == LevelRecord.State.Locked ||
                        MapEasyLevelRecords[MapEasyLevelRecords.Count - 1].state == LevelRecord.State.UnlockedWithoutRecord)
                    {
                        return MapDegree.Easy;
                    }
                }
                //普通已开启
                if (MapMiddleLevelRecords.Count > 0)
                {
                    if (MapMiddleLevelRecords[MapMiddleLevelRecords.Count - 1].state == LevelRecord.State.Locked ||
                        MapMiddleLevelRecords[MapMiddleLevelRecords.Count - 1].state == LevelRecord.State.UnlockedWithoutRecord)
                    {
                        return MapDegree.Middle;
                    }
                }
                return MapDegree.Hard;
            }
        }

        #region 服务器对应数据

        //记录地图进度对应的服务器关卡进度
        private Dictionary<uint, uint> _chapterInfo;
        /// <summary>
        /// Created on first read, so callers never see null, even after Release sets it to null.
        /// </summary>
        public Dictionary<uint, uint> ChapterInfo
        {
            get
            {
                if (_chapterInfo == null)
                {
                    _chapterInfo = new Dictionary<uint, uint>();
                }
                return _chapterInfo;
            }
            private set
            {
                _chapterInfo = value;
            }
        }

        //地图刷记录
        public List<LevelRecord> MapEasyLevelRecords
        {
            // Lazily creates an empty list, so a read after Release yields an empty list rather
            // than null; the other record lists below use the same pattern.
            get
            {
                if (_mapEasyLevelRecords == null)
                {
                    _mapEasyLevelRecords = new List<LevelRecord>();
                }
                return _mapEasyLevelRecords;
            }
            private set
            {
                _mapEasyLevelRecords = value;
            }
        }

        public List<LevelRecord> MapMiddleLevelRecords
        {
            get
            {
                if (_mapMiddleLevelRecords == null)
                {
                    _mapMiddleLevelRecords = new List<LevelRecord>();
                }
                return _mapMiddleLevelRecords;
            }
            private set
            {
                _mapMiddleLevelRecords = value;
            }
        }

        public List<LevelRecord> MapHardLevelRecords
        {
            get
            {
                if (_mapHardLevelRecords == null)
                {
                    _mapHardLevelRecords = new List<LevelRecord>();
                }
                return _mapHardLevelRecords;
            }
            private set
            {
                _mapHardLevelRecords = value;
            }
        }

        //挑战刷记录
        public List<LevelRecord> ChallengeDailyRecords
        {
            get
            {
                if (_challengeDailyRecords == null)
                {
                    _challengeDailyRecords = new List<LevelRecord>();
                }
                return _challengeDailyRecords;
            }
            private set
            {
                _challengeDailyRecords = value;
            }

        }

        public List<LevelRecord> ChallengeWeekRecords
        {
            get
            {
                if (_challengeWeekRecords == null)
                {
                    _challengeWeekRecords = new List<LevelRecord>();
                }
                return _challengeWeekRecords;
            }
            private set
            {
                _challengeWeekRecords = value;
            }
        }
        #endregion

        /// <summary>
        /// Server records are indexed by level id once, then each archive group is walked in order
        /// so list positions match the archive. Levels absent from the snapshot become Locked
        /// records, while a missing endless record becomes UnlockedWithoutRecord. Resume indices
        /// are recomputed last because they read the freshly assigned lists.
        /// </summary>
        public void SetData(DT_MISC_INFO data)
        {
            Dictionary<string, LevelRecord> hotLvlRecords = GetLevelRecords(data.mapMission.missionAchi);

            MapEasyLevelRecords = BuildLevelRecord(hotLvlRecords, LevelArchive.Instance.MapEasyLevelGroup);
            MapMiddleLevelRecords = BuildLevelRecord(hotLvlRecords, LevelArchive.Instance.MapMiddleLevelGroup);
            MapHardLevelRecords = BuildLevelRecord(hotLvlRecords, LevelArchive.Instance.MapHardLevelGroup);

            if (hotLvlRecords.ContainsKey(LevelArchive.Instance.EndlessLevel.ID))
            {
                EndlessLevelRecord = hotLvlRecords[LevelArchive.Instance.EndlessLevel.ID];
            }
            else
            {
                EndlessLevelRecord = new LevelRecord(LevelArchive.Instance.EndlessLevel.ID, LevelRecord.State.UnlockedWithoutRecord);
            }

            BuildLastRecordIndex();
        }

        public void Init()
        {
            // Replies to UpdateChallengeRecord arrive only through the second listener, so Init
            // must run before that request is sent.
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_MISSION_INFO_NOTIFY, typeof(SC_PKG_MISSION_INFO_NOTIFY), LevelUpdateCallback);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_GET_CHALLENGE_GROUP_RSP, typeof(SC_PKG_GET_CHALLENGE_GROUP_RSP), UpdateChallengeRecordRSP);
        }

        public void Release()
        {
            // Nulling the fields lets the lazy getters hand out fresh empty lists next time, so
            // the unlock flags read false after release.
            MapEasyLevelRecords = null;
            MapMiddleLevelRecords = null;
            MapHardLevelRecords = null;
            ChallengeDailyRecords = null;
            ChallengeWeekRecords = null;
            ChapterInfo = null;

            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_MISSION_INFO_NOTIFY, LevelUpdateCallback);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_GET_CHALLENGE_GROUP_RSP, UpdateChallengeRecordRSP);
        }

        /// <summary>
        /// The request passes no timeout handler; the challenge lists change only when
        /// UpdateChallengeRecordRSP receives a non-negative ret.
        /// </summary>
        public void UpdateChallengeRecord()
        {
            var req = new CS_PKG_GET_CHALLENGE_GROUP_REQ();
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_GET_CHALLENGE_GROUP_REQ, req, null);
        }

        private void UpdateChallengeRecordRSP(object obj)
        {
            var data = obj as SC_PKG_GET_CHALLENGE_GROUP_RSP;
            // A non-negative ret means success; the response's group ids select which archive
            // groups the daily and weekly records are laid over, and any level not reported stays
            // Locked.
            if ((int)data.ret >= 0)
            {
                //每日挑战
                ChallengeDailyRecords = BuildLevelRecord(GetLevelRecords(data.dailyinfos), LevelArchive.Instance.ChallengeDailyLevelGroup[data.dailyGroupId]);
                ChallengeWeekRecords = BuildLevelRecord(GetLevelRecords(data.weeklyInfos), LevelArchive.Instance.ChallengeWeekLevelGroup[data.weeklyGroupId]);
            }
            else
            {
                Debug.LogError(data.ret);
            }
        }

        /// <summary>
        /// Indexes server entries by level id; Dictionary.Add throws ArgumentException if the same
        /// id appears twice in one payload.
        /// </summary>
        private Dictionary<string, LevelRecord> GetLevelRecords(List<DT_MAP_MISSION_INFO> hotData)
        {
            var lvlRcds = new Dictionary<string, LevelRecord>();
            foreach (var item in hotData)
            {
                lvlRcds.Add(item.id, new LevelRecord(item.id, item.score, item.star, item.dailyFinishTimes, item.finishTimes));
            }
            return lvlRcds;
        }

        /// <summary>
        /// Produces exactly one record per archive level, in archive order, so the length never
        /// depends on how many entries the server sent; server entries whose id is not in this
        /// group are dropped.
        /// </summary>
        private List<LevelRecord> BuildLevelRecord(Dictionary<string, LevelRecord> map, List<LEVEL> archive)
        {
            List<LevelRecord> records = new List<LevelRecord>();
            foreach (var item in archive)
            {
                if (map.ContainsKey(item.ID))
                {
                    records.Add(map[item.ID]);
                }
                else
                {
                    records.Add(new LevelRecord(item.ID, LevelRecord.State.Locked));
                }
            }
            return records;
        }

        /// <summary>
        /// For each difficulty, stores the position of the first UnlockedWithoutRecord level.
        /// States [Unlocked, Unlocked, UnlockedWithoutRecord, Locked] give 2, and Locked entries do
        /// not stop the scan. When no such level exists the loop ends at Count, which is reset to
        /// 0, so a fully cleared list [Unlocked, Unlocked, Unlocked] and an empty list both give 0.
        /// </summary>
        private void BuildLastRecordIndex()
        {
            //每个模式寻找最后一条已记录的关卡记录
            int index = 0;
            List<LevelRecord> list = MapEasyLevelRecords;
            for (; index < list.Count; index++)
            {
                if (list[index].state == LevelRecord.State.UnlockedWithoutRecord)
                {
                    break;
                }
            }
            this.LastEasyRecordIndex = index;

            if (this.LastEasyRecordIndex == list.Count)
            {
                this.LastEasyRecordIndex = 0;
            }

            index = 0;
            for (; index < MapMiddleLevelRecords.Count; index++)
            {
                if (MapMiddleLevelRecords[index].state == LevelRecord.State.UnlockedWithoutRecord)
                {
                    break;
                }
            }
            this.LastMiddleRecordIndex = index;

            if (this.LastMiddleRecordIndex == MapMiddleLevelRecords.Count)
            {
                this.LastMiddleRecordIndex = 0;
            }


            index = 0;
            for (; index < MapHardLevelRecords.Count; index++)
            {
                if (MapHardLevelRecords[index].state == LevelRecord.State.UnlockedWithoutRecord)
                {
                    break;
                }
            }
            this.LastHardRecordIndex = index;

            if (this.LastHardRecordIndex == MapHardLevelRecords.Count)
            {
                this.LastHardRecordIndex = 0;
            }
        }

        /// <summary>
        /// Each entry's level definition is fetched by id, so every reported id must exist in
        /// DataContainer, and its Type decides which list is patched. A matching record is updated
        /// in place, which keeps list positions; an id not found in the chosen list is appended as
        /// a new record.
        /// </summary>
        private void LevelUpdateCallback(object obj)
        {
            var data = obj as SC_PKG_MISSION_INFO_NOTIFY;
            foreach (var item in data.infos)
            {
                var archive = DataContainer<string, LEVEL>.Instance[item.id];
                List<LevelRecord> list = new List<LevelRecord>();

                switch (archive.Type)
                {
                    case LevelType.ELT_MapEasyNormal:
                    case LevelType.ELT_MapEasyBoss:
                        list = MapEasyLevelRecords;
                        break;
                    case LevelType.ELT_MapMiddleNormal:
                    case LevelType.ELT_MapMiddleBoss:
                        list = MapMiddleLevelRecords;
                        break;
                    case LevelType.ELT_MapHardNormal:
                    case LevelType.ELT_MapHardBoss:
                        list = MapHardLevelRecords;
                        break;
                    case LevelType.ELT_Daily:
                        list = ChallengeDailyRecords;
                        break;
                    case LevelType.ELT_Week:
                        list = ChallengeWeekRecords;
                        break;
                    // Endless has no list of its own, so a one-item list wrapping
                    // EndlessLevelRecord lets FindRecord return that object for the update below
                    // to mutate directly.
                    case LevelType.ELT_Endless:
                        list.Add(EndlessLevelRecord);
                        break;
                    default:
                        break;
                }
                var record = FindRecord(list, item.id);
                if (record == null)
                {
                    list.Add(new LevelRecord(item.id, item.score, item.star, item.dailyFinishTimes, item.finishTimes));
                }
                else
                {
                    // Any completion promotes the record to Unlocked; zero completions give
                    // UnlockedWithoutRecord, the state BuildLastRecordIndex and CurrentMapDegree
                    // look for. For example, a Locked record updated with finishTimes 0 becomes
                    // UnlockedWithoutRecord.
                    if (item.finishTimes > 0)
                    {
                        record.state = LevelRecord.State.Unlocked;
                    }
                    else
                    {
                        record.state = LevelRecord.State.UnlockedWithoutRecord;
                    }
                    record.score = item.score;
                    record.star = item.star;
                    record.dailyFinishTimes = item.dailyFinishTimes;
                    record.totalFinishTimes = item.finishTimes;
                }
            }
            // Recomputed once after the whole batch, so each resume index reflects every update in
            // the message.
            BuildLastRecordIndex();
        }

        /// <summary>
        /// Linear scan by level name that returns the first match, or null when absent, which tells
        /// the caller to append.
        /// </summary>
        private LevelRecord FindRecord(List<LevelRecord> list, string levelName)
        {
            foreach (var item in list)
            {
                if (item.level == levelName)
                {
                    return item;
                }
            }
            return null;
        }

    }
}
