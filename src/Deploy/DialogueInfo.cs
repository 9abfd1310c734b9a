#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One line of a level dialogue; ShowTime 0 before the level, 1 after it.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"DialogueInfo")]
    [global::System.Serializable]
    public class DialogueInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Tag 1 goes on the wire as a plain varint. A value of 0 equals the declared default, so
        /// protobuf-net leaves it out, and a reader gets 0 back anyway.
        /// </summary>
        private uint _ShowTime;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ShowTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ShowTime
        {
            get { return _ShowTime; }
            set { _ShowTime = value; }
        }

        /// <summary>
        /// The class does not limit ShowType to any range; every uint is stored as given.
        /// </summary>
        private uint _ShowType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ShowType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ShowType
        {
            get { return _ShowType; }
            set { _ShowType = value; }
        }

        /// <summary>
        /// Both strings start as empty rather than null, matching their DefaultValue. An unset text
        /// is skipped on write and reads back as empty.
        /// </summary>
        private string _RoleTexture = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"RoleTexture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RoleTexture
        {
            get { return _RoleTexture; }
            set { _RoleTexture = value; }
        }

        private string _TalkValue = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"TalkValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TalkValue
        {
            get { return _TalkValue; }
            set { _TalkValue = value; }
        }

        /// <summary>
        /// Stays null until protobuf-net asks for it with createIfMissing true. After that it holds
        /// the unknown fields read for this instance.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
