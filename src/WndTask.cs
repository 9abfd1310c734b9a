/*
 * Task list window that fills Grid_Task with three ItemTask rows, built in order from the monster,
 * gold and integral task data in GameDataManager. OnClose destroys the rows and empties the list
 * so the next OnOpen starts from zero. The close button only hides the window, and showing or
 * hiding pauses or restores the model arc-ball.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndTask : Window<WndTask>
    {
        private UIGrid mGridTask;
        private List<WindowItem> mTaskItems = new List<WindowItem>();

        #region implemented abstract members of WindowBase
        public override string PrefabName
        {
            get
            {
                return "WndTask";
            }
        }

        protected override bool OnOpen()
        {
            mGridTask = Grid("Grid_Task");
            TaskDataEntity[] dataEntities = new TaskDataEntity[3]
            {
                Singleton<GameDataManager>.Instance.MonsterTask,
                Singleton<GameDataManager>.Instance.GoldTask,
                Singleton<GameDataManager>.Instance.IntegralTask
            };
            // The loop count matches the three-entry array; row i is named ItemTask plus i, for
            // example ItemTask0 for the monster task.
            for (int i = 0; i < 3; i++)
            {
                ItemTask itemTask = new ItemTask(this, mGridTask.gameObject, "ItemTask" + i);
                mTaskItems.Add(itemTask);
                itemTask.SetItemTask(dataEntities[i], true, true);
            }
            return true;
        }

        protected override bool OnClose()
        {
            foreach (var item in mTaskItems)
            {
                item.Destroy();
            }
            mTaskItems.Clear();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Close")
                Hide();
        }

        protected override bool OnShow()
        {
            UIHelper.ActionModelArcBall(false);
            return true;
        }

        protected override bool OnHide()
        {
            UIHelper.ActionModelArcBall(true);
            return true;
        }
        #endregion
    }
}
