/*
 * Defines protobuf-net message contracts for one record table. DAILYEQUIPMENT is one row,
 * DAILYEQUIPMENT_ARRAY wraps a list of rows as repeated field 1, and DAILYEQUIPMENT_ARRAY_DATAPATH
 * carries one path string with a built-in default. The types share no state. Each keeps an
 * extension object, so fields whose tag numbers it does not declare are held rather than dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace BeldeVia.Deploy
{
    /// <summary>
    /// Each property is identified on the wire by its tag number, not its name or place in the
    /// class, so tags must stay unique and unchanged for existing data to load.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name="DAILYEQUIPMENT")]
    [Serializable]
    public  class DAILYEQUIPMENT : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// IsRequired = true makes protobuf-net write the field even when it holds the type's
        /// default value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _level;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="level", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string level
        {
            get { return _level; }
            set { _level = value; }
        }
        private string _Time;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="Time", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
        private uint _CDtime;
        /// <summary>
        /// TwosComplement stores the uint as a plain varint: 5 takes one byte, while 300 takes two,
        /// 0xAC 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="CDtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CDtime
        {
            get { return _CDtime; }
            set { _CDtime = value; }
        }
        private uint _Cost;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }
        /// <summary>
        /// There is no setter: protobuf-net adds each tag-6 value to this existing list, and
        /// readonly with an initializer keeps Award non-null. Deserializing into an instance that
        /// already has entries appends to them.
        /// </summary>
        private readonly List<string> _Award = new List<string>();
        [global::ProtoBuf.ProtoMember(6, Name="Award", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> Award
        {
            get { return _Award; }
        }
        private string _BgImage;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name="BgImage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string BgImage
        {
            get { return _BgImage; }
            set { _BgImage = value; }
        }
        private string _TaskTitle = string.Empty;
        /// <summary>
        /// With IsRequired = false and DefaultValue(""), an empty TaskTitle is not written, and a
        /// message lacking tag 8 leaves the initializer's empty string. The initializer and
        /// attribute must agree, or a round trip can change the value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="TaskTitle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TaskTitle
        {
            get { return _TaskTitle; }
            set { _TaskTitle = value; }
        }
        private string _TaskDesc = string.Empty;
        /// <summary>
        /// This field gets the same default handling as TaskTitle, under tag 9.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="TaskDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TaskDesc
        {
            get { return _TaskDesc; }
            set { _TaskDesc = value; }
        }
        private uint _UnLockCondition;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name="UnLockCondition", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint UnLockCondition
        {
            get { return _UnLockCondition; }
            set { _UnLockCondition = value; }
        }
        private uint _LevelID;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name="LevelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint LevelID
        {
            get { return _LevelID; }
            set { _LevelID = value; }
        }
        /// <summary>
        /// This holds unknown wire fields and stays null until GetExtensionObject is called with
        /// createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContract(Name = "DAILYEQUIPMENT_ARRAY")]
    [Serializable]
    public  class DAILYEQUIPMENT_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each element is written as a length-prefixed embedded DAILYEQUIPMENT under repeated tag
        /// 1. An empty list writes nothing, so empty and absent read back the same.
        /// </summary>
        private readonly List<DAILYEQUIPMENT> _items = new List<DAILYEQUIPMENT>();
        [global::ProtoBuf.ProtoMember(1, Name = "items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DAILYEQUIPMENT> items
        {
            get { return _items; }
        }

        private IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::ProtoBuf.ProtoContract(Name="DAILYEQUIPMENT_ARRAY_DATAPATH")]
    [Serializable]
    public  class DAILYEQUIPMENT_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Because this value matches DefaultValue, an untouched instance serializes to an empty
        /// message, and reading an empty message restores this path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_dailyequipment";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_dailyequipment")]
        public string dataPath
        {
            get { return _dataPath; }
            set { _dataPath = value; }
        }
        private IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
