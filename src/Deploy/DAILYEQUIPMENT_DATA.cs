/*
 * Defines protobuf-net contracts for a second record table. DAILYEQUIPMENT_DATA is one row of four
 * required fields, DAILYEQUIPMENT_DATA_ARRAY lists rows as repeated tag 1, and
 * DAILYEQUIPMENT_DATA_ARRAY_DATAPATH carries a path string with its own default. The types share
 * no state, and each keeps unknown wire fields in a per-instance extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace BeldeVia.Deploy
{
    [global::ProtoBuf.ProtoContract(Name="DAILYEQUIPMENT_DATA")]
    [Serializable]
    public  class DAILYEQUIPMENT_DATA : global::ProtoBuf.IExtensible
    {
        private string _ID;
        /// <summary>
        /// Tags 1 to 4 identify the fields on the wire. IsRequired = true writes each field even at
        /// its default, so an Integral of 0 still emits its tag and a zero varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private uint _Integral;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="Integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Integral
        {
            get { return _Integral; }
            set { _Integral = value; }
        }
        private string _GoodsAward;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="GoodsAward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string GoodsAward
        {
            get { return _GoodsAward; }
            set { _GoodsAward = value; }
        }
        private uint _Number;
        /// <summary>
        /// TwosComplement uses a plain varint: a Number of 5 takes one byte, and values of 128 and
        /// up need two or more.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="Number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        /// <summary>
        /// GetExtensionObject creates this object lazily; it keeps fields with tag numbers this
        /// class does not declare.
        /// </summary>
        private IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::ProtoBuf.ProtoContract(Name = "DAILYEQUIPMENT_DATA_ARRAY")]
    [Serializable]
    public  class DAILYEQUIPMENT_DATA_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// There is no setter: deserialization appends each tag-1 element to this list, which the
        /// initializer keeps non-null.
        /// </summary>
        private readonly List<DAILYEQUIPMENT_DATA> _items = new List<DAILYEQUIPMENT_DATA>();
        [global::ProtoBuf.ProtoMember(1, Name = "items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DAILYEQUIPMENT_DATA> items
        {
            get { return _items; }
        }

        private IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::ProtoBuf.ProtoContract(Name="DAILYEQUIPMENT_DATA_ARRAY_DATAPATH")]
    [Serializable]
    public  class DAILYEQUIPMENT_DATA_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Left at this default, the path is omitted when serializing and restored from the
        /// initializer when reading.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_dailyequipment_data";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_dailyequipment_data")]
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
