/*
 * Pairs a GoodsID string with a Weight number in one protobuf-net message. Both fields are
 * optional, and a value equal to its DefaultValue is not written. An absent field reads back as
 * its initial value.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One weapon offer after a lost level: ITEM_MAP id and whether it may be offered (Weight 1).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"WeaponRecomInfo")]
    [global::System.Serializable]
    public class WeaponRecomInfo : global::ProtoBuf.IExtensible
    {
        private string _GoodsID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"GoodsID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string GoodsID
        {
            get { return _GoodsID; }
            set { _GoodsID = value; }
        }

        /// <summary>
        /// Weight is a plain uint with no range check, so any value round-trips unchanged. For
        /// example, a Weight of 1 is written as the bytes 0x10 0x01, while 0 is omitted.
        /// </summary>
        private uint _Weight;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
