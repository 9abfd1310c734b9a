/*
 * Loads spawn-point definitions from level JSON through LitJson. SpawnerProperty holds the
 * spawner's ID, its type, two lists of air-wall names, and a SpawnProperty whose subclass follows
 * the type. Deserialize sets the type before it reads the nested property, so the matching
 * subclass exists first. The base SpawnProperty reads position, area display, radius and colour.
 * The unit subclass adds only the wave number. The drop and trigger subclasses do not override
 * Deserialize, so their extra members keep their initial values after loading.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 关卡文件里记录的怪物ID,等级和数量(用于掉落)
    /// </summary>
    public class SpawnMonsterInfo
    {
        public string ID { get; set; }
        public int Level { get; set; }
        public int Num { get; set; }
    }

    /// <summary>
    /// 生成点的属性:编号,类型,默认空气墙和具体的生成属性
    /// </summary>
    public class SpawnerProperty
    {
        private int mSpawnerID;
        /// <summary>
        /// Type Unit and a SpawnUnitProperty are the starting pair, so a fresh instance is
        /// consistent before anything is set.
        /// </summary>
        private ESpawnType mSpawnType = ESpawnType.EST_Unit;
        private SpawnProperty mSpawnProperty = new SpawnUnitProperty();
        private List<string> mDefaultEnableAirWall = new List<string>();
        private List<string> mDefaultDisEnableAirWall = new List<string>();

        public int SpawnerID { get { return mSpawnerID; } set { mSpawnerID = value; } }

        /// <summary>
        /// 改变类型时换成对应的生成属性
        /// </summary>
        public ESpawnType SpawnType
        {
            get { return mSpawnType; }
            set
            {
                // Setting the same type again keeps the current property and its values. A real
                // change replaces it with a fresh instance, and the old values are lost.
                if (mSpawnType == value) return;
                mSpawnType = value;
                // A type outside the three cases changes mSpawnType but leaves the previous
                // property object in place.
                switch (mSpawnType)
                {
                    case ESpawnType.EST_Unit:
                        mSpawnProperty = new SpawnUnitProperty();
                        break;
                    case ESpawnType.EST_DropObject:
                        mSpawnProperty = new SpawnerDropProperty();
                        break;
                    case ESpawnType.EST_Trigger:
                        mSpawnProperty = new SpawnTriggerProperty();
                        break;
                }
            }
        }

        public SpawnProperty SpawnProperty { get { return mSpawnProperty; } }
        public List<string> DefaultEnableAirWall { get { return mDefaultEnableAirWall; } }
        public List<string> DefaultDisEnableAirWall { get { return mDefaultDisEnableAirWall; } }

        public void Deserialize(JsonData jd)
        {
            mSpawnerID = Helper.GetIntByJson(jd["SpawnerID"]);
            // This must run before the nested SpawnProperty is read, so the virtual Deserialize
            // reaches the right subclass. Enum.Parse expects the enum member's name and throws on
            // an unknown one.
            SpawnType = (ESpawnType)System.Enum.Parse(typeof(ESpawnType), Helper.GetStringByJson(jd["SpawnType"]));
            ReadList(jd, "DefaultEnableAirWall", mDefaultEnableAirWall);
            ReadList(jd, "DefaultDisEnableAirWall", mDefaultDisEnableAirWall);
            // The nested SpawnProperty object is required. Its Deserialize reads SpawnPosition
            // without a key check.
            mSpawnProperty.Deserialize(jd["SpawnProperty"]);
        }

        private static void ReadList(JsonData jd, string key, List<string> list)
        {
            // The list is cleared first, so loading twice does not append. A missing key leaves it
            // empty.
            list.Clear();
            if (!jd.ContainsKey(key)) return;
            JsonData arr = jd[key];
            for (int i = 0; i < arr.Count; i++)
            {
                list.Add(Helper.GetStringByJson(arr[i]));
            }
        }
    }

    /// <summary>
    /// 生成属性的基类:位置和编辑器里的显示
    /// </summary>
    public class SpawnProperty
    {
        public Vector3 SpawnPosition { get; set; }
        public bool ShowArea { get; set; }
        /// <summary>
        /// 生成区域半径
        /// </summary>
        public float SpawnArea { get; set; }
        public Color AreaColor { get; set; }

        public virtual void Deserialize(JsonData jd)
        {
            JsonData pos = jd["SpawnPosition"];
            // SpawnPosition and its x, y and z are required. Every other key below is optional.
            SpawnPosition = new Vector3(Helper.GetFloatByJson(pos["x"]), Helper.GetFloatByJson(pos["y"]), Helper.GetFloatByJson(pos["z"]));
            // ShowArea is false when the key is absent. SpawnArea falls back to 0, which places
            // units exactly on the spawn position.
            ShowArea = jd.ContainsKey("ShowArea") && Helper.GetBooleanByJson(jd["ShowArea"]);
            SpawnArea = jd.ContainsKey("SpawnArea") ? Helper.GetFloatByJson(jd["SpawnArea"]) : 0f;
            AreaColor = Color.white;
            if (jd.ContainsKey("AreaColor"))
            {
                // "rrggbb"
                int rgb = System.Convert.ToInt32(Helper.GetStringByJson(jd["AreaColor"]), 16);
                // Convert.ToInt32 with base 16 throws on non-hex text. For example, "ff8000" gives
                // 0xFF8000, which splits into red 255/255=1, green 128/255≈0.502 and blue 0.
                AreaColor = new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f);
            }
        }
    }

    /// <summary>
    /// 生成单位
    /// </summary>
    public class SpawnUnitProperty : SpawnProperty
    {
        public Unit.EUnitType UnitType { get; set; }
        public ECampType UnitCamp { get; set; }
        public string UnitID { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// 所在的波次
        /// </summary>
        public int SpawnAtTimes { get; set; }
        /// <summary>
        /// 上一波清完后等待多久(秒)
        /// </summary>
        public float LastTimesInterval { get; set; }
        public int SpawnNum { get; set; }
        public float SpawnPersistentTime { get; set; }
        /// <summary>
        /// 同一波里每个单位的间隔(秒)
        /// </summary>
        public float SpawnInterval { get; set; }
        public bool UseDirWithPlayer { get; set; }
        public float Yaw { get; set; }
        public string SpawnEffect { get; set; }

        /// <summary>
        /// A new unit spawn point makes one level-1 enemy monster. Intervals, wave and yaw start at
        /// 0.
        /// </summary>
        public SpawnUnitProperty()
        {
            UnitType = Unit.EUnitType.EUT_Monster;
            UnitCamp = ECampType.EFT_Enemy;
            Level = 1;
            SpawnNum = 1;
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // 关卡文件里的单位生成点只作为位置模板,波次用于默认空气墙
            if (jd.ContainsKey("SpawnAtTimes")) SpawnAtTimes = Helper.GetIntByJson(jd["SpawnAtTimes"]);
        }
    }

    /// <summary>
    /// 生成掉落物
    /// </summary>
    public class SpawnerDropProperty : SpawnProperty
    {
        private List<string> mDropObjectID = new List<string>();

        public EDropObjectType DropObjectType { get; set; }
        /// <summary>
        /// The list is created with the object and exposed without a setter, so callers fill it in
        /// place.
        /// </summary>
        public List<string> DropObjectID { get { return mDropObjectID; } }
        public int SpawnAtTimes { get; set; }
        public float LastTimeInterval { get; set; }
        /// <summary>
        /// 波次开始后多久放出(秒)
        /// </summary>
        public float SpawnTime { get; set; }
        public Unit.EUnitType TargetType { get; set; }
    }

    /// <summary>
    /// 生成触发器
    /// </summary>
    public class SpawnTriggerProperty : SpawnProperty
    {
        private ESpawnTriggerType mSpawnTriggerType;
        private TuPoTargetPointProperty mProperty = new TuPoTargetPointProperty();

        /// <summary>
        /// Unlike SpawnType, this setter replaces the target-point property even when the value is
        /// unchanged, which resets TriggerRadius to 0.
        /// </summary>
        public ESpawnTriggerType SpawnTriggerType
        {
            get { return mSpawnTriggerType; }
            set
            {
                mSpawnTriggerType = value;
                switch (value)
                {
                    case ESpawnTriggerType.ESTT_TUPO_TARGETPOINT:
                        mProperty = new TuPoTargetPointProperty();
                        break;
                }
            }
        }

        public TuPoTargetPointProperty Property { get { return mProperty; } }
    }

    /// <summary>
    /// 突破关卡的目标点
    /// </summary>
    public class TuPoTargetPointProperty
    {
        /// <summary>
        /// Spawner compares this with the player's horizontal distance to the spawn position, so
        /// the height difference is ignored.
        /// </summary>
        public float TriggerRadius { get; set; }
    }
}
