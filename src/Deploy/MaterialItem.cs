/*
 * Pairs a material ID with a count as a small protobuf-net message and keeps undeclared wire
 * fields in its extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// A material id and the count needed.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"MaterialItem")]
    [global::System.Serializable]
    public class MaterialItem : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unlike MATERIAL.ID, this ID is optional and starts empty, so an empty ID is omitted on
        /// write and reads back as an empty string.
        /// </summary>
        private string _ID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// A Number of 0 matches the default and is not written; because it is a uint, it cannot go
        /// negative.
        /// </summary>
        private uint _Number;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
