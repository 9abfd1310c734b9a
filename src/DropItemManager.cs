/*
 * Assigns configured drop items to individual monster spawns ahead of time, so a later kill can
 * hand out a ready-made drop group. BuildDropItem reads the spawn list from LevelManager and gives
 * every spawned monster instance a cumulative weight threshold. It then places each item, with
 * gold split into stacks, on one instance by a weighted random roll. GetDropItem consumes those
 * instances one at a time per monster id and level. DropData must be set before BuildDropItem,
 * which clears it afterwards.
 */
using System;
using System.Collections.Generic;

namespace BeldeVia
{
	 ///物品掉落,
	public sealed class DropItemManager : Singleton<DropItemManager>
	{
		///掉落对应的物品
		List<ItemMapCell> mDropData;

        public List<ItemMapCell> DropData
        {
            set { mDropData = value; }
            get { return mDropData; }
        }
		///按照怪物ID为Key，怪物掉落物品列表
		Dictionary<string, List<DropItem>> mDropItemHash;

        /// <summary>
        /// One spawned monster instance: Ratio is the running total of drop weights up to and
        /// including it, so thresholds rise across all instances, and CellList collects the items
        /// rolled onto it.
        /// </summary>
        internal class DropItem
		{
			int mRatio;
            public int Ratio
			{
				get
				{
					return mRatio;
				}
			}

            List<ItemMapCell> mCellList = new List<ItemMapCell>();
            public List<ItemMapCell> CellList
			{
				get
				{
					return mCellList;
				}
			}

			public DropItem(int ratio)
			{
				mRatio = ratio;
			}
		}

		public DropItemManager()
		{
		}

        ///初始化
        public void Init()
        {
        }
        ///销毁数据
        public void Destroy()
        {
           
        }

		///通过ID和等级生成怪物唯一标识
		public string GetMonsterUUID(string id, int level)
		{
			return string.Format("{0}_{1}", id, level);
		}

		///返回一个掉落物品组
		public List<ItemMapCell> GetDropItem(string id, int level)
		{
			// Returns null until BuildDropItem has filled the table; a key that was never built
			// throws KeyNotFoundException from the indexer.
			if (null == mDropItemHash || 0 == mDropItemHash.Count)
			{
				return null;
			}
			string monsterUUID = GetMonsterUUID(id, level);
            List<DropItem> list = mDropItemHash[monsterUUID];
            // Takes and removes the first instance, so successive calls for the same id and level
            // return each instance's items in spawn order; once the list is empty, list[0] throws.
            List<ItemMapCell> cellList = list[0].CellList;
			list.RemoveAt(0);
			return cellList;
		}

		// 构造掉落物品集
		public void BuildDropItem()
		{
            if (null == mDropData || mDropData.Count == 0)
            {
                mDropData = null;
                mDropItemHash = null;
                Singleton<LogManager>.Instance.Log(string.Format("没有配置掉落数据或者网络返回错误!!!"), LogManager.ELogLevel.ELL_Core, LogManager.ELogType.ELT_Warning);
                return;
            }
			mDropItemHash = new Dictionary<string, List<DropItem>>();

            List<DropItem> dropItemList = new List<DropItem>();
			// 临界值
			int maxCritical = 0;
            System.Collections.Generic.List<BeldeVia.SpawnMonsterInfo> spawnMonsterList	= Singleton<LevelManager>.Instance.SpawnMonsterList;

            // 遍历配置的怪物列表
            foreach (SpawnMonsterInfo Spawn in spawnMonsterList)
            {
                MonsterDataEntity Monster = new MonsterDataEntity(Spawn.ID, (uint) Spawn.Level);

                // 一个怪物掉落物品
                List<DropItem> itemList = new List<DropItem>();
                // Dictionary.Add throws if the same id and level appear twice in the spawn list.
                mDropItemHash.Add(GetMonsterUUID(Spawn.ID, Spawn.Level), itemList);

                for (int num = 0; num < Spawn.Num; ++num)
                {
                    // Example: weights 10 and 30 give thresholds 10 and 40, so the second monster
                    // owns rolls 10 to 39, three times the first one's share.
                    maxCritical += (int)Monster.DropsWeight;
                    DropItem dropItem = new DropItem(maxCritical);
                    itemList.Add(dropItem);
                    dropItemList.Add(dropItem);
                }
            }
			// 构造掉落物品集
            // 每次随机一个物品
            foreach (ItemMapCell item in mDropData)
            {
                switch (item.type)
                {
                    case DataType.Gold:
                        {
                            // Gold is split into GoldStack cells by integer division, e.g. 100
                            // gold with a stack of 3 gives three cells of 33, each rolled onto a
                            // monster separately.
                            uint goldStack = DataContainer<string, BeldeVia.Deploy.LEVEL>.Instance[BeldeVia.Data.Global.LevelName].GoldStack;
                            uint number = item.number / goldStack;
                            for (uint index = 0; index < goldStack; ++index)
                            {
                                ItemMapCell cell = new ItemMapCell(item.type, item.frameIcon, item.icon, item.prefab, number);
                                AddDropItem(maxCritical, cell, dropItemList);
                            }
                        }
                        break;
                    case DataType.Role:
                    case DataType.WeaponPri:
                    case DataType.WeaponSec:
                    case DataType.StrategicProp:
                    case DataType.Equipmnet:
                    case DataType.Prop:
                    case DataType.Material:
                        {
                            AddDropItem(maxCritical, item, dropItemList);
                        }
                        break;
                    default:
                        break;
                }
            }

			// DropData is consumed here and must be set again before another build.
			dropItemList = null;
            mDropData = null;
		}
        private void AddDropItem(int max, ItemMapCell cell, List<DropItem> list)
        {

            // The int overload of Range excludes max, so the roll lies in 0 to max-1 and the first
            // instance whose threshold exceeds it gets the cell; if max is 0 no threshold exceeds
            // the roll and the cell is placed nowhere.
            int ratio = UnityEngine.Random.Range(0, max);
            // 将随机数与怪物掉落比较
            foreach (DropItem drop in list)
            {
                // 小于几率则把此物品加入掉落列表
                if (ratio < drop.Ratio)
                {
                    drop.CellList.Add(cell);
                    break;
                }
            }
        }
	}
}
