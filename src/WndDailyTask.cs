/*
 * Lists daily tasks in a looping drag list, ordered finished first, then not finished, then
 * already received. OnShow reloads task data through GameDataManager and sorts the tasks by finish
 * type. It builds only enough row items to fill the visible area plus one, and registers
 * BagItemDragChange so the loop list can fill recycled items from mTask by data index. While the
 * window is shown it turns off the role and weapon view cameras, the level select effect and the
 * main window's award widget. OnHide turns them back on for the windows that are still visible.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Daily task window class.
    /// </summary>
    public class WndDailyTask : Window<WndDailyTask>
    {
        public override string PrefabName
        {
            get { return "WndDailyTask"; }
        }

        //list
        private UILoopDrag mDailyTaskLoopDrag;             //daily task list
        /// <summary>
        /// Holds only the item objects that are on screen, which can be fewer than the tasks in
        /// mTask.
        /// </summary>
        private List<WindowItem> mDailyTaskList = new List<WindowItem>();       //save daily task prefab
        /// <summary>
        /// Full ordered task data. It must keep the order passed to the loop drag, because
        /// BagItemDragChange looks entries up by data index.
        /// </summary>
        private List<TaskDataEntity> mTask = new List<TaskDataEntity>();        //save daily task data

        protected override bool OnOpen()
        {
            mDailyTaskLoopDrag = LoopDrag("LoopDrag_TaskList");

            return true;
        }

        protected override bool OnShow()
        {
            Singleton<GameDataManager>.Instance.InitDailyTaskData();

            List<TaskDataEntity> taskFinished = new List<TaskDataEntity>();
            List<TaskDataEntity> taskNotFinished = new List<TaskDataEntity>();
            List<TaskDataEntity> taskReceived = new List<TaskDataEntity>();

            // Within each group, tasks keep the dictionary's enumeration order, not any sort
            // order.
            Dictionary<string, TaskDataEntity>.Enumerator it = Singleton<GameDataManager>.Instance.DailyTaskHash.GetEnumerator();

            while (it.MoveNext())
            {
                // Any finish type other than Finished or NotFinished goes into the received group.
                ETaskFinishType type = Singleton<GameDataManager>.Instance.GetDailyTaskFinishType(it.Current.Key);

                if (type == ETaskFinishType.ETFT_Finished)
                {
                    taskFinished.Add(it.Current.Value);
                }
                else if (type == ETaskFinishType.ETFT_NotFinished)
                {
                    taskNotFinished.Add(it.Current.Value);
                }
                else
                {
                    taskReceived.Add(it.Current.Value);
                }
            }

            // Joins the groups into taskFinished in display order. For example, 2 finished, 3 open
            // and 1 received gives finished at indices 0 to 1, open at 2 to 4 and received at 5.
            taskFinished.AddRange(taskNotFinished);
            taskFinished.AddRange(taskReceived);
            // gridNum 1 puts one task in each row, so the row count equals the task count.
            CreateItemsByData(1, taskFinished);

            if (Window<WndRole>.Instance.IsVisible)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(false);
            }

            if (Window<WndWeapon>.Instance.IsVisible)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(false);
            }

            if (Window<WndLevel>.Instance.IsVisible && Window<WndLevel>.Instance.SelectEffect != null)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(false);
            }

            //隐藏主界面的奖励图标
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// Destroys each item object and empties the list. OnHide and OnClose both call it, and
        /// OnShow creates a new set each time.
        /// </summary>
        private void DestroyItemList()
        {
            foreach (WindowItem it in mDailyTaskList)
            {
                it.Destroy();
            }

            mDailyTaskList.Clear();
        }

        protected override bool OnHide()
        {
            DestroyItemList();
            mDailyTaskLoopDrag.Destroy();

            if (Window<WndRole>.Instance.IsVisible)
            {
                Window<WndRole>.Instance.ViewCamera.SetActive(true);
            }

            if (Window<WndWeapon>.Instance.IsVisible)
            {
                Window<WndWeapon>.Instance.ViewCamera.SetActive(true);
            }

            if (Window<WndLevel>.Instance.IsVisible && Window<WndLevel>.Instance.SelectEffect != null)
            {
                Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
            }

            //显示主界面的奖励图标
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);

            return true;
        }


        protected override bool OnClose()
        {
            DestroyItemList();

            if (mDailyTaskLoopDrag != null)
            {
                mDailyTaskLoopDrag.Destroy();
            }
            return true;
        }


        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn");
                        Hide();
                    }
                    break;
            }
        }

        //////////////////////////////////////////////////////////////////////////

        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            // Items that are not ItemDailyTask are skipped and left as they were.
            ItemDailyTask itemDailyTask = item as ItemDailyTask;
            if (itemDailyTask == null)
            {
                return;
            }

            // dataIndex is a row index into mTask. It lines up with a task only because each row
            // holds one task.
            itemDailyTask.ResetInfo(mTask[dataIndex]);
        }

        private void CreateItemsByData(int gridNum, List<TaskDataEntity> tasks)
        {
            mTask.Clear();
            mTask.AddRange(tasks);

            //先根据每行排列的格子数, 计算要创建的行数
            int numOfRow = tasks.Count / gridNum + (tasks.Count % gridNum == 0 ? 0 : 1);

            //根据数据数量 创建格子
            for (int i = 0; i < numOfRow; i++)
            {
                // Creates at most mDisplayCount + 1 items. For example, with mDisplayCount 5 and
                // 20 tasks, 6 items are created and the loop drag reuses them across 20 rows.
                if (i >= mDailyTaskLoopDrag.mDisplayCount + 1)
                {
                    break;
                }

                // tasks[i] is chosen by row index, which is also the task index only while gridNum
                // is 1.
                ItemDailyTask itemDailyTask = new ItemDailyTask(this, mDailyTaskLoopDrag.gameObject, null, tasks[i]);
                mDailyTaskList.Add(itemDailyTask);
            }

            //注册loopdrag
            mDailyTaskLoopDrag.Init(mDailyTaskList, numOfRow);
            // The change handler is what refills reused items with new data as the list scrolls.
            mDailyTaskLoopDrag.onItemDragChange = BagItemDragChange;
        }
    }
}
