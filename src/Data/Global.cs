/*
 * Holds process-wide game state as static members: the chosen level and its derived level type,
 * pending window names, trial role and weapon ids, default player and weapon entities, and
 * shortcuts to the shop, bag and equipment singletons. StartFightCallback is the point where a
 * fight-start result feeds the drop item manager and, on success, triggers the UI to enter play.
 */
using BeldeVia.Deploy;
using VALLANIA;
using System.Collections.Generic;
using Weblibrary;

namespace BeldeVia.Data
{
    public static class Global
    {
        public static LevelType SCLevelType
        {
            get
            {
                // Computed on every read from LevelName, so assigning a new LevelName changes this
                // value immediately, with no caching.
                return LevelHelper.GetLevelType(LevelName);
            }
        }

        //当前要播放的动画窗口
        public static string WndSwitch = null;
        //当前选中的关卡名称
        public static string LevelName = "level_dj01";
        //惩罚关，开启，上次选择的关卡id(首次开启时，传递1过去)
        public static int LevelID = 1;

        //当前要打开的界面
        public static string OpenWindow = null;

        //商店管理
        public static ShopManager Shop
        {
            get
            {
                return Singleton<ShopManager>.Instance;
            }
        }
        //背包
        public static BagManager Bag
        {
            get
            {
                return Singleton<BagManager>.Instance;
            }
        }
        //装备
        public static CurrentEquip CurrentEquip
        {
            get
            {
                return Singleton<CurrentEquip>.Instance;
            }
        }

        //是否刚签到
        public static bool SignInTimeAction = false ;

        //是否为提交警告任务失败
        public static bool GiveUp = false;

        //试玩的角色ID
        public static string TryPlayRoleID = string.Empty;
        //试玩的武器ID
        public static string TryPlayWeaponID = string.Empty;

        /// <summary>
        /// These default entities are built once, when the class is first used, from fixed ids.
        /// </summary>
        public static RoleDataEntity Player = new RoleDataEntity("1");
        public static WeaponDataEntity PriWeapon = new WeaponDataEntity("WQ02001");
        public static WeaponDataEntity SecWeapon = new WeaponDataEntity("WQ14003");
        public static StrategicPropDataEntity StrategicProp = new StrategicPropDataEntity("1");

        /// <summary>
        /// 开启战斗时的回调
        /// </summary>
        public static void StartFightCallback(RETURN_CODE ret, List<ItemMapCell> items)
        {
            // Any non-negative return code counts as success.
            if (ret >= 0)
            {
                // Drops are stored before the enter-play message is sent.
                Singleton<DropItemManager>.Instance.DropData = items;
                UIHelper.SendUIMsgEnterPlay();
            }
            else
            {
                // On failure the drop data is replaced with an empty list, so drops from an
                // earlier fight are not kept. No UI message is sent.
                Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
            }
        }
    }
}
