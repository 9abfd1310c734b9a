/*
 * Wraps one daily equipment challenge row, looked up by its string ID, and builds the per-week
 * award lists from that row's Award entries. The constructor stores the ID, loads and caches the
 * challenge row, then expands each Award entry into a list of 15 consecutive award-data rows.
 * GetWeekAwardItems and TotalWeekAwardsCount read those lists afterwards, and the remaining
 * properties forward to fields of the cached rows.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace BeldeVia
{
	///<summary>
	///行数据类，对应工作表:[DAILYEQUIPMENT]
	///</summary>
	public class DailyequipmentDataEntity
	{
		#region inner field
		
		private string challengeID;//当前挑战关卡

		private BeldeVia.Deploy.DAILYEQUIPMENT challengeItem;//当前关卡的难度数据

		/// <summary>
		/// Holds one inner list per Award entry, in Award order, and is filled once by
		/// InitWeekAwardItems during construction.
		/// </summary>
		private List<List<BeldeVia.Deploy.DAILYEQUIPMENT_DATA>> TotalWeekAwardItems = new List<List<BeldeVia.Deploy.DAILYEQUIPMENT_DATA>>();//每一周关联的难度数据

		#endregion//end of inner field

		#region constructor
		///<summary>
		///构造函数
		///</summary>
		public DailyequipmentDataEntity(string challengeID)
			:base()
		{
            // The ID must be stored first because Get_DAILYEQUIPMENT uses it as the lookup key,
            // and InitWeekAwardItems needs the loaded row, so these three steps only work in this
            // order.
            this.challengeID = challengeID;
			challengeItem = this.Get_DAILYEQUIPMENT();
			InitWeekAwardItems();
		}
		#endregion//end of constructor

		#region method
		///<summary>
		///获取每周关联的奖励数
		///</summary>
		public int TotalWeekAwardsCount
		{
			get
			{
				// After construction this equals the number of entries in the row's Award list;
				// for example, an Award list of two entries gives 2.
				return TotalWeekAwardItems.Count;
			}
		}


		///<summary>
		///获取行数据Record
		///</summary>
		public BeldeVia.Deploy.DAILYEQUIPMENT Get_DAILYEQUIPMENT()
		{
			// The row is loaded from the shared DataContainer only on the first call; later calls,
			// and every forwarding property below, reuse the cached row.
			if(this.challengeItem==null)
			{
				this.challengeItem=DataContainer<string,BeldeVia.Deploy.DAILYEQUIPMENT>.Instance[this.challengeID];
			}
			return this.challengeItem;
		}

		///<summary>
		///获取行数据Record
		///</summary>
		public BeldeVia.Deploy.DAILYEQUIPMENT_DATA Get_DAILYEQUIPMENT_DATA()
		{
			return null;
		}

		//<summary>
		//获取当前周的关卡奖励
		//</summary>
		public List<BeldeVia.Deploy.DAILYEQUIPMENT_DATA> GetWeekAwardItems(int index)
		{
			// Out-of-range indexes, including negatives, return null instead of throwing; with 2
			// week lists, indexes 0 and 1 are valid and 2 gives null.
			if(index>=0 && index < TotalWeekAwardItems.Count)
			{
				return TotalWeekAwardItems[index];
			}
			return null;
		}

		//<summary>
		//初始化周奖励
		//</summary>
		private void InitWeekAwardItems()
		{
			// Each Award entry must be a decimal integer string, since int.Parse throws
			// FormatException otherwise. Entry "101" yields the rows keyed "101" through "115", 15
			// in total. Lists are appended, so a second call would duplicate them; only the
			// constructor calls this method.
			challengeItem.Award.ForEach(
				delegate (string item)
				{
					List<BeldeVia.Deploy.DAILYEQUIPMENT_DATA> items =new List<BeldeVia.Deploy.DAILYEQUIPMENT_DATA>();
					int baseIndex= int.Parse(item);
					for (int i = baseIndex;i < (baseIndex + 15);++i)//天数相关的索引
					{
						items.Add(DataContainer<string,BeldeVia.Deploy.DAILYEQUIPMENT_DATA>.Instance[i.ToString()]);
					}
					this.TotalWeekAwardItems.Add(items);
				});
		}
		#endregion

		#region property

		[DescriptionAttribute("DAILYEQUIPMENT")]
		public BeldeVia.Deploy.DAILYEQUIPMENT _DAILYEQUIPMENT
		{
			get
			{
				return Get_DAILYEQUIPMENT();
			}
		}
		
		[DescriptionAttribute("DAILYEQUIPMENT_DATA")]
		public BeldeVia.Deploy.DAILYEQUIPMENT_DATA _DAILYEQUIPMENT_DATA
		{
			get
			{
				return Get_DAILYEQUIPMENT_DATA();
			}
		}
		
		[DescriptionAttribute("编号")]
		public string ID
		{
			get
			{
				return _DAILYEQUIPMENT.ID;
			}
		}
		
		[DescriptionAttribute("难度")]
		public string level
		{
			get
			{
				return _DAILYEQUIPMENT.level;
			}
		}
		
		[DescriptionAttribute("奖励重置时间")]
		public string Time
		{
			get
			{
				return _DAILYEQUIPMENT.Time;
			}
		}
		
		[DescriptionAttribute("奖励重置周天")]
		public uint CDtime
		{
			get
			{
				return _DAILYEQUIPMENT.CDtime;
			}
		}
		
		[DescriptionAttribute("消耗卷轴数量")]
		public uint Cost
		{
			get
			{
				return _DAILYEQUIPMENT.Cost;
			}
		}
		
		[DescriptionAttribute("奖励索引")]
		public List<string> Award
		{
			get
			{
				return _DAILYEQUIPMENT.Award;
			}
		}
		
		[DescriptionAttribute("背景图")]
		public string BgImage
		{
			get
			{
				return _DAILYEQUIPMENT.BgImage;
			}
		}
		
		[DescriptionAttribute("标题")]
		public string TaskTitle
		{
			get
			{
				return _DAILYEQUIPMENT.TaskTitle;
			}
		}
		
		[DescriptionAttribute("描述")]
		public string TaskDesc
		{
			get
			{
				return _DAILYEQUIPMENT.TaskDesc;
			}
		}
		
		[DescriptionAttribute("解锁关卡")]
		public uint UnLockCondition
		{
			get
			{
				return _DAILYEQUIPMENT.UnLockCondition;
			}
		}

		[DescriptionAttribute("对应关卡ID")]
		public uint LevelID
		{
			get
			{
				return _DAILYEQUIPMENT.LevelID;
			}
		}
		
		[DescriptionAttribute("编号")]
		public string ID__DAILYEQUIPMENT_DATA
		{
			get
			{
				return _DAILYEQUIPMENT_DATA.ID;
			}
		}
		
		[DescriptionAttribute("所需积分")]
		public uint Integral
		{
			get
			{
				return _DAILYEQUIPMENT_DATA.Integral;
			}
		}
		
		[DescriptionAttribute("奖励物品")]
		public string GoodsAward
		{
			get
			{
				return _DAILYEQUIPMENT_DATA.GoodsAward;
			}
		}
		
		[DescriptionAttribute("奖励数量")]
		public uint Number
		{
			get
			{
				return _DAILYEQUIPMENT_DATA.Number;
			}
		}
		

		#endregion

	}
}
