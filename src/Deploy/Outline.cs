/*
 * Defines the protobuf-net contract for level rows. Outline holds one row of scalar settings plus
 * several repeated lists, and Outline_ARRAY wraps many rows as field 1 so a table is one message.
 * Outline_ARRAY_DATAPATH carries a path string with a built-in default. Scalar fields equal to
 * their DefaultValue are left off the wire and fall back to their initializers on read, while
 * lists are filled by appending. Each class keeps undeclared wire fields in its extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One level: its goal (QuestType and the fields it reads), its level file, texts and rewards.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Outline")]
    [global::System.Serializable]
    public class Outline : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is the only required field: it is written regardless of default checks and is null
        /// on a new instance until set.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Text fields default to empty strings, so empty text is omitted on write and an absent
        /// field reads back as an empty string.
        /// </summary>
        private string _HUDString = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"HUDString", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HUDString
        {
            get { return _HUDString; }
            set { _HUDString = value; }
        }

        private string _LevelContent = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"LevelContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LevelContent
        {
            get { return _LevelContent; }
            set { _LevelContent = value; }
        }

        private string _CheckedIcon = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"CheckedIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CheckedIcon
        {
            get { return _CheckedIcon; }
            set { _CheckedIcon = value; }
        }

        private string _NotCheckedIcon = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"NotCheckedIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NotCheckedIcon
        {
            get { return _NotCheckedIcon; }
            set { _NotCheckedIcon = value; }
        }

        /// <summary>
        /// QuestType is a bare uint, not an enum, so no value is rejected on read; 0 is the default
        /// and is not written.
        /// </summary>
        private uint _QuestType;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"QuestType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QuestType
        {
            get { return _QuestType; }
            set { _QuestType = value; }
        }

        private string _RecommendPWR = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"RecommendPWR", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RecommendPWR
        {
            get { return _RecommendPWR; }
            set { _RecommendPWR = value; }
        }

        /// <summary>
        /// JsonName is stored as plain text, and this class does not resolve or check it.
        /// </summary>
        private string _JsonName = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"JsonName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string JsonName
        {
            get { return _JsonName; }
            set { _JsonName = value; }
        }

        /// <summary>
        /// Heads, like the other uint counters, is varint-encoded and omitted when it is 0.
        /// </summary>
        private uint _Heads;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"Heads", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Heads
        {
            get { return _Heads; }
            set { _Heads = value; }
        }

        /// <summary>
        /// FixedSize writes the float as four raw bytes. A value of 0.0 matches the default and is
        /// skipped, so a zero delay and an absent one read back the same.
        /// </summary>
        private float _DelayTime;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"DelayTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float DelayTime
        {
            get { return _DelayTime; }
            set { _DelayTime = value; }
        }

        /// <summary>
        /// Uses the same fixed four-byte encoding and zero default as DelayTime.
        /// </summary>
        private float _TikTime;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"TikTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float TikTime
        {
            get { return _TikTime; }
            set { _TikTime = value; }
        }

        private uint _CollectionNum;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"CollectionNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint CollectionNum
        {
            get { return _CollectionNum; }
            set { _CollectionNum = value; }
        }

        /// <summary>
        /// CollectionID and TargetID are independent optional strings; nothing here checks them
        /// against CollectionNum or QuestType.
        /// </summary>
        private string _CollectionID = "";
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"CollectionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CollectionID
        {
            get { return _CollectionID; }
            set { _CollectionID = value; }
        }

        private string _TargetID = "";
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"TargetID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TargetID
        {
            get { return _TargetID; }
            set { _TargetID = value; }
        }

        /// <summary>
        /// Repeated fields are readonly lists with no setter, and decoding appends to them. Merging
        /// into an Outline that already has entries grows the list instead of replacing it, and
        /// each entry is written with its own tag.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _BuffID = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(15, Name = @"BuffID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> BuffID
        {
            get { return _BuffID; }
        }

        /// <summary>
        /// OverLevelWeapons and OverLevelRoles are plain string lists with the same
        /// append-on-decode rule as BuffID.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _OverLevelWeapons = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(16, Name = @"OverLevelWeapons", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> OverLevelWeapons
        {
            get { return _OverLevelWeapons; }
        }

        private readonly global::System.Collections.Generic.List<string> _OverLevelRoles = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(17, Name = @"OverLevelRoles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> OverLevelRoles
        {
            get { return _OverLevelRoles; }
        }

        /// <summary>
        /// MaterialDrop holds DropMsg sub-messages, each decoded as a new element in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.DropMsg> _MaterialDrop = new global::System.Collections.Generic.List<BeldeVia.Deploy.DropMsg>();
        [global::ProtoBuf.ProtoMember(18, Name = @"MaterialDrop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.DropMsg> MaterialDrop
        {
            get { return _MaterialDrop; }
        }

        /// <summary>
        /// CostType and CostNum are separate string lists, each with its own length; this class
        /// neither pairs them nor converts CostNum to a number.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _CostType = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(19, Name = @"CostType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> CostType
        {
            get { return _CostType; }
        }

        private readonly global::System.Collections.Generic.List<string> _CostNum = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(20, Name = @"CostNum", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> CostNum
        {
            get { return _CostNum; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.ExtraExpInfo _JumpAD = new BeldeVia.Deploy.ExtraExpInfo();
        /// <summary>
        /// JumpAD has no DefaultValue, so it is written whenever it is non-null, even as an empty
        /// message. A null is omitted, and reading those bytes into a fresh Outline gives back the
        /// empty initial object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"JumpAD", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.ExtraExpInfo JumpAD
        {
            get { return _JumpAD; }
            set { _JumpAD = value; }
        }

        /// <summary>
        /// Undeclared fields from the bytes are stored here on demand, so reading and then writing
        /// a row keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps Outline rows as repeated field 1. The readonly list is appended to on decode, so
    /// reloading into the same instance needs a Clear first.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Outline_ARRAY")]
    [global::System.Serializable]
    public class Outline_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.Outline> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.Outline>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.Outline> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"Outline_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class Outline_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue share the path, so it is written only when changed and
        /// an empty message reads back with it.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_outline";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_outline")]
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
