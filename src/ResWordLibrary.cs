/*
 * Defines the word-table records that protobuf-net reads and writes. ResWordLibrary is one row: an
 * ID at field 1 and an English name at field 2. ResWordLibrary_ARRAY carries a list of those rows
 * at field 1. ResWordLibrary_ARRAY_DATAPATH carries one path string at field 1. All three keep an
 * extension object, where protobuf-net holds fields that the contract does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia
{
    /// <summary>
    /// One word of the name generator; two random words make a suggested player name.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ResWordLibrary")]
    [global::System.Serializable]
    public class ResWordLibrary : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID has no initial value, so it stays null until it is set or read from a stream. Its
        /// member is marked required.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// NameEN starts as an empty string, matching its DefaultValue, so an unnamed row reads as
        /// "" rather than null.
        /// </summary>
        private string _NameEN = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"NameEN", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NameEN
        {
            get { return _NameEN; }
            set { _NameEN = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The extension object is created only when protobuf-net asks with createIfMissing true,
        /// and it is then kept in the field for later calls.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ResWordLibrary_ARRAY")]
    [global::System.Serializable]
    public class ResWordLibrary_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and exposed without a setter, so it is never null. protobuf-net
        /// fills this existing instance on read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.ResWordLibrary> _items = new global::System.Collections.Generic.List<BeldeVia.ResWordLibrary>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.ResWordLibrary> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ResWordLibrary_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class ResWordLibrary_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initial value equals the DefaultValue attribute. A path that was never changed
        /// therefore reads as this same string.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_reswordlibrary";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_reswordlibrary")]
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
