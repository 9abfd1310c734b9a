/*
 * Pre-battle screen for endless mode, showing a rank list and three task items. OnOpen creates the
 * three ItemTask items once. OnShow creates the rank list on the first show and refills the task
 * items from GameDataManager's monster, gold and integral tasks. Starting a run hides the window,
 * resets drops and game state, and switches the game to play with level id 999. OnClose destroys
 * the rank list and the task items.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndEndlessReady : Window<WndEndlessReady>
	{
		public override string PrefabName
		{
			get { return "WndEndlessReady"; }
		}

        private UIWidget mRankListNode;
        private UIGrid mTaskListNode;

        private ItemRankList mItemRankList;
        private List<ItemTask> mItemTasks = new List<ItemTask>(); 
		
		protected override bool OnOpen()
		{
            mRankListNode = UWidget("Widget_RankListNode");
            mTaskListNode = Grid("Grid_TaskListNode");

            TaskDataEntity[] ctds = new TaskDataEntity[3]
            {
                Singleton<GameDataManager>.Instance.MonsterTask,
                Singleton<GameDataManager>.Instance.GoldTask,
                Singleton<GameDataManager>.Instance.IntegralTask
            };

            for(int i = 0; i < 3; ++i)
            {
                // RefreshTask indexes mItemTasks 0 to 2, so it needs these three items, which
                // exist only between OnOpen and OnClose.
                ItemTask itemTask = new ItemTask(this, mTaskListNode.gameObject, "ItemTask" + i);
                mItemTasks.Add(itemTask);
            }

			return true;
		}

        protected override bool OnShow()
        {
            // Made on the first show and kept across later shows until OnClose destroys it.
            if (mItemRankList == null)
            {
                mItemRankList = new ItemRankList(this, mRankListNode.gameObject, "ItemRankList");
            }

            RefreshTask();
            
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            if (string.Compare(go.name, "Button_Return") == 0)
            {
                Hide();
            }

            switch (go.name)
            {
                case "Button_Return":
                    {
                        Hide();
                    }
                    break;
                case "Button_StartEndless":
                    {
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg(11);
                        Fight();
                    }
                    break;
            }
        }
       
        protected override bool OnClose()
        {
            if(mItemRankList != null)
            {
                mItemRankList.Destroy();
                mItemRankList = null;
            }

            for(int i = 0; i < mItemTasks.Count; ++i)
            {
                mItemTasks[i].Destroy();
            }

            mItemTasks.Clear();
            
            return true; 
        }

        public void RefreshTask()
        {
            // The order matches the item order: item 0 monster, item 1 gold, item 2 integral.
            TaskDataEntity[] ctds = new TaskDataEntity[3]
            {
                Singleton<GameDataManager>.Instance.MonsterTask,
                Singleton<GameDataManager>.Instance.GoldTask,
                Singleton<GameDataManager>.Instance.IntegralTask
            };

            for(int i = 0; i < 3; ++i)
            {
                mItemTasks[i].SetItemTask(ctds[i]);
            }

            // The grid is laid out again after the items are refilled.
            mTaskListNode.Reposition();
        }

        private void Fight()
        {
            Hide();

            // Each run starts with an empty drop list.
            Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
            Data.Global.LevelID = 999;

            GameManager.Instance.Reset();
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);

            // The same level id 999 is reported as the mission id string.
            DataStatisticOperator.StartMission(Data.Global.LevelID.ToString());
        }
	}
}
