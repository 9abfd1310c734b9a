/*
 * Defines the gift-bag table as protobuf-net messages: a bag row, a list wrapper for all bags, and
 * a message with the table's resource path. A bag row gathers prices, a store id, gold, three
 * repeated content lists and four image names for its selected and unselected looks. The repeated
 * lists are read-only properties that protobuf-net fills by appending.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One gift bag of the gift window; a Price of 0 means it is bought with real money through SDKId.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GIFTBAG")]
    [global::System.Serializable]
    public class GIFTBAG : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is required and starts null, so a new bag has no ID until it is set or read. It is
        /// written even when empty.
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

        /// <summary>
        /// Price and OriginalPrice are separate unsigned varints. The class derives neither from
        /// the other and does not require OriginalPrice to be at least Price.
        /// </summary>
        private uint _Price;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        private uint _OriginalPrice;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"OriginalPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint OriginalPrice
        {
            get { return _OriginalPrice; }
            set { _OriginalPrice = value; }
        }

        /// <summary>
        /// SDKId starts empty. A bag that leaves it empty carries no store id on the wire, and the
        /// class does not check it against Price.
        /// </summary>
        private string _SDKId = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"SDKId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SDKId
        {
            get { return _SDKId; }
            set { _SDKId = value; }
        }

        /// <summary>
        /// Gold is an unsigned amount defaulting to 0, so a bag that grants no gold simply omits
        /// tag 6.
        /// </summary>
        private uint _Gold;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }

        /// <summary>
        /// Weapons and Roles are repeated string keys at tags 7 and 8. Each entry is appended in
        /// wire order, duplicates are kept, and an empty list writes nothing and reads back empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _Weapons = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(7, Name = @"Weapons", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Weapons
        {
            get { return _Weapons; }
        }

        private readonly global::System.Collections.Generic.List<string> _Roles = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(8, Name = @"Roles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Roles
        {
            get { return _Roles; }
        }

        /// <summary>
        /// Items holds nested ItemInitialInfo messages at tag 9. Each one is decoded as its own
        /// message and appended, so the list's order follows the wire.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo> _Items = new global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo>();
        [global::ProtoBuf.ProtoMember(9, Name = @"Items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ItemInitialInfo> Items
        {
            get { return _Items; }
        }

        /// <summary>
        /// CheckedBg and CheckedIcon pair with NotCheckedBg and NotCheckedIcon as image names for
        /// the two selection states. Each defaults to empty independently, so a bag may set one
        /// state and not the other.
        /// </summary>
        private string _CheckedBg = "";
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"CheckedBg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CheckedBg
        {
            get { return _CheckedBg; }
            set { _CheckedBg = value; }
        }

        private string _NotCheckedBg = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"NotCheckedBg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NotCheckedBg
        {
            get { return _NotCheckedBg; }
            set { _NotCheckedBg = value; }
        }

        private string _CheckedIcon = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"CheckedIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CheckedIcon
        {
            get { return _CheckedIcon; }
            set { _CheckedIcon = value; }
        }

        private string _NotCheckedIcon = "";
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"NotCheckedIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NotCheckedIcon
        {
            get { return _NotCheckedIcon; }
            set { _NotCheckedIcon = value; }
        }

        /// <summary>
        /// Holds fields with undeclared tags for this bag so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps all bags at tag 1. Reading appends to the existing list, so merging into a filled
    /// instance adds bags after the current ones.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GIFTBAG_ARRAY")]
    [global::System.Serializable]
    public class GIFTBAG_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.GIFTBAG> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.GIFTBAG>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.GIFTBAG> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds the gift-bag table's resource path. It is written only when changed, and reads back as
    /// the default when omitted.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GIFTBAG_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class GIFTBAG_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        private string _dataPath = "gamedata/deploy/deploy_giftbag";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_giftbag")]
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
