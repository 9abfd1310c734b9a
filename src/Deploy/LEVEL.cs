/*
 * Describes level rows in the same three-part protobuf-net shape as the other tables. LEVEL is one
 * row, and LEVEL_ARRAY holds the rows as repeated field 1. LEVEL_ARRAY_DATAPATH names where the
 * table is read from. Each row ties a required ID to a LevelType, two texts, three unsigned
 * numbers and a list of string ids. Optional fields are left out when equal to their default, and
 * unknown fields travel along in extensionObject.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One server-side level: its group type, texts, gold stacks and power cost.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LEVEL")]
    [global::System.Serializable]
    public class LEVEL : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// Required, with no initializer, so a new LEVEL has a null ID until it is set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The default is ELT_MapEasyNormal rather than whichever member has the value zero. A row
        /// without field 2 reads back as ELT_MapEasyNormal, and a row set to it writes no field 2.
        /// For that reason, the initializer and DefaultValue must name the same member.
        /// </summary>
        private BeldeVia.Deploy.LevelType _Type = BeldeVia.Deploy.LevelType.ELT_MapEasyNormal;
        /// <summary>
        /// The enum goes on the wire as its underlying integer in a varint. Reordering or
        /// renumbering LevelType members therefore changes what stored rows mean.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BeldeVia.Deploy.LevelType.ELT_MapEasyNormal)]
        public BeldeVia.Deploy.LevelType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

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

        private uint _GoldStack;
        /// <summary>
        /// GoldStack, PConsume and Group are plain varints that drop out of the output when zero.
        /// Zero and absent cannot be told apart after a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"GoldStack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint GoldStack
        {
            get { return _GoldStack; }
            set { _GoldStack = value; }
        }

        private uint _PConsume;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"PConsume", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PConsume
        {
            get { return _PConsume; }
            set { _PConsume = value; }
        }

        private uint _Group;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Group
        {
            get { return _Group; }
            set { _Group = value; }
        }

        // The ITEM_MAP ids a won mission of this level pays, one of each, with its gold.
        private readonly global::System.Collections.Generic.List<string> _Drops = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// Repeated strings, one wire entry per element in list order. Duplicates are kept, and an
        /// empty list writes nothing. The list has no setter, so reading into a row that is already
        /// filled appends to it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"Drops", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Drops
        {
            get { return _Drops; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LEVEL_ARRAY")]
    [global::System.Serializable]
    public class LEVEL_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The table wrapper is a readonly list that deserialization appends to. A fresh
        /// LEVEL_ARRAY is needed to get exactly the rows of one message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.LEVEL> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"LEVEL_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class LEVEL_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An instance at this default path writes no bytes, and an empty message reads back as
        /// this path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_level";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_level")]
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
