/*
 * Describes lottery rows as protobuf-net contracts in the same three-part shape as the other
 * tables. LOTTERY is one row, and LOTTERY_ARRAY carries the rows as repeated field 1.
 * LOTTERY_ARRAY_DATAPATH names the table's path. A row holds a required ID, texts, unsigned
 * numbers and two strings that the row stores without parsing. Optional fields equal to their
 * default are not written, and unknown fields are kept in extensionObject so they survive a round
 * trip.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One lucky-draw box: cost, draws per pull, and the drop groups as text.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LOTTERY")]
    [global::System.Serializable]
    public class LOTTERY : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// Required, with no initializer, so a new LOTTERY has a null ID until it is set. A set ID
        /// is written even when empty.
        /// </summary>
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

        private uint _Type;
        /// <summary>
        /// Type is a raw uint rather than an enum, so any number round-trips and nothing here
        /// limits it to known kinds.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private uint _Cost;
        /// <summary>
        /// Cost, Times and TotalTimes are independent varints. Nothing here checks that Times is
        /// nonzero or that TotalTimes relates to Times. For example, a row with Times 0 and
        /// TotalTimes 10 reads and writes as is.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }

        private uint _Times;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Times
        {
            get { return _Times; }
            set { _Times = value; }
        }

        private uint _TotalTimes;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"TotalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint TotalTimes
        {
            get { return _TotalTimes; }
            set { _TotalTimes = value; }
        }

        private string _Describe = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Describe", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Describe
        {
            get { return _Describe; }
            set { _Describe = value; }
        }

        private string _Box = "";
        /// <summary>
        /// Box and SpecialBox each hold their content as one string. No parsing happens in this
        /// class, so their format is fixed only by the data and by the code that reads them. An
        /// empty string is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"Box", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Box
        {
            get { return _Box; }
            set { _Box = value; }
        }

        private string _SpecialBox = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"SpecialBox", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SpecialBox
        {
            get { return _SpecialBox; }
            set { _SpecialBox = value; }
        }

        private uint _VideoCD;
        /// <summary>
        /// VideoCD is an unsigned varint with no unit or range fixed here. A zero is omitted on
        /// write and reads back as zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"VideoCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint VideoCD
        {
            get { return _VideoCD; }
            set { _VideoCD = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields read from lottery data are held here and written back, so a round trip
        /// keeps them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LOTTERY_ARRAY")]
    [global::System.Serializable]
    public class LOTTERY_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list of rows in wire order. Deserializing into a filled instance appends, and
        /// IDs are not checked for uniqueness.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.LOTTERY> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.LOTTERY>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.LOTTERY> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LOTTERY_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class LOTTERY_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This default path is omitted on write and restored when an empty message is read, so
        /// only a changed path costs bytes.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_lottery";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_lottery")]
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
