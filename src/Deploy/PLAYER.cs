/*
 * Defines the protobuf-net contract for the player settings row. PLAYER mixes uint prices and
 * counters with repeated lists of ExtraExpInfo, WeaponRecomInfo, uint and string values.
 * PLAYER_ARRAY wraps rows as field 1, and PLAYER_ARRAY_DATAPATH carries a path with a built-in
 * default. Scalars equal to their DefaultValue are omitted and fall back to their initializers on
 * read, while lists have no setters and are filled by appending. Each class stores undeclared wire
 * fields in its extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// The player's account settings (one row, "normal"): sign-in gifts, prices and lists.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"PLAYER")]
    [global::System.Serializable]
    public class PLAYER : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is required and null until set; nothing in these classes limits PLAYER_ARRAY to one
        /// row or keeps IDs distinct.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// SignGift is a repeated sub-message: each wire entry becomes a new ExtraExpInfo appended
        /// in order. Decoding into a PLAYER that already has entries adds to them rather than
        /// replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> _SignGift = new global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo>();
        [global::ProtoBuf.ProtoMember(2, Name = @"SignGift", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> SignGift
        {
            get { return _SignGift; }
        }

        /// <summary>
        /// VideoReward is a varint uint omitted when 0, so a zero reward and an absent one read
        /// back the same.
        /// </summary>
        private uint _VideoReward;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"VideoReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint VideoReward
        {
            get { return _VideoReward; }
            set { _VideoReward = value; }
        }

        /// <summary>
        /// The four price fields are independent uints, and each is omitted when 0. Nothing here
        /// checks that ItemPrice is at most ItemOriginalPrice or that Price is at most
        /// OriginalPrice.
        /// </summary>
        private uint _ItemOriginalPrice;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ItemOriginalPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ItemOriginalPrice
        {
            get { return _ItemOriginalPrice; }
            set { _ItemOriginalPrice = value; }
        }

        private uint _ItemPrice;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"ItemPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ItemPrice
        {
            get { return _ItemPrice; }
            set { _ItemPrice = value; }
        }

        private uint _OriginalPrice;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"OriginalPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint OriginalPrice
        {
            get { return _OriginalPrice; }
            set { _OriginalPrice = value; }
        }

        private uint _Price;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// BlueGift and PurpleGift follow the SignGift rule: ExtraExpInfo entries are appended in
        /// wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> _BlueGift = new global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo>();
        [global::ProtoBuf.ProtoMember(8, Name = @"BlueGift", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> BlueGift
        {
            get { return _BlueGift; }
        }

        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> _PurpleGift = new global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo>();
        [global::ProtoBuf.ProtoMember(9, Name = @"PurpleGift", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> PurpleGift
        {
            get { return _PurpleGift; }
        }

        /// <summary>
        /// PlayerKills is a repeated uint without packing, so each value is written as its own tag
        /// plus a varint; for example, three entries carry three tags.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _PlayerKills = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(10, Name = @"PlayerKills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> PlayerKills
        {
            get { return _PlayerKills; }
        }

        /// <summary>
        /// ChapterName keeps its strings in wire order, and empty strings are kept as entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _ChapterName = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(11, Name = @"ChapterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> ChapterName
        {
            get { return _ChapterName; }
        }

        /// <summary>
        /// WeaponRecom entries are WeaponRecomInfo sub-messages appended as they are decoded.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.WeaponRecomInfo> _WeaponRecom = new global::System.Collections.Generic.List<BeldeVia.Deploy.WeaponRecomInfo>();
        [global::ProtoBuf.ProtoMember(12, Name = @"WeaponRecom", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.WeaponRecomInfo> WeaponRecom
        {
            get { return _WeaponRecom; }
        }

        /// <summary>
        /// BuyGold reuses ExtraExpInfo, like the gift lists, and is appended to on decode in the
        /// same way.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> _BuyGold = new global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo>();
        [global::ProtoBuf.ProtoMember(13, Name = @"BuyGold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.ExtraExpInfo> BuyGold
        {
            get { return _BuyGold; }
        }

        /// <summary>
        /// UnlockEquip is a string list, and duplicates are kept because List&lt;string&gt; does
        /// not reject them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _UnlockEquip = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(14, Name = @"UnlockEquip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> UnlockEquip
        {
            get { return _UnlockEquip; }
        }

        /// <summary>
        /// Filled lazily with fields this contract does not declare, so they survive a read and
        /// rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PLAYER_ARRAY")]
    [global::System.Serializable]
    public class PLAYER_ARRAY : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Wraps PLAYER rows as repeated field 1. The list is readonly, so reloading into the same
        /// instance needs a Clear first or rows accumulate.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.PLAYER> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoContract(Name = @"PLAYER_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class PLAYER_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue hold the same path, so the path is written only when
        /// changed and an empty message reads back with it.
        /// </summary>
        private string _dataPath = "gamedata/deploy/deploy_player";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_player")]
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
