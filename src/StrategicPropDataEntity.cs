/*
 * Wraps a strategic prop resource ID, with its bag ID and valid time, as a bindable bag item. The
 * config row is looked up by ResID on first use and cached. A WeaponDataEntity built from that
 * row's WeaponResID is also cached, and use count, fight point and experience values are read from
 * it. Changing ResID clears both caches, and is refused while BagID is not BagReversedID.Unused.
 */
using System;
using System.ComponentModel;

namespace BeldeVia
{
    /// <summary>
    /// 战略道具数据来源。
    /// 1.根据 背包 Bag.StrategicProp 解析出的DT_AVATAR_ITEM类型的数据 重组而成
    /// 2.或者根据 Dicts.StrategicProp下的一个战略道具数据项解析而来
    /// 为了在UI层展示，这个数据必须支持DataBinding的语法才行，否则UI解析数据时将出现错误。
    /// </summary>
    public class StrategicPropDataEntity : IBaseDataItem, IBagItem, IEquipable
    {
        /// <summary>
        /// Cached config row; null until Get_STRATEGIC_PROP first runs or after ResID changes.
        /// </summary>
        BeldeVia.Deploy.STRATEGIC_PROP _baseData;
        string _ID;
        /// <summary>
        /// Cached weapon built from WeaponResID; reset together with _baseData.
        /// </summary>
        WeaponDataEntity _internalWeaponData;

        /// <summary>
        /// 来自背包中解析出的数据
        /// </summary>
        public StrategicPropDataEntity(ulong bagID, string resID, uint time)
        {
            BagID = bagID; 
            _ID = resID;
            ValidTime = time;
        }

        /// <summary>
        /// Uses bag ID 0 for a prop that is not tied to a bag slot.
        /// </summary>
        public StrategicPropDataEntity(string resID, uint time) : this(0, resID,time) { }

        /// <summary>
        /// Maps item.id to BagID, item.itemid to ResID and item.expiringDate to ValidTime.
        /// </summary>
        public StrategicPropDataEntity(VALLANIA.DT_AVATAR_ITEM item) : this(item.id, item.itemid, item.expiringDate) { }
        /// <summary>
        /// 来自字典中
        /// </summary>
        public StrategicPropDataEntity(string resID) : this(0, resID, 30) { }

        /// <summary>
        /// Looks up the row by ResID only once; every metadata property below reads through here.
        /// </summary>
        BeldeVia.Deploy.STRATEGIC_PROP Get_STRATEGIC_PROP()
        {
            if (_baseData == null)
            {
                _baseData = DataContainer<string, BeldeVia.Deploy.STRATEGIC_PROP>.Instance[ResID];
            }
            return _baseData;
        }

        public ulong BagID
        {
            get;
            set;
        }

        public string ResID
        {
            get
            {
                return _ID;
            }
            set
            {
                // Assigning a different ID throws while BagID is anything other than Unused;
                // assigning the current ID passes both checks and changes nothing.
                if (_ID != value && BagID != BagReversedID.Unused)
                {
                    throw new Exception("do not change the managed prop's id!");
                }
                if (_ID != value)
                {
                    _ID = value;
                    // Clears the cached config row and weapon so the next read looks up the new ResID.
                    _baseData = null;
                    _internalWeaponData = null;
                }
            }
        }

        public QualityType Quality
        {
            // The stored uint is cast to int and then to the enum, so a value with no named
            // QualityType member still converts.
            get { return (QualityType)(int)QualityValue; }
        }

        public DataType ItemType
        {
            get { return DataType.StrategicProp; }
        }

        public uint CurrentNumber
        {
            // Reports a fixed count of 1 whatever StackNumber holds.
            get { return 1;  }
        }

        public uint GetExpOfProvide(DataType targetType)
        {
            return InternalWeaponData.GetExpOfProvide(targetType);
        }

        public uint Price
        {
            get { return 0;  }
        }

        public uint NumberOfUse
        {
            // Total shots across all magazines, e.g. MaxMagazineNum 3 and MagazineBullets 10 give
            // 30.
            get {  return InternalWeaponData.MaxMagazineNum * InternalWeaponData.MagazineBullets; }
        }

        public uint ValidTime
        {
            get;
            set;
        }

        public WeaponDataEntity InternalWeaponData
        {
            get {
                // Reading the weapon first reads WeaponResID, which loads the config row if it is
                // not cached yet.
                if(_internalWeaponData == null)
                {
                    _internalWeaponData = new WeaponDataEntity(WeaponResID);
                }
                return _internalWeaponData; 
            }
        }

        public bool isEquiped
        {
            // Casting both sides to object makes this a reference comparison, so another instance
            // with the same ResID does not count as equipped.
            get { return (object)Singleton<CurrentEquip>.Instance.StrategicProp == (object)this; }
        }

        public uint FightPoint {
            get { return InternalWeaponData.FightPoint; }
        }

        #region 所返回的元属性对应的处理函数

        // 慎用 ! 返回的是基础数据(不可修改的数据集)
        [DescriptionAttribute("STRATEGIC_PROP")]
        public BeldeVia.Deploy.STRATEGIC_PROP _STRATEGIC_PROP { get { return Get_STRATEGIC_PROP(); } }

        /// <summary>
        /// These properties pass config fields through unchanged, each read going via the cached
        /// row.
        /// </summary>
        [DescriptionAttribute("ID")]
        public string ID { 
            get { return _STRATEGIC_PROP.ID; } }

        [DescriptionAttribute("类型")]
        public BeldeVia.Deploy.StrategicType Type { 
            get { return _STRATEGIC_PROP.Type; }}

        [DescriptionAttribute("名字")]
        public string Name { 
            get { return _STRATEGIC_PROP.Name; } }

        [DescriptionAttribute("描述")]
        public string Description { 
            get { return _STRATEGIC_PROP.Description; }}

        [DescriptionAttribute("背包Icon")]
        public string BagIcon { 
            get { return _STRATEGIC_PROP.BagIcon; } }

        [DescriptionAttribute("品质")]
        public uint QualityValue { 
            get { return _STRATEGIC_PROP.QualityValue; }}

        [DescriptionAttribute("堆叠数量")]
        public uint StackNumber{ 
            get { return _STRATEGIC_PROP.StackNumber; }}

        /// <summary>
        /// Also keys the weapon that InternalWeaponData builds.
        /// </summary>
        [DescriptionAttribute("武器配置表")]
        public string WeaponResID { 
            get { return _STRATEGIC_PROP.WeaponResID; }}

        [DescriptionAttribute("机甲配置表")]
        public string GundamResID { 
            get { return _STRATEGIC_PROP.GundamResID; }}

        [DescriptionAttribute("CD时间")]
        public uint UseCD { 
            get { return _STRATEGIC_PROP.UseCD; } }

        [DescriptionAttribute("钻石价格")]
        public uint DiamondPrice { 
            get { return _STRATEGIC_PROP.DiamondPrice; } }

        [DescriptionAttribute("购买数量")]
        public uint Num { 
            get { return _STRATEGIC_PROP.Num; } }
        #endregion
    }
}
