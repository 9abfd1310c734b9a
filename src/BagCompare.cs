/*
 * Reorders a bag list in place by a chain of named keys, the first key deciding and each later key
 * breaking ties. Sort builds a LINQ OrderBy/ThenBy chain whose key function is Value. Value turns
 * each key name into a number read from the item's concrete class or its optional interfaces, with
 * help from IsEquiped, Star, Level and FightPoint. The target kind passed to Sort reaches only the
 * two experience keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeVia
{
    /// <summary>
    /// Sorts bag items by keys: "type", "equiped", "quality", "star", "level", "fightPoint",
    /// "expOfProvide", "specialExpProvider"; "key:great" sorts that key descending. Only the keys
    /// given are read. Equal items keep their order.
    /// </summary>
    public static class BagCompare
    {
        public static void Sort<T>(List<T> items, params string[] keys) where T : IBagItem
        {
            // With no target given, the experience keys read their values for DataType.None.
            Sort(items, DataType.None, keys);
        }

        public static void Sort<T>(List<T> items, DataType target, params string[] keys) where T : IBagItem
        {
            // Null lists, lists of one item and calls with no keys leave the list as it was.
            if (items == null || items.Count < 2 || keys == null || keys.Length == 0)
            {
                return;
            }
            IOrderedEnumerable<T> sorted = null;
            foreach (string key in keys)
            {
                string[] parts = key.Split(':');
                string name = parts[0];
                // Only a second part equal to great makes the key descending, so level:less sorts
                // ascending and level:great:x sorts descending by level.
                bool great = parts.Length > 1 && parts[1] == "great";
                // name is declared inside the loop, so each lambda captures its own key; a single
                // variable outside the loop would make every level of the chain read the last key.
                Func<T, long> value = item => Value(item, name, target);
                if (sorted == null)
                {
                    // OrderBy and ThenBy are stable. Example: keys equiped and level:great on A
                    // (equipped, level 3), B (not equipped, level 9) and C (equipped, level 5)
                    // give C, A, B.
                    sorted = great ? items.OrderByDescending(value) : items.OrderBy(value);
                }
                else
                {
                    sorted = great ? sorted.ThenByDescending(value) : sorted.ThenBy(value);
                }
            }
            // The chain reads items lazily, so it is copied out before Clear; clearing first would
            // leave nothing to sort.
            List<T> result = sorted.ToList();
            items.Clear();
            items.AddRange(result);
        }

        static long Value(IBagItem item, string key, DataType target)
        {
            switch (key)
            {
                case "type":
                    return (long)item.ItemType;
                case "equiped":
                    // equipped items first
                    return IsEquiped(item) ? 0 : 1;
                case "quality":
                    return (long)item.Quality;
                case "star":
                    return Star(item);
                case "level":
                    return Level(item);
                case "fightPoint":
                    return FightPoint(item);
                case "expOfProvide":
                    return item.GetExpOfProvide(target);
                case "specialExpProvider":
                    MaterialDataEntity material = item as MaterialDataEntity;
                    // Special materials score 1, so an ascending key puts them after every other
                    // item.
                    return material != null && material.IsSpecialExpProvider(target) ? 1 : 0;
                default:
                    // An unknown key scores every item 0 and so leaves the order to the later
                    // keys.
                    return 0;
            }
        }

        static bool IsEquiped(IBagItem item)
        {
            if (item is RoleDataEntity || item is WeaponDataEntity || item is StrategicPropDataEntity)
            {
                // These three kinds look up their equipped state in CurrentEquip by bag ID; other
                // items count as equipped only through IEquipable.
                return Singleton<CurrentEquip>.Instance.IsEquiped(item.BagID);
            }
            IEquipable equipable = item as IEquipable;
            return equipable != null && equipable.isEquiped;
        }

        static long Star(IBagItem item)
        {
            if (item is RoleDataEntity)
            {
                return ((RoleDataEntity)item).StarLevel;
            }
            if (item is WeaponDataEntity)
            {
                return ((WeaponDataEntity)item).StarLevel;
            }
            IGrowableStarLevel growable = item as IGrowableStarLevel;
            // Items with no star of either kind sort as star 0, just as Level and FightPoint give
            // 0 for items without those values.
            return growable != null ? growable.CurrentStarLevel : 0;
        }

        static long Level(IBagItem item)
        {
            if (item is RoleDataEntity)
            {
                return ((RoleDataEntity)item).CurrentLevel;
            }
            if (item is WeaponDataEntity)
            {
                return ((WeaponDataEntity)item).CurrentLevel;
            }
            IGrowableLevel growable = item as IGrowableLevel;
            return growable != null ? growable.CurrentLevel : 0;
        }

        static long FightPoint(IBagItem item)
        {
            if (item is RoleDataEntity)
            {
                return ((RoleDataEntity)item).FightPoint;
            }
            if (item is WeaponDataEntity)
            {
                return ((WeaponDataEntity)item).FightPoint;
            }
            IEquipable equipable = item as IEquipable;
            return equipable != null ? equipable.FightPoint : 0;
        }
    }
}
