/*
 * Holds fixed sample values for one player's name, experience, level, stamina and two currencies
 * as public static fields, so any code can read or overwrite them without creating an instance.
 */
using UnityEngine;

namespace BeldeVia.Data
{
    /// <summary>
    /// 测试玩家静态数据
    /// </summary>
    public static class TestPlayerData
    {
        public static string PlayerName = "测试玩家001";                 // 玩家名称
        public static int CurExp = 50;                                   // 当前经验值
        public static int UpLevelExp = 100;                              // 升级经验值      
        public static int CurLevel = 12;                                 // 当前等级
        /// <summary>
        /// Stamina is kept as a current and maximum pair; both start at 99, so the sample player
        /// begins full.
        /// </summary>
        public static int HavePower = 99;                                // 已拥有体力
        public static int AllPower = 99;                                 // 体力上限
        public static int HaveMoney = 999999;                            // 已拥有金钱
        public static int HaveMasonry = 999999;                          // 已拥有元宝
    }

}
