/*
 * Wraps a single optional unsigned AdID in a protobuf-net message. An AdID of 0 equals its
 * DefaultValue, so such a message serializes to no bytes, and a read without field 1 leaves the
 * value at 0.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// The advert bag an entry links to.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ToGiftBagInfo")]
    [global::System.Serializable]
    public class ToGiftBagInfo : global::ProtoBuf.IExtensible
    {
        private uint _AdID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"AdID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint AdID
        {
            get { return _AdID; }
            set { _AdID = value; }
        }

        /// <summary>
        /// Keeps any field other than field 1 that is met during a read, so that it is written back
        /// later.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
