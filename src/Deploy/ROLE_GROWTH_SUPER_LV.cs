/*
 * Defines a per-role growth row and the protobuf-net types around it. ROLE_GROWTH_SUPER_LV carries
 * an unsigned ID, a RoleID string, a Level and three unsigned amounts. ROLE_GROWTH_SUPER_LV_ARRAY
 * gathers many such rows as repeated field 1. ROLE_GROWTH_SUPER_LV_ARRAY_DATAPATH carries one path
 * string that starts at a fixed value. Each class keeps an extension object, so field numbers it
 * does not declare survive a read and are written back out on the next write.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One super level of a role, keyed by RoleID and Level.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_SUPER_LV")]
    [global::System.Serializable]
    public class ROLE_GROWTH_SUPER_LV : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// IsRequired makes protobuf-net write ID even when it is 0. The optional members below
        /// carry DefaultValue(0), so they are left out of the output while they hold 0.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _RoleID = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"RoleID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RoleID
        {
            get { return _RoleID; }
            set { _RoleID = value; }
        }

        private uint _Level;
        /// <summary>
        /// As varint field 3, a Level of 5 is written as the two bytes 0x18 0x05. A row read
        /// without field 3 keeps the initial 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private uint _Gold;
        /// <summary>
        /// A Gold of 300 takes the tag byte 0x20 and then the varint bytes 0xAC 0x02, because 300
        /// splits into the 7-bit groups 44 and 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        private uint _MaxHp;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"MaxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MaxHp
        {
            get { return _MaxHp; }
            set { _MaxHp = value; }
        }

        private uint _FightPoint;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"FightPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FightPoint
        {
            get { return _FightPoint; }
            set { _FightPoint = value; }
        }

        /// <summary>
        /// protobuf-net creates this lazily through GetExtensionObject when a read meets a field
        /// number this class does not map. It is then written back out alongside the known fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_SUPER_LV_ARRAY")]
    [global::System.Serializable]
    public class ROLE_GROWTH_SUPER_LV_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and has only a getter, so protobuf-net appends each decoded row to
        /// this same instance. An empty list writes nothing and reads back empty, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_SUPER_LV> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_SUPER_LV>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_SUPER_LV> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_SUPER_LV_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class ROLE_GROWTH_SUPER_LV_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and the DefaultValue hold the same string. So the path is not written
        /// while it is unchanged, and a message without field 1 reads back with this value.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_role_growth_super_lv";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_role_growth_super_lv")]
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
