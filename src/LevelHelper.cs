/*
 * Small lookups around the LEVEL table and the current drop list: the level type by name, and the
 * drops turned into icon pairs for the UI.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 服务器关卡(LEVEL表)的辅助方法
    /// </summary>
    public static class LevelHelper
    {
        /// <summary>
        /// 掉落的显示图标:品质框和图标
        /// </summary>
        public class UIIcons
        {
            public string quality;
            public string icon;
        }

        public static LevelType GetLevelType(string levelName)
        {
            return DataContainer<string, LEVEL>.Instance[levelName].Type;
        }

        /// <summary>
        /// 开始关卡时服务器给的掉落
        /// </summary>
        public static List<UIIcons> GetLevelDropsUI(string levelName)
        {
            // Returns an empty list when DropItemManager has no drop data; otherwise only each
            // cell's frame and icon sprites are copied, in drop order.
            List<UIIcons> list = new List<UIIcons>();
            List<ItemMapCell> drops = Singleton<DropItemManager>.Instance.DropData;
            if (drops == null) return list;
            foreach (var cell in drops)
            {
                UIIcons icons = new UIIcons();
                icons.quality = cell.frameIcon;
                icons.icon = cell.icon;
                list.Add(icons);
            }
            return list;
        }
    }
}
