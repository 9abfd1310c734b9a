/*
 * Defines the protobuf-net contract for PAY rows. Each PAY holds a numeric ID, a name, two uint
 * amounts, a cost string and an icon. PAY_ARRAY wraps many rows as field 1, and PAY_ARRAY_DATAPATH
 * carries a path with a built-in default. Each class keeps undeclared wire fields in its extension
 * object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One diamond pack of the top-up window, keyed from 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PAY")]
    [global::System.Serializable]
    public class PAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is a required uint and is written even when it is 0. With no initializer, a new PAY
        /// starts at 0, and two rows can share an ID because nothing here checks for duplicates.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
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

        /// <summary>
        /// FixedNum and ExtraNum are separate varint uints, and each is left off the wire when it
        /// is 0; nothing in this class sums them.
        /// </summary>
        private uint _FixedNum;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"FixedNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FixedNum
        {
            get { return _FixedNum; }
            set { _FixedNum = value; }
        }

        private uint _ExtraNum;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ExtraNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ExtraNum
        {
            get { return _ExtraNum; }
            set { _ExtraNum = value; }
        }

        /// <summary>
        /// Cost is text, not a number, so it is kept exactly as written and no numeric rule is
        /// applied to it here.
        /// </summary>
        private string _Cost = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }

        /// <summary>
        /// Icon defaults to an empty string, which is omitted on write and read back as empty.
        /// </summary>
        private string _Icon = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// Created on first use by GetExtensionObject to hold fields this contract does not
        /// declare.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PAY_ARRAY")]
    [global::System.Serializable]
    public class PAY_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The readonly items list is appended to on decode, so rows arrive in wire order, and
        /// reading into an instance that already has rows adds to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.PAY> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.PAY>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.PAY> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PAY_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class PAY_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue hold the same path, so an unchanged dataPath costs no
        /// bytes and an empty message reads back with it.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_pay";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_pay")]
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
