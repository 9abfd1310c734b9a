#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One star rank of a role, keyed by RoleID and StarLevel.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_STAR")]
    [global::System.Serializable]
    public class ROLE_GROWTH_STAR : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required and written even when 0; its key byte as varint field 1 is 0x08.
        /// </summary>
        private uint _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Links the row to a ROLE by its string ID. It starts as "" and is omitted when empty.
        /// </summary>
        private string _RoleID = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"RoleID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RoleID
        {
            get { return _RoleID; }
            set { _RoleID = value; }
        }

        /// <summary>
        /// A StarLevel of 0 is not written and reads back as 0, the same as a missing field.
        /// </summary>
        private uint _StarLevel;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"StarLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StarLevel
        {
            get { return _StarLevel; }
            set { _StarLevel = value; }
        }

        /// <summary>
        /// Starts as "" and is omitted when empty, so a row with no star-specific prefab reads back
        /// as "".
        /// </summary>
        private string _Prefab = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Prefab
        {
            get { return _Prefab; }
            set { _Prefab = value; }
        }

        /// <summary>
        /// FightPoint and Gold are varints; a 0 in either is left out, and a value of 128 already
        /// needs the two bytes 80 01.
        /// </summary>
        private uint _FightPoint;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"FightPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FightPoint
        {
            get { return _FightPoint; }
            set { _FightPoint = value; }
        }

        private uint _Gold;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        /// <summary>
        /// Each MaterialItem is written as its own length-prefixed record under tag 7 (key 0x3A),
        /// in list order. A row with no materials writes no tag-7 records and reads back an empty
        /// list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.MaterialItem> _MaterialToNext = new global::System.Collections.Generic.List<BeldeVia.Deploy.MaterialItem>();
        [global::ProtoBuf.ProtoMember(7, Name = @"MaterialToNext", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.MaterialItem> MaterialToNext
        {
            get { return _MaterialToNext; }
        }

        /// <summary>
        /// Zero by default and omitted when 0, so an unset limit and a limit of 0 look the same
        /// after reading.
        /// </summary>
        private uint _CurrentLevelLimit;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"CurrentLevelLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint CurrentLevelLimit
        {
            get { return _CurrentLevelLimit; }
            set { _CurrentLevelLimit = value; }
        }

        /// <summary>
        /// Repeated strings cannot be packed, so each entry becomes its own tag-9 record. The order
        /// is kept, and empty strings inside the list are still written as entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _BuffList = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(9, Name = @"BuffList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> BuffList
        {
            get { return _BuffList; }
        }

        /// <summary>
        /// A separate repeated field under tag 10. Nothing in this contract ties its length or
        /// order to BuffList, so any pairing between the two lists is up to the code that reads
        /// them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _BuffInfo = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(10, Name = @"BuffInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> BuffInfo
        {
            get { return _BuffInfo; }
        }

        /// <summary>
        /// Kept null until protobuf-net requests it with createIfMissing true, after which it
        /// stores any undeclared tags for re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_STAR_ARRAY")]
    [global::System.Serializable]
    public class ROLE_GROWTH_STAR_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Filled in place by protobuf-net. Reusing a wrapper for a second read leaves the old rows
        /// in front of the new ones.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_STAR> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_STAR>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ROLE_GROWTH_STAR> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"ROLE_GROWTH_STAR_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class ROLE_GROWTH_STAR_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Left out of the serialized message while it still equals this default, which the
        /// DefaultValue attribute must mirror.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_role_growth_star";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_role_growth_star")]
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
