/*
 * Wraps a shop goods configuration row, looked up by ID on each access, with the per-player state
 * a shop entry needs: purchase count, whether a discount applies, and a one-shot new flag.
 * BaseBuyableItem derives category, pricing and availability from that row. ShopItem adds display
 * data, lazily building an item-map cell for goods of type 1 and falling back to that cell's icons
 * when the row has none.
 */
using System;
using VALLANIA;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class BaseBuyableItem
    {
        private bool _isNew;

        /// <summary>
        /// 可购买道具
        /// </summary>
        /// <param name="ID">道具ID</param>
        /// <param name="buyCount">已购买次数</param>
        /// <param name="isDiscount">是否有打折</param>
        public BaseBuyableItem(string ID, uint buyCount, bool isDiscount)
        {
            // ID must be set first, because Good, read below for IsNew, looks the row up by it.
            this.ID = ID;
            BuyCount = buyCount;
            IsDiscount = isDiscount;
            IsNew = Good.New != 0;
        }

        public string ID { get; private set; }

        public enum ShopClassType : int
        {
            RechargeShop,
            PropShop,
            MysteriousShop,
            Other
        }

        public ShopClassType ClassifyType
        {
            get
            {
                switch ((SHOP_TYPE)Good.ShopType)
                {
                    case SHOP_TYPE.SHOP_TYPE_DIAMOND:
                        return ShopClassType.RechargeShop;
                    case SHOP_TYPE.SHOP_TYPE_PROP:
                        return ShopClassType.PropShop;
                    case SHOP_TYPE.SHOP_TYPE_MYSTERIOUS:
                        return ShopClassType.MysteriousShop;
                    default:
                        return ShopClassType.Other;
                }
            }
        }

        public bool CanBuy
        {
            // A goods Count of 0 makes the item always buyable. Otherwise the result depends on
            // BuyCount being nonzero, so Count 3 with BuyCount 0 gives false.
            get { return Good.Count == 0 || BuyCount != 0; }
        }

        public uint BuyCount { get; set; }

        public bool IsDiscount { get; set; }

        public uint Discount
        {
            // Discounts are in tenths, with 10 meaning full price. Without IsDiscount, the stored
            // discount is ignored.
            get { return IsDiscount ? Good.Discount : 10; }
        }

        public enum CurrencyType : int
        {
            Gold  = 1,
            Diamond
        }

        public CurrencyType PriceType
        {
            // Casts the raw value. Only 1 and 2 have names here; any other value gives an unnamed
            // enum value.
            get { return (CurrencyType)Good.Currency; }
        }

        public uint OriginalPrice
        {
            get { return Good.Price; }
        }

        public uint CurrentPrice
        {
            // Truncated toward zero: price 99 at discount 8 gives 99 × 0.8 = 79.2, returned as 79.
            get { return (uint)(Good.Price *(Discount / 10.0f)); }
        }

        public uint Number
        {
            get { return Good.Num; }
        }

        public bool IsNew 
        {
            get
            {
                // Reading clears the flag, so only the first read after construction or a set can
                // return true.
                bool result = _isNew;
                _isNew = false;
                return result;
            }
            set { _isNew = value; }
        }

        public bool IsRecommended
        {
            get { return Good.Recommended != 0; }
        }

        public string Name
        {
            get { return Good.Name; }
        }

        public GOODS Good
        {
            get
            {
                // Nothing is cached, so each property on the item does its own lookup.
                return DataContainer<string, GOODS>.Instance[ID];
            }
        }
    }

    public class ShopItem : BaseBuyableItem
    {
        private ItemMapCell _itemMapCell;

        public ShopItem(string ID, uint buyCount, bool isDiscount)
            : base(ID, buyCount, isDiscount)
        {
        }

        public ItemMapCell ItemMapCell
        {
            get
            {
                if (Good.GoodsType == 1)
                {
                    if (_itemMapCell == null)
                    {
                        // Built once, at first access, from the row's item-map ID and count, and
                        // kept afterwards.
                        _itemMapCell = ItemMapHelper.BuildItemInfo(Good.ItemMapId, Good.Num);
                    }
                    return _itemMapCell;
                }
                return null;
            }
        }

        public string BgPicture
        {
            get { return Good.BgPicture; }
        }

        public string Icon
        {
            get
            {
                string icon = Good.Icon;
                // The fallback applies only to an exactly empty string; a null icon is returned as
                // null.
                if (icon == string.Empty  && ItemMapCell != null)
                {
                    icon = ItemMapCell.icon;
                }

                return icon;
            }
        }

        public string FrameIcon
        {
            get
            {
                string icon = Good.FrameIcon;
                if (icon == string.Empty && ItemMapCell != null)
                {
                    icon = ItemMapCell.frameIcon;
                }

                return icon;
            }
        }


        public string Description
        {
            get
            {
                return Good.Description;
            }
        }

        public CurrencyType PresentedType
        {
            get
            {
                // Needs goods type 1; otherwise ItemMapCell is null and reading its type throws.
                // Any type other than gold or diamond throws with the type and shop ID in the
                // message.
                if (ItemMapCell.type == DataType.Gold)
                {
                    return CurrencyType.Gold;
                }
                else if (ItemMapCell.type == DataType.Diamond)
                {
                    return CurrencyType.Diamond;
                }
                else
                {
                    throw new Exception("" + ItemMapCell.type + "  shop id" + ID);
                }
            }
        }

        public uint PresentedNum
        {
            get { return Good.PresentedNum; }
        }

        public WeaponDataEntity weaponEntity
        {
            get
            {
                // Needs goods type 1 as well. The as cast yields null when the entity is not a
                // WeaponDataEntity, even for a weapon type.
                if (ItemMapCell.type == DataType.WeaponBase || ItemMapCell.type == DataType.WeaponPri || ItemMapCell.type == DataType.WeaponSec)
                    return ItemMapCell.entity as WeaponDataEntity;
                else
                    return null;
            }
        }
    }
}
