/*
 * Exposes one lottery configuration row, keyed by a string resource ID, as read-only properties.
 * The row is fetched from the shared DataContainer on first access through _LOTTERY and cached in
 * _baseData. Every other property forwards to that cached row.
 */
using System.ComponentModel;

namespace BeldeVia
{
	///<summary>
	///行数据类，对应工作表:[LOTTERY]
	///</summary>
	public class LotteryDataEntity
	{
		#region inner field
		
		private Deploy.LOTTERY _baseData;
		private string resID;

		#endregion//end of inner field

		#region constructor
		///<summary>
		///构造函数
		///</summary>
		public LotteryDataEntity(string resID)
			:base()
		{
            this.resID = resID;
		}
		#endregion//end of constructor
	
		
		///<summary>
		///获取行数据Record
		///</summary>
		private Deploy.LOTTERY Get_LOTTERY()
		{
			// The lookup happens once; resID is set only by the constructor, so the cache is never
			// invalidated.
			if(_baseData==null)
			{
				_baseData=DataContainer<string,Deploy.LOTTERY>.Instance[resID];
			}
			return _baseData;
		}


		

		#region property

        /// <summary>
        /// This is the only public path to the row, since Get_LOTTERY is private; all properties
        /// below go through it.
        /// </summary>
        [DescriptionAttribute("LOTTERY")]
        public Deploy.LOTTERY _LOTTERY
        {
            get
            {
                return this.Get_LOTTERY();
            }
        }

		[DescriptionAttribute("ID编号")]
		public string ID
		{
			get
			{
				return _LOTTERY.ID;
			}
		}
		
		[DescriptionAttribute("抽奖名字")]
		public string Name
		{
			get
			{
				return _LOTTERY.Name;
			}
		}
		
		[DescriptionAttribute("抽奖类型：1，金币抽2.钻石抽")]
		public uint Type
		{
			get
			{
				return _LOTTERY.Type;
			}
		}
		
		[DescriptionAttribute("抽奖消耗货币数量")]
		public uint Cost
		{
			get
			{
				return _LOTTERY.Cost;
			}
		}
		
		[DescriptionAttribute("抽取次数，用于计算抽宝箱次数与累计次数")]
		public uint Times
		{
			get
			{
				return _LOTTERY.Times;
			}
		}
		
		[DescriptionAttribute("累计次数（用于触发特殊宝箱），0代表不累计")]
		public uint TotalTimes
		{
			get
			{
				return _LOTTERY.TotalTimes;
			}
		}
		
		[DescriptionAttribute("抽奖描述（钻石抽奖仅需填10连抽的描述）")]
		public string Describe
		{
			get
			{
				return _LOTTERY.Describe;
			}
		}
		
		[DescriptionAttribute("宝箱配置，填写物品表ID")]
		public string Box
		{
			get
			{
				return _LOTTERY.Box;
			}
		}
		
		[DescriptionAttribute("特殊宝箱配置，填写物品表ID")]
		public string SpecialBox
		{
			get
			{
				return _LOTTERY.SpecialBox;
			}
		}
		
		[DescriptionAttribute("")]
		public uint VideoCD
		{
			get
			{
				return _LOTTERY.VideoCD;
			}
		}
		

		#endregion

	}
}
