/*
 * Defines one task row and its protobuf-net wrappers. TASK pairs a required string ID with a Group
 * string and a Level number, plus a name, a description, a type code, an icon, a completion value
 * and two reward amounts. TASK_ARRAY holds rows as repeated field 1, and TASK_ARRAY_DATAPATH
 * carries a default path string. The rows hold data only: no member checks that a Group and Level
 * pair is unique or that levels run in order. Each class keeps an extension object for undeclared
 * fields.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One task: Group names its chain ("daily", "monster", "gold", "integral"), Level its step in the chain.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"TASK")]
    [global::System.Serializable]
    public class TASK : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID has no initializer, so it starts as null in a new TASK, while every other string here
        /// starts with its default. IsRequired has protobuf-net write the field on each serialize.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Group and Level are independent fields. A row read without field 2 or field 3 keeps the
        /// value set by that field's initializer.
        /// </summary>
        private string _Group = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Group", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Group
        {
            get { return _Group; }
            set { _Group = value; }
        }

        private uint _Level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private string _TaskName = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"TaskName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TaskName
        {
            get { return _TaskName; }
            set { _TaskName = value; }
        }

        private string _TaskDescribe = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"TaskDescribe", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TaskDescribe
        {
            get { return _TaskDescribe; }
            set { _TaskDescribe = value; }
        }

        /// <summary>
        /// TaskType is a bare uint rather than an enum, so any value round-trips unchanged and no
        /// member here limits its range. The default of 0 is not written.
        /// </summary>
        private uint _TaskType;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"TaskType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint TaskType
        {
            get { return _TaskType; }
            set { _TaskType = value; }
        }

        private string _Icon = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// A CompletionValue of 20 is written as field 8 with the bytes 0x40 0x14. As with Award
        /// and AwardDiamond, a value of 0 is left out entirely.
        /// </summary>
        private uint _CompletionValue;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"CompletionValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint CompletionValue
        {
            get { return _CompletionValue; }
            set { _CompletionValue = value; }
        }

        private uint _Award;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"Award", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Award
        {
            get { return _Award; }
            set { _Award = value; }
        }

        /// <summary>
        /// Award and AwardDiamond are separate counts, each a varint with its own field number (9
        /// and 10). An AwardDiamond of 150 becomes the bytes 0x50 0x96 0x01.
        /// </summary>
        private uint _AwardDiamond;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"AwardDiamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint AwardDiamond
        {
            get { return _AwardDiamond; }
            set { _AwardDiamond = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"TASK_ARRAY")]
    [global::System.Serializable]
    public class TASK_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This getter-only list is filled in place by protobuf-net. An empty TASK_ARRAY serializes
        /// to zero bytes and reads back with an empty, non-null items list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.TASK> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.TASK>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.TASK> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"TASK_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class TASK_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The string equals the DefaultValue below, so it is skipped on write while unchanged.
        /// When field 1 is absent, the initializer supplies it again.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_task";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_task")]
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
