/*
 * Defines three protobuf-net messages for the equipment table: one row type, a list wrapper that
 * holds the whole table, and a message that carries the table's resource path. A reader decodes an
 * Equipment_ARRAY payload into rows. Each row's LevelGrowthIndex then relates it to the per-level
 * rows of Equipment_Groth_Lv. Tag numbers, not property names, are what the stored data depends
 * on: renaming a property is harmless, but changing a number makes old payloads land in the wrong
 * field or in the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One equipment piece; its level rows start at LevelGrowthIndex in Equipment_Groth_Lv.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment")]
    [global::System.Serializable]
    public class Equipment : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is the only required field and has no initializer, so a new Equipment has a null ID
        /// until it is set or read. Unlike the optional fields, it is written even when empty.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _BagIcon = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"BagIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagIcon
        {
            get { return _BagIcon; }
            set { _BagIcon = value; }
        }

        /// <summary>
        /// Type is a free string here; the class checks it against no list of allowed values.
        /// </summary>
        private string _Type = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// QualityValue and StarLevel are plain varints with default 0. A row that omits them reads
        /// back as 0, not as a missing value.
        /// </summary>
        private uint _QualityValue;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"QualityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QualityValue
        {
            get { return _QualityValue; }
            set { _QualityValue = value; }
        }

        private uint _StarLevel;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"StarLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StarLevel
        {
            get { return _StarLevel; }
            set { _StarLevel = value; }
        }

        /// <summary>
        /// The class stores InitialLevel and MaxLevel as given. Keeping the first at or below the
        /// second is up to the table data.
        /// </summary>
        private uint _InitialLevel;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"InitialLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint InitialLevel
        {
            get { return _InitialLevel; }
            set { _InitialLevel = value; }
        }

        private uint _MaxLevel;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MaxLevel
        {
            get { return _MaxLevel; }
            set { _MaxLevel = value; }
        }

        /// <summary>
        /// StackNumber is a uint like the others; 0 is both its default and what an omitted tag
        /// yields.
        /// </summary>
        private uint _StackNumber;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"StackNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StackNumber
        {
            get { return _StackNumber; }
            set { _StackNumber = value; }
        }

        /// <summary>
        /// Has the same uint type as Equipment_Groth_Lv.ID, so it can be compared with those row
        /// IDs without conversion.
        /// </summary>
        private uint _LevelGrowthIndex;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"LevelGrowthIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LevelGrowthIndex
        {
            get { return _LevelGrowthIndex; }
            set { _LevelGrowthIndex = value; }
        }

        /// <summary>
        /// WeaponID is a string key, empty when the row names no weapon.
        /// </summary>
        private string _WeaponID = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"WeaponID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string WeaponID
        {
            get { return _WeaponID; }
            set { _WeaponID = value; }
        }

        /// <summary>
        /// The unknown-field store is shared by no one else. Each row lazily owns its own.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps the whole table as a repeated field at tag 1. The list is created once and exposed
    /// without a setter, so protobuf-net appends each decoded row to it. Merging a second payload
    /// into the same instance therefore adds rows rather than replacing them. Row order on the wire
    /// is kept.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment_ARRAY")]
    [global::System.Serializable]
    public class Equipment_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.Equipment> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Carries the equipment table's resource path. The field's default equals its DefaultValue, so
    /// only a different path is ever written, and a message that omits tag 1 deserializes to this
    /// same path.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"Equipment_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class Equipment_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        private string _dataPath = "gamedata/deploy/deploy_equipment";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_equipment")]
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
