/*
 * Defines one prop row for the strategic prop table and two protobuf-net wrappers for it.
 * STRATEGIC_PROP holds a string ID, a StrategicType kind, name and description text, a bag icon, a
 * quality, a stack number, the WeaponResID and GundamResID strings, a cooldown, a diamond price
 * and a Num count. STRATEGIC_PROP_ARRAY gathers rows as repeated field 1, and they are read and
 * written in list order. STRATEGIC_PROP_ARRAY_DATAPATH carries a path that defaults to a fixed
 * string. Each class keeps an extension object for field numbers it does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One strategic prop (heal, ammo, bomb, weapon props).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"STRATEGIC_PROP")]
    [global::System.Serializable]
    public class STRATEGIC_PROP : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is the only string here without an initializer, so a new prop holds null until it is
        /// set. IsRequired marks it to be written on every serialize rather than skipped as a
        /// default.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Both the initializer and the DefaultValue are EST_Weapon (0), so a weapon prop writes no
        /// field 2, and a row without field 2 reads back as a weapon. EST_Item is written as the
        /// bytes 0x10 0x01.
        /// </summary>
        private BeldeVia.Deploy.StrategicType _Type = BeldeVia.Deploy.StrategicType.EST_Weapon;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BeldeVia.Deploy.StrategicType.EST_Weapon)]
        public BeldeVia.Deploy.StrategicType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// For this and each other text field, an unchanged value matches its DefaultValue and is
        /// not written. A missing field reads back as the initializer's value rather than null.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _BagIcon = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"BagIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagIcon
        {
            get { return _BagIcon; }
            set { _BagIcon = value; }
        }

        private uint _QualityValue;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"QualityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QualityValue
        {
            get { return _QualityValue; }
            set { _QualityValue = value; }
        }

        private uint _StackNumber;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"StackNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StackNumber
        {
            get { return _StackNumber; }
            set { _StackNumber = value; }
        }

        /// <summary>
        /// WeaponResID and GundamResID are separate optional strings. Nothing in this class ties
        /// either one to Type, so a row may fill both, one or neither.
        /// </summary>
        private string _WeaponResID = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"WeaponResID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string WeaponResID
        {
            get { return _WeaponResID; }
            set { _WeaponResID = value; }
        }

        private string _GundamResID = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"GundamResID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string GundamResID
        {
            get { return _GundamResID; }
            set { _GundamResID = value; }
        }

        /// <summary>
        /// StackNumber, UseCD, DiamondPrice and Num are plain varints that default to 0, so each
        /// zero costs no bytes. For example, UseCD 1000 is written as 0x50 0xE8 0x07.
        /// </summary>
        private uint _UseCD;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"UseCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint UseCD
        {
            get { return _UseCD; }
            set { _UseCD = value; }
        }

        private uint _DiamondPrice;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"DiamondPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint DiamondPrice
        {
            get { return _DiamondPrice; }
            set { _DiamondPrice = value; }
        }

        private uint _Num;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }

        /// <summary>
        /// Holds fields outside this contract that were met during a read, so they are written
        /// back. It stays null until protobuf-net asks for it with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"STRATEGIC_PROP_ARRAY")]
    [global::System.Serializable]
    public class STRATEGIC_PROP_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1 has no IsRequired, so each prop is written as its own length-delimited entry, in
        /// list order. On read, protobuf-net fills this list in place, because there is no setter.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.STRATEGIC_PROP> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.STRATEGIC_PROP>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.STRATEGIC_PROP> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"STRATEGIC_PROP_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class STRATEGIC_PROP_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This matches the DefaultValue, so an unchanged path is not written and an empty message
        /// reads back as this path. The setter lets a caller point at another path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_strategic_prop";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_strategic_prop")]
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
