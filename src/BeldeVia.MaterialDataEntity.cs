/*
 * Represents a stack of a material item in the bag, combining bag-side state (bag ID and current
 * count) with a MATERIAL config row looked up by resource ID. The config row is loaded lazily and
 * cached, and changing ResID drops the cache so the next read loads the new row. GetExpOfProvide
 * and IsSpecialExpProvider apply the same material-type and extra-experience rules. They decide
 * how much experience the material gives a target type and whether its bonus applies.
 */
using System.ComponentModel;

namespace BeldeVia
{
    ///<summary>
    ///行数据类，对应工作表:[MATERIAL]
    ///</summary>
    public class MaterialDataEntity : IBaseDataItem, IBagItem
    {
        #region inner field

        private string _resID;
        private Deploy.MATERIAL _baseData;

        #endregion //end of inner field

        #region constructor
        ///<summary>
        ///构造函数
        ///</summary>
        public MaterialDataEntity(ulong bagID, string resID, uint number)
            : base() {
            this.BagID = bagID;
            this.ResID = resID;
            this.CurrentNumber = number;
        }

        /// <summary>
        /// Without a bag slot, the bag ID defaults to 0.
        /// </summary>
        public MaterialDataEntity(string resID, uint number)
            : this(0, resID, number) {
        }

        /// <summary>
        /// Maps the item's id to BagID, itemid to ResID and num to CurrentNumber.
        /// </summary>
        public MaterialDataEntity(VALLANIA.DT_AVATAR_ITEM item)
            : this(item.id, item.itemid, item.num) {
        }
        #endregion //end of constructor

        public string ResID {
            get { return this._resID; }
            set {
                // Only a different value clears the cache; assigning the same ID keeps the loaded
                // row.
                if (this._resID != value) {
                    this._resID = value;
                    this._baseData = null;
                }
            }
        }

        #region method
        ///<summary>
        ///获取行数据Record
        ///</summary>
        Deploy.MATERIAL Get_MATERIAL() {
            if (this._baseData == null) {
                this._baseData = DataContainer<string, Deploy.MATERIAL>.Instance[this.ResID];
            }
            return this._baseData;
        }
        #endregion

        public ulong BagID {
            get;
            set;
        }

        public QualityType Quality {
            get {
                // Reinterprets the numeric quality value as a QualityType through an int cast, so
                // the enum's numeric values line up directly with the table's quality numbers.
                return (QualityType)(int)QualityValue;
            }
        }

        public DataType ItemType {
            get {
                return DataType.Material;
            }
        }

        /// <summary>
        /// Count held in this bag stack, set by the constructors and writable from outside; nothing
        /// in this class bounds it.
        /// </summary>
        public uint CurrentNumber {
            get;
            set;
        }

        public uint GetExpOfProvide(DataType targetType) {
            uint getExp = 0;
            // Only common materials provide experience; any other material type returns 0. Common
            // materials give their base Exp, plus ExtraExp.Value when the target matches. A Role
            // target needs ExtraExp.TargetType 3, the three weapon types need 0, and every other
            // target gets base Exp only. With Exp 100 and ExtraExp {TargetType 3, Value 50}, a
            // Role gets 150 and a WeaponPri gets 100.
            if (MaterialType == Deploy.MaterialType.Material_Type_Common) {
                getExp = Exp;
                switch (targetType) {
                    case DataType.Role:
                        if (ExtraExp.TargetType == 3) {
                            getExp += ExtraExp.Value;
                        }
                        break;

                    case DataType.WeaponBase:
                    case DataType.WeaponPri:
                    case DataType.WeaponSec:
                        if (ExtraExp.TargetType == 0) {
                            getExp += ExtraExp.Value;
                        }
                        break;
                }
            }
            return getExp;
        }

        public bool IsSpecialExpProvider(DataType targetType) {
            // Mirrors the conditions in GetExpOfProvide and returns true exactly when that method
            // would add ExtraExp.Value for this target.
            if (MaterialType != Deploy.MaterialType.Material_Type_Common) {
                return false;
            }
            bool isSpecial = false;
            // Target types other than Role and the three weapon types leave isSpecial false.
            switch (targetType) {
                case DataType.Role:
                    isSpecial = ExtraExp.TargetType == 3;
                    break;

                case DataType.WeaponBase:
                case DataType.WeaponPri:
                case DataType.WeaponSec:
                    isSpecial = ExtraExp.TargetType == 0;
                    break;
            }
            return isSpecial;
        }

        #region property

		[DescriptionAttribute("MATERIAL")]
        public Deploy.MATERIAL _MATERIAL {
            get {
                return this.Get_MATERIAL();
            }
        }

        [DescriptionAttribute("ID")]
        public string ID {
            get {
                return _MATERIAL.ID;
            }
        }

        [DescriptionAttribute("材料类型")]
        public Deploy.MaterialType MaterialType {
            get {
                return _MATERIAL.MaterialType;
            }
        }

        [DescriptionAttribute("名称")]
        public string Name {
            get {
                return _MATERIAL.Name;
            }
        }

        [DescriptionAttribute("描述")]
        public string Description {
            get {
                return _MATERIAL.Description;
            }
        }

        [DescriptionAttribute("品质")]
        public uint QualityValue {
            get {
                return _MATERIAL.QualityValue;
            }
        }

        [DescriptionAttribute("图标")]
        public string BagIcon {
            get {
                return _MATERIAL.BagIcon;
            }
        }

        [DescriptionAttribute("堆叠数量")]
        public uint StackNumber {
            get {
                return _MATERIAL.StackNumber;
            }
        }

        [DescriptionAttribute("提供的经验")]
        public uint Exp {
            get {
                return _MATERIAL.Exp;
            }
        }

        [DescriptionAttribute("额外提供的经验")]
        public Deploy.ExtraExpInfo ExtraExp {
            get {
                return _MATERIAL.ExtraExp;
            }
        }

        [DescriptionAttribute("出售单价")]
        public uint Price {
            get {
                return _MATERIAL.Price;
            }
        }

        [DescriptionAttribute("{材料数量,{映射表ID,数量}}")]
        public Deploy.ComposeInfo ComposeInfo {
            get {
                return _MATERIAL.ComposeInfo;
            }
        }

        #endregion

    }
}
