/*
 * Represents an owned equipment item as a stack amount plus two config rows: the base Equipment
 * row keyed by a string resource ID, and an Equipment_Groth_Lv growth row keyed by a numeric level
 * ID. Both rows are fetched lazily from the shared DataContainer and cached. Upgrade moves the
 * level ID and reloads the growth row at once, so growth-backed properties reflect the new level
 * while base-row properties stay unchanged. UpdateAmount adjusts the stack count and never lets it
 * go below zero.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BeldeVia {

    /// <summary>
    /// 装备属性数据
    /// </summary>
    public class EquipmentDataEntity {
        #region inner field

        private Deploy.Equipment _baseData;
        private Deploy.Equipment_Groth_Lv _basegrouplv;

        /// <summary>
        /// Set only by the constructor, so the cached base row never needs invalidating.
        /// </summary>
        private string resID;
        /// <summary>
        /// Changes only through Upgrade, which keeps _basegrouplv in step with it.
        /// </summary>
        private uint equipLvID;
        private int amount;

        #endregion //end of inner field

        #region constructor
        ///<summary>
        ///构造函数
        ///</summary>
        public EquipmentDataEntity(string resId, uint equipLvId, int amount) : base() {
            resID = resId;
            equipLvID = equipLvId;
            this.amount = amount;
        }
        #endregion //end of constructor


        public int Amount {
            get { return amount; }
        }

        public uint EquipLvID {
            get { return this.equipLvID; }
        }

        public Deploy.Equipment Get_Equipment() {
            if (_baseData == null) {
                // The first access performs the table lookup; later calls return the cached row.
                _baseData = DataContainer<string, Deploy.Equipment>.Instance[resID];
            }
            return _baseData;
        }

        public Deploy.Equipment_Groth_Lv Get_Equipment_Groth_Lv() {
            if(_basegrouplv == null)
            {
                _basegrouplv = DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[equipLvID];
            }
            return _basegrouplv;
        }

        public void UpdateAmount(int val) {
            // Adds a signed delta and then clamps at zero: amount 3 with UpdateAmount(-5) gives
            // -2, then 0.
            this.amount += val;
            if (amount < 0) {
                amount = 0;
            }
        }

        public void Upgrade(int i = 1) {
            // The id is offset by i directly, so growth rows for successive levels are expected at
            // successive ids: from 1005, Upgrade() gives 1006 and Upgrade(3) gives 1008. Under
            // default unchecked arithmetic a negative i wraps through the uint cast and lowers the
            // id, so Upgrade(-1) from 1005 gives 1004.
            equipLvID += (uint)i;
            // The row is reloaded right away rather than only clearing the cache, so every
            // growth-backed property reads the new level immediately.
            _basegrouplv = DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[equipLvID];
        }

        #region property

		[DescriptionAttribute("Equipment")]
		public Deploy.Equipment _Equipment
		{
			get
			{
				return this.Get_Equipment();
			}
		}

		[DescriptionAttribute("Equipment_Groth_Lv")]
		public Deploy.Equipment_Groth_Lv _Equipment_Groth_Lv
		{
			get
			{
				return this.Get_Equipment_Groth_Lv();
			}
		}

        /// <summary>
        /// The properties from here to WeaponID read the base row selected by resID and are
        /// unaffected by Upgrade.
        /// </summary>
        [DescriptionAttribute("装备ID")]
        public string ID {
            get {
                return _Equipment.ID;
            }
        }

        [DescriptionAttribute("装备名字")]
        public string Name {
            get {
                return _Equipment.Name;
            }
        }

        [DescriptionAttribute("背包ICON")]
        public string BagIcon {
            get {
                return _Equipment.BagIcon;
            }
        }

        [DescriptionAttribute("装备类型1：武器改件2.装备")]
        public string Type {
            get {
                return _Equipment.Type;
            }
        }

        [DescriptionAttribute("品质0；白色1；绿色2；蓝色3；紫色4；橙色")]
        public uint QualityValue {
            get {
                return _Equipment.QualityValue;
            }
        }

        [DescriptionAttribute("装备星级")]
        public uint StarLevel {
            get {
                return _Equipment.StarLevel;
            }
        }

        [DescriptionAttribute("初始强化等级")]
        public uint InitialLevel {
            get {
                return _Equipment.InitialLevel;
            }
        }

        [DescriptionAttribute("最大强化等级")]
        public uint MaxLevel {
            get {
                return _Equipment.MaxLevel;
            }
        }

        [DescriptionAttribute("最大堆叠数量")]
        public uint StackNumber {
            get {
                return _Equipment.StackNumber;
            }
        }

        [DescriptionAttribute("等级成长表索引头")]
        public uint LevelGrowthIndex {
            get {
                return _Equipment.LevelGrowthIndex;
            }
        }

        [DescriptionAttribute("武器ID（当装备对应武器改件时生效")]
        public string WeaponID {
            get {
                return _Equipment.WeaponID;
            }
        }


        /// <summary>
        /// The properties from here on read the growth row for the current equipLvID, so their
        /// values change after Upgrade.
        /// </summary>
        [DescriptionAttribute("成长索引")]
        public uint ID__Equipment_Groth_Lv {
            get {
                return _Equipment_Groth_Lv.ID;
            }
        }

        [DescriptionAttribute("装备ID")]
        public string EquipmentID {
            get {
                return _Equipment_Groth_Lv.EquipmentID;
            }
        }

        [DescriptionAttribute("等级")]
        public uint Level {
            get {
                return _Equipment_Groth_Lv.Level;
            }
        }

        [DescriptionAttribute("升级消耗金钱")]
        public uint Gold {
            get {
                return _Equipment_Groth_Lv.Gold;
            }
        }

        [DescriptionAttribute("战斗力")]
        public uint FightPoint {
            get {
                return _Equipment_Groth_Lv.FightPoint;
            }
        }

        [DescriptionAttribute("出售价格")]
        public uint Price {
            get {
                return _Equipment_Groth_Lv.Price;
            }
        }

        [DescriptionAttribute("Buff列表属性通过buff实现")]
        public List<string> BuffList {
            get {
                return _Equipment_Groth_Lv.BuffList;
            }
        }


        #endregion
    }
}
