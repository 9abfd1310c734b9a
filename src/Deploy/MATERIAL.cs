/*
 * Defines the protobuf-net contract for material rows. MATERIAL holds one row, and MATERIAL_ARRAY
 * wraps many rows as field 1 so a whole table is read as one message. MATERIAL_ARRAY_DATAPATH
 * carries a path string with a built-in default. Scalar fields equal to their DefaultValue are
 * left off the wire and fall back to their initializers on read. Each class keeps undeclared wire
 * fields in its extension object, so they survive a read and rewrite.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One upgrade material.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"MATERIAL")]
    [global::System.Serializable]
    public class MATERIAL : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is marked required, so the serializer writes it without a default-value check; it has
        /// no initializer, so it is null on a fresh instance until assigned.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The initializer and the DefaultValue attribute name the same member, so a Common
        /// material is left off the wire and an absent field still reads back as Common; changing
        /// one without the other breaks that round trip.
        /// </summary>
        private BeldeVia.Deploy.MaterialType _MaterialType = BeldeVia.Deploy.MaterialType.Material_Type_Common;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"MaterialType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BeldeVia.Deploy.MaterialType.Material_Type_Common)]
        public BeldeVia.Deploy.MaterialType MaterialType
        {
            get { return _MaterialType; }
            set { _MaterialType = value; }
        }

        /// <summary>
        /// Strings start as an empty string that matches their DefaultValue, so an empty Name is
        /// skipped on write and reads back as empty, not null.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// TwosComplement stores this uint as a varint: 0 equals the default and is omitted, 100
        /// fits in one byte, and 300 needs two.
        /// </summary>
        private uint _QualityValue;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"QualityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QualityValue
        {
            get { return _QualityValue; }
            set { _QualityValue = value; }
        }

        private string _BagIcon = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"BagIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagIcon
        {
            get { return _BagIcon; }
            set { _BagIcon = value; }
        }

        private uint _StackNumber;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"StackNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StackNumber
        {
            get { return _StackNumber; }
            set { _StackNumber = value; }
        }

        private uint _Exp;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.ExtraExpInfo _ExtraExp = new BeldeVia.Deploy.ExtraExpInfo();
        /// <summary>
        /// No DefaultValue is declared for this sub-message, so a non-null ExtraExp is written
        /// every time, even when empty. Setting it to null leaves it off the wire, and a fresh
        /// instance read from those bytes gets the empty initial object back.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"ExtraExp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.ExtraExpInfo ExtraExp
        {
            get { return _ExtraExp; }
            set { _ExtraExp = value; }
        }

        private uint _Price;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.ComposeInfo _ComposeInfo = new BeldeVia.Deploy.ComposeInfo();
        /// <summary>
        /// Follows the same rule as ExtraExp: it is written whenever it is non-null, and the
        /// initializer's empty object is used when the field is absent from the bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"ComposeInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.ComposeInfo ComposeInfo
        {
            get { return _ComposeInfo; }
            set { _ComposeInfo = value; }
        }

        /// <summary>
        /// Holds wire fields that this contract does not declare and is created lazily through
        /// GetExtensionObject, so bytes carrying newer fields keep them when the object is
        /// serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps a table of MATERIAL rows as repeated field 1, so a whole table is one message; rows
    /// keep the order they had on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"MATERIAL_ARRAY")]
    [global::System.Serializable]
    public class MATERIAL_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and has no setter, so the deserializer appends decoded rows to it.
        /// Merging bytes into an existing instance therefore adds rows rather than replacing them;
        /// to reload, clear the list first.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.MATERIAL> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.MATERIAL>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.MATERIAL> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"MATERIAL_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class MATERIAL_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue hold the same path, so an unchanged dataPath is not
        /// written and an empty message reads back with this path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_material";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_material")]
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
