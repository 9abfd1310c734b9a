#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One player level: the cumulative Exp to reach the next level.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PLAYER_GROWTH_LV")]
    [global::System.Serializable]
    public class PLAYER_GROWTH_LV : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so protobuf-net writes it even when it is 0. As varint field 1 its key byte is
        /// 0x08, which means an ID of 5 is written as the bytes 08 05.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The initializer must stay equal to the DefaultValue attribute. A value equal to the
        /// default is not written, and a reader leaves the initializer in place, so a mismatch
        /// would change the value over a round trip.
        /// </summary>
        private string _Type = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private uint _Level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// Encoded as a varint: an Exp of 300 takes the two bytes AC 02 after its key, while any
        /// value below 128 takes one byte.
        /// </summary>
        private uint _Exp;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        /// <summary>
        /// Holds fields whose tag numbers this contract does not declare. GetExtensionObject
        /// creates it only when createIfMissing is true, so it stays null while no unknown field
        /// has been seen.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PLAYER_GROWTH_LV_ARRAY")]
    [global::System.Serializable]
    public class PLAYER_GROWTH_LV_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Getter only: protobuf-net adds decoded rows to this existing list. Reading into an
        /// instance that already has rows therefore appends rather than replaces, and an empty
        /// table reads back as an empty list, not null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER_GROWTH_LV> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER_GROWTH_LV>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER_GROWTH_LV> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PLAYER_GROWTH_LV_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class PLAYER_GROWTH_LV_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The path is written only when it differs from this default, so an unchanged instance
        /// serializes to an empty message.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_player_growth_lv";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_player_growth_lv")]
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
