#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One bag prop (revive token, weekly reel).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PROP")]
    [global::System.Serializable]
    public class PROP : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unlike the other strings in this class it has no initializer, so it is null until it is
        /// assigned or read from data. It is marked required, so it is meant to be present in every
        /// row.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Each optional string starts as "" to match its DefaultValue. An empty string is skipped
        /// on write and restored by the initializer on read, so empty and absent look the same to
        /// callers.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _BagIcon = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"BagIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagIcon
        {
            get { return _BagIcon; }
            set { _BagIcon = value; }
        }

        private string _Prefab = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Prefab
        {
            get { return _Prefab; }
            set { _Prefab = value; }
        }

        /// <summary>
        /// The uint fields from here to tag 8 are plain varints. A 0 is left out on write and reads
        /// back as 0, and any value up to 4294967295 fits in at most five bytes after the key.
        /// </summary>
        private uint _QualityValue;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"QualityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QualityValue
        {
            get { return _QualityValue; }
            set { _QualityValue = value; }
        }

        private uint _StackNumber;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"StackNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StackNumber
        {
            get { return _StackNumber; }
            set { _StackNumber = value; }
        }

        /// <summary>
        /// Any 0 here, whether written or missing, reads back the same, so the data cannot tell an
        /// explicit zero from an absent one.
        /// </summary>
        private uint _Price;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// Keeps unknown tags that newer data may carry; it is created lazily, only when
        /// protobuf-net asks with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PROP_ARRAY")]
    [global::System.Serializable]
    public class PROP_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and never replaced. Deserializing into a reused wrapper adds
        /// rows after the ones already present, so use a fresh instance per load.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.PROP> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.PROP>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.PROP> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PROP_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class PROP_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Serialized only when changed from this default; the DefaultValue attribute must repeat
        /// the same text or the value would not round-trip.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_prop";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_prop")]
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
