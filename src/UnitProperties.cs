/*
 * Holds the tuning values of player characters, monsters and weapons. Each class is a plain
 * object: its constructor sets the defaults and its Deserialize overwrites them from one LitJson
 * row. Deserialize reads "ID" directly and reads every other field only when its key is present,
 * so a row may leave fields out and keep their defaults. Enum fields arrive as names and go
 * through Enum.Parse, so a name the enum lacks throws instead of falling back. WeaponProperty
 * clears its action list before refilling it, so calling Deserialize again replaces the list
 * rather than appending to it.
 */
using System.Collections.Generic;
using LitJson;

namespace BeldeVia
{
    /// <summary>
    /// 玩家角色的战斗属性(由PropertyManager提供)
    /// </summary>
    public class PlayerProperty
    {
        public string ID { get; set; }
        public string Prefab { get; set; }
        public string ActionGroup { get; set; }
        /// <summary>
        /// 出生时带的战略道具
        /// </summary>
        public string StartupStrategicProp { get; set; }
        public EPlayerSex Sex { get; set; }
        public float MoveSpeed { get; set; }

        public PlayerProperty()
        {
            // These defaults survive Deserialize for any key the row omits; Sex gets no default
            // here and stays at EPlayerSex's zero value.
            StartupStrategicProp = "1";
            MoveSpeed = 5f;
        }

        public virtual void Deserialize(JsonData jd)
        {
            // Unlike every other field, ID is indexed with no ContainsKey guard, so every row must
            // carry it.
            ID = Helper.GetStringByJson(jd["ID"]);
            if (jd.ContainsKey("Prefab")) Prefab = Helper.GetStringByJson(jd["Prefab"]);
            if (jd.ContainsKey("ActionGroup")) ActionGroup = Helper.GetStringByJson(jd["ActionGroup"]);
            if (jd.ContainsKey("StartupStrategicProp")) StartupStrategicProp = Helper.GetStringByJson(jd["StartupStrategicProp"]);
            // Enum.Parse matches case-sensitively and also accepts a numeric string; any other
            // text throws ArgumentException and aborts the rest of this row.
            if (jd.ContainsKey("Sex")) Sex = (EPlayerSex)System.Enum.Parse(typeof(EPlayerSex), Helper.GetStringByJson(jd["Sex"]));
            if (jd.ContainsKey("MoveSpeed")) MoveSpeed = Helper.GetFloatByJson(jd["MoveSpeed"]);
        }
    }

    /// <summary>
    /// 怪物的战斗属性(由PropertyManager提供),生命和攻击按等级成长
    /// </summary>
    public class MonsterProperty
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Prefab { get; set; }
        public string ActionGroup { get; set; }
        public float MaxHP { get; set; }
        public float Attack { get; set; }
        public float AttackDist { get; set; }
        /// <summary>
        /// 攻击间隔(秒)
        /// </summary>
        public float AttackInterval { get; set; }
        public float MoveSpeed { get; set; }
        /// <summary>
        /// 击杀得分
        /// </summary>
        public int Score { get; set; }
        /// <summary>
        /// 击杀掉落的金币
        /// </summary>
        public int Gold { get; set; }
        public bool IsBoss { get; set; }

        public MonsterProperty()
        {
            // With these defaults, a row that gives only ID yields a 100 HP monster that hits for
            // 10 every 1.5 s from 2 units away and moves at 3.
            MaxHP = 100f;
            Attack = 10f;
            AttackDist = 2f;
            AttackInterval = 1.5f;
            MoveSpeed = 3f;
            Score = 10;
            Gold = 5;
        }

