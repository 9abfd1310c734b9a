/*
 * Describes item rows and where they are stored, as three protobuf-net contracts. ITEM_MAP is one
 * row, and ITEM_MAP_ARRAY wraps a list of rows as repeated field 1, so a whole table is one
 * message. ITEM_MAP_ARRAY_DATAPATH carries only the path string for that table. The array's
 * elements are ITEM_MAP, and each row nests a GrowthInfo under field 9. Every optional field
 * starts at the same value its DefaultValue names, so a value equal to its default is not written
 * and a missing field reads back as that start value.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One item id as rewards, drops and shops name it: what it grants (TypeValue, BagItemResID) and how it shows.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ITEM_MAP")]
    [global::System.Serializable]
    public class ITEM_MAP : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// ID is the only required member of the row. It has no DefaultValue and no initializer, so
        /// a new row holds null until ID is set. protobuf-net writes a set ID even when it is an
        /// empty string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The initializer and DefaultValue must stay equal here and on every optional field below.
        /// protobuf-net omits a value equal to DefaultValue, and a reader fills the gap from the
        /// initializer. If they differed, an omitted Name would read back as something other than
        /// what was written.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _describe = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"describe", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string describe
        {
            get { return _describe; }
            set { _describe = value; }
        }

        private string _IconValue = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"IconValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string IconValue
        {
            get { return _IconValue; }
            set { _IconValue = value; }
        }

        private string _PrefabValue = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"PrefabValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrefabValue
        {
            get { return _PrefabValue; }
            set { _PrefabValue = value; }
        }

        private uint _TypeValue;
        /// <summary>
        /// Written as a plain varint (TwosComplement on an unsigned type, with no zigzag), so 5
        /// takes one byte and 300 takes two. Zero is not written at all. A row without field 6
        /// reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"TypeValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint TypeValue
        {
            get { return _TypeValue; }
            set { _TypeValue = value; }
        }

        private uint _SubTypeValue;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"SubTypeValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint SubTypeValue
        {
            get { return _SubTypeValue; }
            set { _SubTypeValue = value; }
        }

        private string _BagItemResID = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"BagItemResID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagItemResID
        {
            get { return _BagItemResID; }
            set { _BagItemResID = value; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.GrowthInfo _GrowthInfo = new BeldeVia.Deploy.GrowthInfo();
        /// <summary>
        /// With no DefaultValue, a non-null GrowthInfo is always written. Even an all-zero one
        /// costs a tag byte and a zero length byte. On read, protobuf-net merges the field into the
        /// instance the initializer already created.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"GrowthInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.GrowthInfo GrowthInfo
        {
            get { return _GrowthInfo; }
            set { _GrowthInfo = value; }
        }

        private string _GiftId = "";
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"GiftId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string GiftId
        {
            get { return _GiftId; }
            set { _GiftId = value; }
        }

        private uint _PieceNum;
        /// <summary>
        /// PieceNum follows the same varint and omit-at-zero rule as TypeValue, so zero and absent
        /// look the same after a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"PieceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PieceNum
        {
            get { return _PieceNum; }
            set { _PieceNum = value; }
        }

        private string _UnlockType = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"UnlockType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string UnlockType
        {
            get { return _UnlockType; }
            set { _UnlockType = value; }
        }

        private string _UnlockId = "";
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"UnlockId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string UnlockId
        {
            get { return _UnlockId; }
            set { _UnlockId = value; }
        }

        private uint _NoticeType;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"NoticeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint NoticeType
        {
            get { return _NoticeType; }
            set { _NoticeType = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields met while reading, such as a field number above 14, are stored in
        /// extensionObject and written back on output, so they are not lost in a round trip. The
        /// store is created only when protobuf-net asks with createIfMissing true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps the rows as repeated field 1. The list is readonly with no setter. Reading into an
    /// instance that already holds rows appends the new rows after them rather than replacing them.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ITEM_MAP_ARRAY")]
    [global::System.Serializable]
    public class ITEM_MAP_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ITEM_MAP> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.ITEM_MAP>();
        /// <summary>
        /// Rows keep their order on the wire. Nothing here checks that IDs are unique, so two rows
        /// with the same ID both stay in the list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ITEM_MAP> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Carries only the path of the item table data, as a one-field message.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ITEM_MAP_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class ITEM_MAP_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue share one string. An instance left at this path
        /// serializes to zero bytes, and an empty message reads back as this path, so only a
        /// changed path is ever written.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_item_map";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_item_map")]
        public string dataPath
        {
            get { return _dataPath; }
            set { _dataPath = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
