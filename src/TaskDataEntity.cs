using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A task over the TASK rows of one group: a daily task (group "daily"), or the current step of
    /// an endless-mode chain ("monster", "gold", "integral"). Progress is kept in PlayerPrefs.
    /// </summary>
    public class TaskDataEntity
    {
        public const string DailyGroup = "daily";
        public const string MonsterChain = "monster";
        public const string GoldChain = "gold";
        public const string IntegralChain = "integral";

        private string mGroup;
        private List<TASK> mRows;
        private uint mLevel;
        private uint mDegree;
        private uint mDailyDegree;
        private bool mDailyGot;

        /// <summary>Raised when the progress reaches the target.</summary>
        public Action<CPromptMsg.EPMType, string> TaskFinish;

        private TaskDataEntity(string group, List<TASK> rows)
        {
            mGroup = group;
            mRows = rows;
        }

        static List<TASK> RowsOf(string group)
        {
            List<TASK> rows = new List<TASK>();
            foreach (string id in DataContainer<string, TASK>.Instance.IDs)
            {
                TASK row = DataContainer<string, TASK>.Instance[id];
                if (row.Group == group)
                {
                    rows.Add(row);
                }
            }
            rows.Sort((a, b) => a.Level.CompareTo(b.Level));
            return rows;
        }

        /// <summary>The endless chain of the group at its saved step.</summary>
        public static TaskDataEntity LoadChain(string group)
        {
            TaskDataEntity task = new TaskDataEntity(group, RowsOf(group));
            task.mLevel = (uint)PlayerPrefs.GetInt("Task_" + group + "_Level", 0);
            task.mDegree = (uint)PlayerPrefs.GetInt("Task_" + group + "_Degree", 0);
            return task;
        }

        /// <summary>Every daily task with its saved progress of the day.</summary>
        public static List<TaskDataEntity> LoadDaily()
        {
            List<TaskDataEntity> tasks = new List<TaskDataEntity>();
            foreach (TASK row in RowsOf(DailyGroup))
            {
                TaskDataEntity task = new TaskDataEntity(DailyGroup, new List<TASK> { row });
                task.mDailyDegree = (uint)PlayerPrefs.GetInt("DailyTask_" + row.ID + "_Degree", 0);
                task.mDailyGot = PlayerPrefs.GetInt("DailyTask_" + row.ID + "_Got", 0) != 0;
                tasks.Add(task);
            }
            return tasks;
        }

        /// <summary>The row of the current step (the last one once the chain is done).</summary>
        TASK Row
        {
            get
            {
                if (mRows.Count == 0)
                {
                    return new TASK();
                }
                return mRows[(int)Math.Min(mLevel, (uint)mRows.Count - 1)];
            }
        }

        public string ResID { get { return Row.ID; } }
        public string TaskName { get { return Row.TaskName; } }
        public string TaskDescribe { get { return Row.TaskDescribe; } }
        /// <summary>An ETaskType value.</summary>
        public int TaskType { get { return (int)Row.TaskType; } }
        public string Icon { get { return Row.Icon; } }
        public uint CompletionValue { get { return Row.CompletionValue; } }
        /// <summary>Gold reward.</summary>
        public uint Award { get { return Row.Award; } }
        public uint AwardDiamond { get { return Row.AwardDiamond; } }

        /// <summary>Step of the chain, 0-based; equals MaxLevel once every step is claimed.</summary>
        public uint CurrentLevel { get { return mLevel; } }
        public uint MaxLevel { get { return (uint)mRows.Count; } }

        public uint CurrentDegree
        {
            get { return mDegree; }
            set
            {
                bool wasDone = mDegree >= CompletionValue;
                mDegree = value;
                if (!wasDone && mDegree >= CompletionValue && mLevel < MaxLevel && TaskFinish != null)
                {
                    TaskFinish(CPromptMsg.EPMType.EPM_TaskComplete, Localization.Get(TaskName));
                }
            }
        }

        /// <summary>Progress of a daily task today.</summary>
        public uint DailyCurrentDegree { get { return mDailyDegree; } }
        public bool DailyGotReward { get { return mDailyGot; } }

        public void AddDailyDegree(uint num)
        {
            mDailyDegree += num;
            PlayerPrefs.SetInt("DailyTask_" + ResID + "_Degree", (int)mDailyDegree);
        }

        public void SetDailyGotReward()
        {
            mDailyGot = true;
            PlayerPrefs.SetInt("DailyTask_" + ResID + "_Got", 1);
        }

        public void ResetDaily()
        {
            mDailyDegree = 0;
            mDailyGot = false;
            PlayerPrefs.SetInt("DailyTask_" + ResID + "_Degree", 0);
            PlayerPrefs.SetInt("DailyTask_" + ResID + "_Got", 0);
        }

        /// <summary>
        /// Claims a reached step of the chain: grants its reward and moves to the next step.
        /// </summary>
        public void Reward()
        {
            if (mLevel >= MaxLevel || mDegree < CompletionValue)
            {
                return;
            }
            Singleton<GameDataManager>.Instance.AddGold(Award);
            if (AwardDiamond > 0)
            {
                Singleton<GameDataManager>.Instance.AddDiamond(AwardDiamond);
            }
            mLevel++;
            mDegree = 0;
            Save();
            PlayerPrefs.Save();
        }

        public void Save()
        {
            PlayerPrefs.SetInt("Task_" + mGroup + "_Level", (int)mLevel);
            PlayerPrefs.SetInt("Task_" + mGroup + "_Degree", (int)mDegree);
        }
    }
}
