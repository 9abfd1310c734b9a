/*
 * Describes one weighted drop entry as a protobuf-net message: a string id at tag 1 and two varint
 * numbers at tags 2 and 3. Unknown tags are kept for re-serialization. The class holds values only
 * and does no drawing or counting.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One drop of a level's end cards: ITEM_MAP id, count and draw weight.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"DropMsg")]
    [global::System.Serializable]
    public class DropMsg : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as empty, not null, so it can be compared with an id without a null check unless
        /// someone assigns null.
        /// </summary>
        private string _DropID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"DropID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DropID
        {
            get { return _DropID; }
            set { _DropID = value; }
        }

        private uint _Number;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        /// <summary>
        /// The weight is stored as given, with no range check or normalising. Any total across
        /// several DropMsg entries must be built by the caller. A weight of 0 is legal and, being
        /// the default, is not written.
        /// </summary>
        private uint _Weight;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        /// <summary>
        /// Holds fields with undeclared tags so they survive a round trip. It is created lazily.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
