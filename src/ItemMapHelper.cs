/*
 * Turns an item ID into an ItemMapCell for display. It looks up the ITEM_MAP row for the ID,
 * switches on the row's type and builds the matching data entity. Most branches then wrap that
 * entity with a quality icon name formed from "ui_zp_icon_" plus the entity's quality value.
 * Non-bag items are chosen by subtype instead, and they use the row's own icon and prefab with no
 * entity and an empty quality name. Equipment and unmatched types return null.
 */
namespace BeldeVia
{
    public static class ItemMapHelper
    {
        /// <summary>
        /// 根据物品类型生成物品信息
        /// </summary>
        public static ItemMapCell BuildItemInfo(string ID,uint number = 1)
        {
            // This row decides everything that follows: TypeValue picks the branch, and
            // SubTypeValue is read only for non-bag items.
            Deploy.ITEM_MAP itemMap = DataContainer<string, Deploy.ITEM_MAP>.Instance[ID];
            ItemMapCell tt = null;
            // TypeValue is cast to ITEM_TYPE, so a value without a matching case falls to default
            // and leaves tt null.
            switch ((VALLANIA.ITEM_TYPE)itemMap.TypeValue)
            {
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_HERO:
                    //武将
                    RoleDataEntity tmpRole = new RoleDataEntity(itemMap.BagItemResID, itemMap.GrowthInfo.Level, itemMap.GrowthInfo.SuperLevel, itemMap.GrowthInfo.Star, false);
                    // For example, if QualityValue is 3, the name becomes "ui_zp_icon_3".
                    string heroQualityName = "ui_zp_icon_" + tmpRole.QualityValue;
                    tt = new ItemMapCell(tmpRole.ItemType, heroQualityName, tmpRole.BagIcon, tmpRole.Prefab, number, tmpRole);
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                    //神器
                    WeaponDataEntity tmpWeapon = new WeaponDataEntity(itemMap.BagItemResID, itemMap.GrowthInfo.Level, itemMap.GrowthInfo.SuperLevel, itemMap.GrowthInfo.Star,false);
                    string weaponQualityName = "ui_zp_icon_" + tmpWeapon.QualityValue;
                    tt = new ItemMapCell(tmpWeapon.ItemType, weaponQualityName, tmpWeapon.BagIcon, tmpWeapon.Prefab, number, tmpWeapon);
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_EQUIPMENT:
                    //装备
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP:
                    //战术道具
                    StrategicPropDataEntity tmpItem = new StrategicPropDataEntity(itemMap.BagItemResID, 1u);
                    string weaponPropQualityName = "ui_zp_icon_" + tmpItem.QualityValue;
                    tt = new ItemMapCell(tmpItem.ItemType, weaponPropQualityName, tmpItem.BagIcon, tmpItem.InternalWeaponData.Prefab, number, tmpItem);
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_PROP:
                    //道具
                    PropDataEntity tmpProp = new PropDataEntity(itemMap.BagItemResID, number);
                    string propQualityName = "ui_zp_icon_" + tmpProp.QualityValue;
                    tt = new ItemMapCell(tmpProp.ItemType, propQualityName, tmpProp.BagIcon, tmpProp.Prefab, number, tmpProp);
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_MATERIAL:
                    //材料
                    MaterialDataEntity tmpMaterial = new MaterialDataEntity(itemMap.BagItemResID, number);
                    string materialQualityName = "ui_zp_icon_" + tmpMaterial.QualityValue;
                    // Unlike the other bag types, the material cell takes its prefab from the map
                    // row's PrefabValue, not from the entity.
                    tt = new ItemMapCell(tmpMaterial.ItemType, materialQualityName, tmpMaterial.BagIcon, itemMap.PrefabValue, number, tmpMaterial);
                    break;
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_NONBAG:
                    //非包裹
                    switch ((VALLANIA.NONBAG_ITEM_TYPE)itemMap.SubTypeValue)
                    {
                        case VALLANIA.NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_GOLD:
                            tt = new ItemMapCell(DataType.Gold, string.Empty, itemMap.IconValue, itemMap.PrefabValue, number, null);
                            break;
                        case VALLANIA.NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_DIAMOND:
                            tt = new ItemMapCell(DataType.Diamond, string.Empty, itemMap.IconValue, itemMap.PrefabValue, number, null);
                            break;
                        case VALLANIA.NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_EXP:
                            tt = new ItemMapCell(DataType.PlayerExp, string.Empty, itemMap.IconValue, itemMap.PrefabValue, number, null);
                            break;
                        case VALLANIA.NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_HP:
                            tt = new ItemMapCell(DataType.PlayerHP, string.Empty, itemMap.IconValue, itemMap.PrefabValue, number, null);
                            break;
                        case VALLANIA.NONBAG_ITEM_TYPE.NONBAG_ITEM_TYPE_BULLTE:
                            tt = new ItemMapCell(DataType.BulletBag, string.Empty, itemMap.IconValue, itemMap.PrefabValue, number, null);
                            break;
                        // An unmatched non-bag subtype also leaves tt null.
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Null here means equipment, an unknown item type or an unknown non-bag subtype, so
            // callers must check for it.
            return tt;
        }
    }
}
