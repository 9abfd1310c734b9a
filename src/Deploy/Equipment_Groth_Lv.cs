/*
 * Defines the per-level growth table for equipment as protobuf-net messages: a row type keyed by a
 * uint ID, a list wrapper for the whole table, and a message holding the table's resource path.
 * Each row names its piece through EquipmentID and carries the level's numbers plus a list of buff
 * keys. The rows link back to Equipment through its LevelGrowthIndex.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One level of one equipment; the rows of a piece have consecutive IDs.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment_Groth_Lv")]
    [global::System.Serializable]
    public class Equipment_Groth_Lv : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is required and always written, including 0. It is the value an Equipment row's
        /// LevelGrowthIndex is matched against.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Holds the owning piece's Equipment.ID as a string. The class does not check that the two
        /// agree or that such a piece exists.
        /// </summary>
        private string _EquipmentID = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"EquipmentID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EquipmentID
        {
            get { return _EquipmentID; }
            set { _EquipmentID = value; }
        }

        /// <summary>
        /// Level is stored as given; the class does not tie it to ID or keep it inside the piece's
        /// InitialLevel to MaxLevel range.
        /// </summary>
        private uint _Level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// Gold, FightPoint and Price are unsigned varints defaulting to 0. Negative amounts cannot
        /// be expressed, and an omitted tag reads as 0.
        /// </summary>
        private uint _Gold;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        private uint _FightPoint;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"FightPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FightPoint
        {
            get { return _FightPoint; }
            set { _FightPoint = value; }
        }

        private uint _Price;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// The list is readonly with no setter, so protobuf-net fills it by appending one string
        /// per tag-7 entry, in wire order. An empty list writes nothing and reads back empty, never
        /// null. Duplicate keys are kept as separate entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _BuffList = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(7, Name = @"BuffList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> BuffList
        {
            get { return _BuffList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps all growth rows at tag 1. The list is only appended to during a read, so merging into
    /// an existing instance adds rows after those already present.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment_Groth_Lv_ARRAY")]
    [global::System.Serializable]
    public class Equipment_Groth_Lv_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment_Groth_Lv> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment_Groth_Lv>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment_Groth_Lv> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds the growth table's resource path. It is written only when changed from the default, so
    /// an empty message reads back with the default path.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment_Groth_Lv_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class Equipment_Groth_Lv_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        private string _dataPath = "gamedata/deploy/deploy_equipment_groth_lv";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_equipment_groth_lv")]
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
