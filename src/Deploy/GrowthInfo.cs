/*
 * Holds three unsigned counters as a protobuf-net message that other rows embed, as ITEM_MAP does
 * under its field 9. Each counter is an optional varint whose DefaultValue is zero. A zero is left
 * out when the message is written, and a missing field reads back as zero. Fields this class does
 * not declare are kept in extensionObject and written out again.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// The level, super level and star an item id grants.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GrowthInfo")]
    [global::System.Serializable]
    public class GrowthInfo : global::ProtoBuf.IExtensible
    {
        private uint _Level;
        /// <summary>
        /// Field numbers 1 to 3 are the wire contract. Renumbering one makes stored data land in
        /// the wrong property. For example, old Star data would be read into SuperLevel.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private uint _SuperLevel;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"SuperLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint SuperLevel
        {
            get { return _SuperLevel; }
            set { _SuperLevel = value; }
        }

        private uint _Star;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Star
        {
            get { return _Star; }
            set { _Star = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