        public virtual void Deserialize(JsonData jd)
        {
            ID = Helper.GetStringByJson(jd["ID"]);
            if (jd.ContainsKey("Prefab")) Prefab = Helper.GetStringByJson(jd["Prefab"]);
            if (jd.ContainsKey("ActionGroup")) ActionGroup = Helper.GetStringByJson(jd["ActionGroup"]);
            if (jd.ContainsKey("Name")) Name = Helper.GetStringByJson(jd["Name"]);
            if (jd.ContainsKey("MaxHP")) MaxHP = Helper.GetFloatByJson(jd["MaxHP"]);
            if (jd.ContainsKey("Attack")) Attack = Helper.GetFloatByJson(jd["Attack"]);
            if (jd.ContainsKey("AttackDist")) AttackDist = Helper.GetFloatByJson(jd["AttackDist"]);
            if (jd.ContainsKey("AttackInterval")) AttackInterval = Helper.GetFloatByJson(jd["AttackInterval"]);
            if (jd.ContainsKey("MoveSpeed")) MoveSpeed = Helper.GetFloatByJson(jd["MoveSpeed"]);
            if (jd.ContainsKey("Score")) Score = Helper.GetIntByJson(jd["Score"]);
            if (jd.ContainsKey("Gold")) Gold = Helper.GetIntByJson(jd["Gold"]);
            // IsBoss has no constructor default, so it is false unless the row sets it.
            if (jd.ContainsKey("IsBoss")) IsBoss = Helper.GetBooleanByJson(jd["IsBoss"]);
        }
    }

    /// <summary>
    /// 武器的战斗属性(由PropertyManager提供)
    /// </summary>
    public class WeaponProperty
    {
        /// <summary>
        /// Weapon.Create treats only EWT_DoubleGun specially; every other value here builds a plain
        /// Gun.
        /// </summary>
        public enum EWeaponType
        {
            EWT_Gun,
            EWT_DoubleGun,
            EWT_ScatterGun,
            EWT_FireCannon,
            EWT_SnipeGun,
        }

        /// <summary>
        /// Only the reference is read-only: ActionList hands out this same list, so holders see its
        /// contents change when Deserialize refills it.
        /// </summary>
        private List<string> mActionList = new List<string>();

        public string ID { get; set; }
        public string Prefab { get; set; }
        public EWeaponType WeaponType { get; set; }
        /// <summary>
        /// 武器用到的动作名
        /// </summary>
        public List<string> ActionList { get { return mActionList; } }
        /// <summary>
        /// EAttack
        /// </summary>
        public int AttackType { get; set; }
        public float SearchDist { get; set; }
        public float ShootDist { get; set; }
        /// <summary>
        /// 连射间隔(秒)
        /// </summary>
        public float FireInterval { get; set; }
        /// <summary>
        /// 换弹时间(毫秒)
        /// </summary>
        public float ReloadTime { get; set; }

        public WeaponProperty()
        {
            // Stored as the int of an EAttack value rather than as the enum itself.
            AttackType = (int)EAttack.EAT_Present;
            SearchDist = 15f;
            ShootDist = 12f;
            FireInterval = 0.2f;
            // ReloadTime is in milliseconds while FireInterval is in seconds, so 1500 here equals
            // 1.5 s.
            ReloadTime = 1500f;
        }

        public virtual void Deserialize(JsonData jd)
        {
            ID = Helper.GetStringByJson(jd["ID"]);
            if (jd.ContainsKey("Prefab")) Prefab = Helper.GetStringByJson(jd["Prefab"]);
            if (jd.ContainsKey("WeaponType")) WeaponType = (EWeaponType)System.Enum.Parse(typeof(EWeaponType), Helper.GetStringByJson(jd["WeaponType"]));
            // Clearing first means a row without ActionList leaves the list empty rather than
            // keeping entries from an earlier Deserialize.
            mActionList.Clear();
            if (jd.ContainsKey("ActionList"))
            {
                // The JSON array is copied in its own order, one string per element.
                for (int i = 0; i < jd["ActionList"].Count; i++)
                {
                    mActionList.Add(Helper.GetStringByJson(jd["ActionList"][i]));
                }
            }
            // The row holds the EAttack name, or a numeric string that Enum.Parse also accepts; it
            // is parsed as EAttack and then stored as its int value.
            if (jd.ContainsKey("AttackType")) AttackType = (int)(EAttack)System.Enum.Parse(typeof(EAttack), Helper.GetStringByJson(jd["AttackType"]));
            if (jd.ContainsKey("SearchDist")) SearchDist = Helper.GetFloatByJson(jd["SearchDist"]);
            if (jd.ContainsKey("ShootDist")) ShootDist = Helper.GetFloatByJson(jd["ShootDist"]);
            if (jd.ContainsKey("FireInterval")) FireInterval = Helper.GetFloatByJson(jd["FireInterval"]);
            if (jd.ContainsKey("ReloadTime")) ReloadTime = Helper.GetFloatByJson(jd["ReloadTime"]);
        }
    }
}
