/*
 * Defines one weapon row with protobuf-net mappings for twenty fields, and wraps rows in
 * WEAPON_ARRAY and the row path in WEAPON_ARRAY_DATAPATH. Apart from the required string ID and
 * the nested HideAdd message, every field is either an optional string or a uint defaulting to 0.
 * Values equal to their defaults are omitted on write and restored by the initializers on read.
 * HideAdd is the only field held as a nested message, and it is written as a length-delimited
 * block. Each class keeps an extension object, so unknown field numbers survive a round trip.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One weapon the player can own; its stats per level are in the WEAPON_GROWTH tables.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"WEAPON")]
    [global::System.Serializable]
    public class WEAPON : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID has no initializer, so it is null in a new WEAPON. Because it is required,
        /// protobuf-net writes it whether or not it differs from a default.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Icon = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// BagIcon and Icon are separate optional strings, so a row may set one and leave the other
        /// unset.
        /// </summary>
        private string _BagIcon = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"BagIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BagIcon
        {
            get { return _BagIcon; }
            set { _BagIcon = value; }
        }

        private string _Prefab = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Prefab
        {
            get { return _Prefab; }
            set { _Prefab = value; }
        }

        private string _Description = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private uint _QualityValue;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"QualityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint QualityValue
        {
            get { return _QualityValue; }
            set { _QualityValue = value; }
        }

        /// <summary>
        /// MaxLevel bounds nothing within this class: the setter accepts any uint. The default of 0
        /// is what a row without field 8 reads as.
        /// </summary>
        private uint _MaxLevel;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MaxLevel
        {
            get { return _MaxLevel; }
            set { _MaxLevel = value; }
        }

        /// <summary>
        /// ShootSpeed is held as a string, while ShootDist and MagazineBullets are uints. Its text
        /// is therefore carried exactly as stored, and it is omitted only when it equals its
        /// default.
        /// </summary>
        private string _ShootSpeed = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"ShootSpeed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ShootSpeed
        {
            get { return _ShootSpeed; }
            set { _ShootSpeed = value; }
        }

        private uint _ShootDist;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"ShootDist", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ShootDist
        {
            get { return _ShootDist; }
            set { _ShootDist = value; }
        }

        private uint _MagazineBullets;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"MagazineBullets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MagazineBullets
        {
            get { return _MagazineBullets; }
            set { _MagazineBullets = value; }
        }

        /// <summary>
        /// UnLockType is a bare uint code, not an enum, so any value round-trips. UnLockSpend,
        /// UnLockDiamond, AdLimit and AdSpend are likewise plain varints that cost nothing on the
        /// wire when they are 0.
        /// </summary>
        private uint _UnLockType;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"UnLockType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint UnLockType
        {
            get { return _UnLockType; }
            set { _UnLockType = value; }
        }

        private uint _UnLockSpend;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"UnLockSpend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint UnLockSpend
        {
            get { return _UnLockSpend; }
            set { _UnLockSpend = value; }
        }

        /// <summary>
        /// An UnLockDiamond of 500, as field 14, is written as 0x70 0xF4 0x03. Any value of 128 or
        /// more takes at least two varint bytes.
        /// </summary>
        private uint _UnLockDiamond;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"UnLockDiamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint UnLockDiamond
        {
            get { return _UnLockDiamond; }
            set { _UnLockDiamond = value; }
        }

        /// <summary>
        /// Condition is stored as a string and is not parsed here, so whatever text the table holds
        /// comes back unchanged.
        /// </summary>
        private string _Condition = "";
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"Condition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }

        /// <summary>
        /// Starts as an empty message, so a row written without it reads as zeros instead of null.
        /// </summary>
        private BeldeVia.Deploy.ItemInitialInfo _HideAdd = new BeldeVia.Deploy.ItemInitialInfo();
        /// <summary>
        /// No DefaultValue applies to this message member, so protobuf-net writes HideAdd whenever
        /// it is non-null, even when all of its own fields hold defaults. Assigning null through
        /// the setter makes protobuf-net skip field 16 on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"HideAdd", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BeldeVia.Deploy.ItemInitialInfo HideAdd
        {
            get { return _HideAdd; }
            set { _HideAdd = value; }
        }

        private uint _AdLimit;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"AdLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint AdLimit
        {
            get { return _AdLimit; }
            set { _AdLimit = value; }
        }

        private uint _AdSpend;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"AdSpend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint AdSpend
        {
            get { return _AdSpend; }
            set { _AdSpend = value; }
        }

        /// <summary>
        /// Field numbers from 16 upward no longer fit in a one-byte tag. So a PieceNum of 3 is
        /// written as 0x98 0x01 0x03: two tag bytes, then the value.
        /// </summary>
        private uint _PieceNum;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"PieceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PieceNum
        {
            get { return _PieceNum; }
            set { _PieceNum = value; }
        }

        /// <summary>
        /// The member is a uint with no check, so a value outside the two listed slots still
        /// round-trips unchanged.
        /// </summary>
        private uint _WeaponType;
        /// <summary>The slot the weapon is worn in, a VALLANIA.WEAPON_TYPE: 0 primary, 1 secondary.</summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"WeaponType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint WeaponType
        {
            get { return _WeaponType; }
            set { _WeaponType = value; }
        }

        /// <summary>
        /// This is filled only when a read meets field numbers beyond the twenty mapped here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"WEAPON_ARRAY")]
    [global::System.Serializable]
    public class WEAPON_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Rows are appended to this readonly list during a read. With no setter, the list cannot
        /// be swapped out, only cleared or filled.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.WEAPON> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"WEAPON_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class WEAPON_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This equals the DefaultValue, so an unchanged WEAPON_ARRAY_DATAPATH writes nothing, and
        /// a message lacking field 1 reads back with this path.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_weapon";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_weapon")]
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
