/*
 * Describes rows of the LEVEL_WUJIN table as protobuf-net contracts. LEVEL_WUJIN is one row, and
 * LEVEL_WUJIN_ARRAY wraps the rows as repeated field 1. LEVEL_WUJIN_ARRAY_DATAPATH names the
 * table's path. A row combines optional unsigned settings with several string lists, and two of
 * those lists sit beside parallel weight lists. The types only hold and carry data: any pairing,
 * weighting, ordering or looping of rows is left to the code that reads them.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One spawn row of the endless level; rows with Loop 1 come back every round.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LEVEL_WUJIN")]
    [global::System.Serializable]
    public class LEVEL_WUJIN : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// Required and without an initializer, so a new row's ID is null until it is set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private uint _Area;
        /// <summary>
        /// Area and Round are independent optional varints. Nothing here checks that rows are
        /// sorted by them or that an Area and Round pair appears only once.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Area", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Area
        {
            get { return _Area; }
            set { _Area = value; }
        }

        private uint _Round;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Round
        {
            get { return _Round; }
            set { _Round = value; }
        }

        private uint _SpawnType;
        /// <summary>
        /// SpawnType is a raw uint, not an enum, so any value survives a round trip and no member
        /// list limits it here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"SpawnType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint SpawnType
        {
            get { return _SpawnType; }
            set { _SpawnType = value; }
        }

        private uint _Count;
        /// <summary>
        /// Count is read as given. A zero Count is not written and reads back as zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        private readonly global::System.Collections.Generic.List<string> _SpawnList = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// SpawnList and SpawnWeightList are separate repeated fields, and nothing binds their
        /// lengths. A row can carry five names and three weights. Code that pairs them by index
        /// must check both counts.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"SpawnList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> SpawnList
        {
            get { return _SpawnList; }
        }

        private readonly global::System.Collections.Generic.List<uint> _SpawnWeightList = new global::System.Collections.Generic.List<uint>();
        /// <summary>
        /// Weights are unpacked varints, so each element has its own tag. A weight of 0 is still
        /// written, because list items have no default to drop.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"SpawnWeightList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> SpawnWeightList
        {
            get { return _SpawnWeightList; }
        }

        private readonly global::System.Collections.Generic.List<string> _MonsterList = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// MonsterList and MonsterWeightList follow the same unpaired rule as the spawn lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"MonsterList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> MonsterList
        {
            get { return _MonsterList; }
        }

        private readonly global::System.Collections.Generic.List<uint> _MonsterWeightList = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(9, Name = @"MonsterWeightList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> MonsterWeightList
        {
            get { return _MonsterWeightList; }
        }

        private uint _Level;
        /// <summary>
        /// This Level is a per-row uint and is unrelated in type to LEVEL or LevelType.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private uint _Interval;
        /// <summary>
        /// Interval and LastInterval are two separate fields. Nothing here derives one from the
        /// other or orders them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"Interval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Interval
        {
            get { return _Interval; }
            set { _Interval = value; }
        }

        private uint _LastInterval;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"LastInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LastInterval
        {
            get { return _LastInterval; }
            set { _LastInterval = value; }
        }

        private readonly global::System.Collections.Generic.List<string> _DropWeapon = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// DropWeapon, AirWallOpen and AirWallClose are repeated strings written in list order with
        /// duplicates kept. An empty list writes no bytes. Reading into a filled row appends to
        /// these lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, Name = @"DropWeapon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> DropWeapon
        {
            get { return _DropWeapon; }
        }

        private readonly global::System.Collections.Generic.List<string> _AirWallOpen = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(14, Name = @"AirWallOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> AirWallOpen
        {
            get { return _AirWallOpen; }
        }

        private readonly global::System.Collections.Generic.List<string> _AirWallClose = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(15, Name = @"AirWallClose", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> AirWallClose
        {
            get { return _AirWallClose; }
        }

        private string _AreaTrigger = "";
        /// <summary>
        /// AreaTrigger starts as "" and is not written when empty. A row with an empty trigger and
        /// a row that never had field 16 read back the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"AreaTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AreaTrigger
        {
            get { return _AreaTrigger; }
            set { _AreaTrigger = value; }
        }

        private uint _Loop;
        /// <summary>
        /// Loop is stored as any uint. The code imposes no range, so values other than 0 and 1
        /// survive a round trip unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"Loop", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Loop
        {
            get { return _Loop; }
            set { _Loop = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Fields beyond 17 found while reading are kept here and written back on output.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LEVEL_WUJIN_ARRAY")]
    [global::System.Serializable]
    public class LEVEL_WUJIN_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list of rows in wire order. Deserializing into a filled instance appends rather
        /// than replaces.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL_WUJIN> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL_WUJIN>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL_WUJIN> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LEVEL_WUJIN_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class LEVEL_WUJIN_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An instance at this default path writes nothing, and an empty message reads back as this
        /// path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_level_wujin";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_level_wujin")]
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
