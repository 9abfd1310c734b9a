/*
 * Defines a two-number protobuf-net message, a target at tag 1 and a value at tag 2, both unsigned
 * varints. The same shape serves several tables, so the meaning of each number depends on the
 * table that holds it. Unknown tags are kept so a round trip preserves them.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// A pair of a target and a value: bonus exp, sign-in gift (item id and count), gold bought for diamonds, a level's advert.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ExtraExpInfo")]
    [global::System.Serializable]
    public class ExtraExpInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// TargetType is stored as given. The class keeps no list of valid targets, and 0 is both
        /// the default and what an omitted tag yields.
        /// </summary>
        private uint _TargetType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"TargetType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint TargetType
        {
            get { return _TargetType; }
            set { _TargetType = value; }
        }

        /// <summary>
        /// Value has no unit or range of its own; how it is read is up to the code that consumes
        /// the pair.
        /// </summary>
        private uint _Value;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
