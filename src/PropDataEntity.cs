/*
 * Wraps a bag stack around the PROP row of its ResID, which is read on first use and then cached;
 * quality, name, description, icon and prefab all come from that row.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// A stack of a bag prop (PROP row).
    /// </summary>
    public class PropDataEntity : IBaseDataItem, IBagItem
    {
        private string mResID;
        private PROP mBaseData;

        public PropDataEntity(ulong bagID, string resID, uint number)
        {
            BagID = bagID;
            ResID = resID;
            CurrentNumber = number;
        }

        /// <summary>
        /// A stack with no bag slot, so its BagID is 0.
        /// </summary>
        public PropDataEntity(string resID, uint number)
            : this(0, resID, number)
        {
        }

        public PropDataEntity(VALLANIA.DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.num)
        {
        }

        public PROP _PROP
        {
            get
            {
                if (mBaseData == null)
                {
                    // A ResID with no row gets a blank PROP, so the getters below never hit null;
                    // that blank row is cached like a real one.
                    mBaseData = DataContainer<string, PROP>.Instance[mResID] ?? new PROP();
                }
                return mBaseData;
            }
        }

        public ulong BagID { get; set; }

        public string ResID
        {
            get { return mResID; }
            set
            {
                if (mResID != value)
                {
                    mResID = value;
                    // Dropping the cached row makes the next _PROP read look up the new ResID.
                    mBaseData = null;
                }
            }
        }

        public uint CurrentNumber { get; set; }

        public DataType ItemType { get { return DataType.Prop; } }
        /// <summary>
        /// The row's number is taken as the quality enum's value.
        /// </summary>
        public QualityType Quality { get { return (QualityType)QualityValue; } }
        public uint QualityValue { get { return _PROP.QualityValue; } }
        public string Name { get { return _PROP.Name; } }
        public string Description { get { return _PROP.Description; } }
        public string BagIcon { get { return _PROP.BagIcon; } }
        public string Prefab { get { return _PROP.Prefab; } }

        public uint GetExpOfProvide(DataType targetType)
        {
            // Props give no exp to any target type.
            return 0;
        }
    }
}
