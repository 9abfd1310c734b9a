/*
 * Defines the shop table as protobuf-net messages: a goods row with nineteen fields, a list
 * wrapper for the whole table, and a message with the table's resource path. A row combines
 * classification numbers, a string link to an item, display texts and image names, price data,
 * counts, display flags and a lottery key. Every field but ID is optional with a default of 0 or
 * empty, so rows omit whatever they leave unset. Tags 1 to 19 follow declaration order, and
 * changing any number would misread existing data.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace BeldeVia.Deploy
{
    /// <summary>
    /// One shop entry of the server shop.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GOODS")]
    [global::System.Serializable]
    public class GOODS : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID is required and starts null. It is written even when empty and is the only field
        /// whose absence after a read leaves null rather than a default.
        /// </summary>
        private string _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// ShopType and GoodsType are uint codes stored as given. The class defines no named values
        /// for them and checks no range.
        /// </summary>
        private uint _ShopType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ShopType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ShopType
        {
            get { return _ShopType; }
            set { _ShopType = value; }
        }

        private uint _GoodsType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GoodsType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint GoodsType
        {
            get { return _GoodsType; }
            set { _GoodsType = value; }
        }

        /// <summary>
        /// Holds an item id as a string. The class does not resolve it or confirm that the item
        /// exists.
        /// </summary>
        private string _ItemMapId = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ItemMapId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ItemMapId
        {
            get { return _ItemMapId; }
            set { _ItemMapId = value; }
        }

        /// <summary>
        /// Name, Description, Icon, FrameIcon and BgPicture are plain strings defaulting to empty.
        /// None is required, and an empty one is skipped on write.
        /// </summary>
        private string _Name = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _Icon = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        private string _FrameIcon = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"FrameIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FrameIcon
        {
            get { return _FrameIcon; }
            set { _FrameIcon = value; }
        }

        private string _BgPicture = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"BgPicture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string BgPicture
        {
            get { return _BgPicture; }
            set { _BgPicture = value; }
        }

        /// <summary>
        /// Currency is a uint code kept apart from Price. The class applies no conversion between
        /// currencies.
        /// </summary>
        private uint _Currency;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"Currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }

        /// <summary>
        /// Price and Discount are stored independently as unsigned varints. The class computes no
        /// final price from them, so any such arithmetic, and how Discount is scaled, lives with
        /// the caller.
        /// </summary>
        private uint _Price;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        private uint _Discount;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"Discount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Discount
        {
            get { return _Discount; }
            set { _Discount = value; }
        }

        /// <summary>
        /// Num, Count and PresentedNum are three separate unsigned counts. The class enforces no
        /// relation among them, and each reads as 0 when omitted.
        /// </summary>
        private uint _Num;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }

        private uint _Count;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        private uint _PresentedNum;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"PresentedNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PresentedNum
        {
            get { return _PresentedNum; }
            set { _PresentedNum = value; }
        }

        /// <summary>
        /// New and Recommended are uints rather than bools, so any nonzero value can appear. 0 is
        /// their default and is not written.
        /// </summary>
        private uint _New;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"New", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint New
        {
            get { return _New; }
            set { _New = value; }
        }

        private uint _Recommended;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"Recommended", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Recommended
        {
            get { return _Recommended; }
            set { _Recommended = value; }
        }

        /// <summary>
        /// RefreshFlag is an unsigned varint like the display flags. The class attaches no
        /// behaviour to it.
        /// </summary>
        private uint _RefreshFlag;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"RefreshFlag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RefreshFlag
        {
            get { return _RefreshFlag; }
            set { _RefreshFlag = value; }
        }

        /// <summary>
        /// LotteryIndex is a string key, not a number, and stays empty when unset. Compare it as
        /// text, not as an index into a list.
        /// </summary>
        private string _LotteryIndex = "";
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"LotteryIndex", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LotteryIndex
        {
            get { return _LotteryIndex; }
            set { _LotteryIndex = value; }
        }

        /// <summary>
        /// Holds undeclared tags for this row so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps all goods rows at tag 1. Reading only appends to the list, so reusing an instance for
    /// a second payload keeps the earlier rows in front.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GOODS_ARRAY")]
    [global::System.Serializable]
    public class GOODS_ARRAY : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<BeldeVia.Deploy.GOODS> _items = new global::System.Collections.Generic.List<BeldeVia.Deploy.GOODS>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BeldeVia.Deploy.GOODS> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds the shop table's resource path. Only a path different from the default is written, and
    /// an empty message reads back with the default.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GOODS_ARRAY_DATAPATH")]
    [global::System.Serializable]
    public class GOODS_ARRAY_DATAPATH : global::ProtoBuf.IExtensible
    {
        private string _dataPath = "gamedata/deploy/deploy_goods";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dataPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("gamedata/deploy/deploy_goods")]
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
