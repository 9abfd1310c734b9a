/*
 * Runs one game level inside the LevelManager singleton, from its configuration to the final
 * settlement. Load parses a level JSON file into camera values, preload lists and spawner data,
 * then starts an asynchronous scene load. LoadByExcel first fixes the level type and win settings
 * from an Outline row and then calls Load. InitSpawner turns the spawner data and the WuJin or
 * levels table rows into registered spawners, starts the background music and creates the
 * GameResult checker that fits the level type. BuildUnitHash walks the registered spawners and
 * their actions to size object pools, and Update drives time, spawning and the handling of win,
 * loss or player death until Destroy resets the shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeVia.Data;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 关卡管理器
    /// </summary>
    public sealed class LevelManager : Singleton<LevelManager>
    {
        #region Fields
        /// <summary>
        /// SpawnData array from the first Scene entry of the level file. Load sets it, InitSpawner
        /// builds one Spawner from each entry and then clears it, and Destroy clears it again if it
        /// is still set.
        /// </summary>
        private LitJson.JsonData mSpawnerDatas = null;
        /// <summary>
        /// 为了兼容于List<文件名>的格式,由当前的文件中获取BGM列表
        /// </summary>
        private string mLevelBGM = null;
        /// <summary>
        /// Camera values read by Load from the first Scene entry and exposed read-only through
        /// Zoom, Pitch and Yaw.
        /// </summary>
        private float mZoom = 0;
        private float mPitch = 0;
        private float mYaw = 0;
        /// <summary>
        /// Change this only through LevelType, because its setter swaps mCurGameResultProperty for
        /// the matching win-condition class, and both LoadByExcel and InitSpawner depend on that
        /// pairing.
        /// </summary>
        private ELevelType mLevelType = ELevelType.ELT_None;
        /// <summary>
        /// Win/loss checker that InitSpawner creates from mLevelType. It stays null until then,
        /// which keeps Update idle, and Destroy disposes it and sets it back to null.
        /// </summary>
        private GameResult mGameResult = null;
        /// <summary>
        /// Settings for the current win condition. It starts as the base type to match ELT_None, is
        /// filled either by LoadByExcel or by Deserialize in Load, and is handed to the GameResult
        /// constructor in InitSpawner.
        /// </summary>
        private GameResultProperty mCurGameResultProperty = new GameResultProperty();
        /// <summary>
        /// Number of BuildLoopSpawn calls since the last Destroy. AddSpawnerOfWuJin adds mRound * 6
        /// to the area id, so each round registers its spawners under new ids.
        /// </summary>
        private int mRound = 0;

        /// <summary>
        /// Seconds of play. Update advances it only while the result is Continue and mCanUpdate is
        /// true, and InitSpawner resets it to zero.
        /// </summary>
        private float mCurPlayingTime;
        private int mCurIntegral = 0;
        /// <summary>
        /// Highest spawn-times value reported to UpdateSpawnTimes in a Challenge level. It is sent
        /// with the settlement message in GameWin and GameLose.
        /// </summary>
        private int mMaxSpawnTimes = 0;
        private int mCurKills = 0;
        /// <summary>
        /// Position in the player's PlayerKills list of the next kill milestone that
        /// AddMonsterPoint waits for.
        /// </summary>
        private int mCurKillsIndex = 0;
        /// <summary>
        /// Level number used to pick rows of the levels table, and in analytics and achievements.
        /// LoadByExcel sets it; a level typed by its own file takes the file's LevelID, or 0 when
        /// the file has none.
        /// </summary>
        private int mLevelID = 0;
        /// <summary>
        /// Running monster count, changed only by AddLevelMonster and compared against 15 to switch
        /// the bomb button effect.
        /// </summary>
        private int mMonsterNum = 0;

        /// <summary>
        /// <prefab名称,数量>,考虑最多保留6个活动中的单位
        /// </summary>
        private Dictionary<string, int> mPrefabNumHash = new Dictionary<string, int>();
        /// <summary>
        /// 创建类型或技能的单位的表现都会用到的特效
        /// </summary>
        private List<string> mEffectList = new List<string>();
        /// <summary>
        /// 特效预设的缓存池大小
        /// </summary>
        private Dictionary<string, int> mEffectNum = new Dictionary<string, int>();
        /// <summary>
        /// Pool size given to an effect when it is first recorded. Entity effects and models pass
        /// their emit count instead.
        /// </summary>
        private int mEffectDefaultNum = 3;
        /// <summary>
        /// 保存会用到的声音用于预加载
        /// </summary>
        private List<string> mSoundList = new List<string>();

        /// <summary>
        /// Monster entries keyed by ID and level, each with a count. They come from the file's
        /// SpawnMonster list and from merges in PreHandleDrop, and are emptied at the end of
        /// BuildUnitHash and in Destroy.
        /// </summary>
        private List<SpawnMonsterInfo> mSpawnMonsterList = new List<SpawnMonsterInfo>();
        /// <summary>
        /// Unit spawners from the level file, keyed by SpawnerID. They are not registered with
        /// SpawnerManager; the generated spawners copy their position and area from them, and
        /// Destroy calls Destroy on each.
        /// </summary>
        private Dictionary<int, Spawner> mSpawnDynamicHash = new Dictionary<int, Spawner>();
        /// <summary>
        /// WuJin rows whose Loop is 1. BuildLoopSpawn adds their spawners again for each new round.
        /// </summary>
        private List<BeldeVia.Deploy.LEVEL_WUJIN> mInfiniteList = new List<BeldeVia.Deploy.LEVEL_WUJIN>();
        /// <summary>
        /// When false, Update stops advancing the play time and SpawnerManager but keeps updating
        /// the GameResult.
        /// </summary>
        private bool mCanUpdate = true;

        /// <summary>
        /// Six yaw choices in 30 degree steps. Each generated unit spawner picks one of them at
        /// random.
        /// </summary>
        private static readonly float[] S_YawList = new float[] { 0f, 30f, 60f, 90f, 120f, 150f };
        #endregion

        #region Property
        public float Zoom { get { return this.mZoom; } }
        public float Pitch { get { return this.mPitch; } }
        public float Yaw { get { return this.mYaw; } }

        public ELevelType LevelType
        {
            get { return mLevelType; }
            set
            {
                // Only a real change rebuilds the property object. Assigning the current type
                // keeps the existing instance and its values, and it is already of the class the
                // casts in LoadByExcel expect.
                if (!this.mLevelType.Equals(value))
                {
                    this.mLevelType = value;
                    // ELT_Common, ELT_Teach and ELT_WuJin share the target-dead settings, and
                    // ELT_Boss and ELT_BossChallenge share the boss-dead ones. A type with no case
                    // here keeps the previous object.
                    switch (mLevelType)
                    {
                        case ELevelType.ELT_None:
                            this.mCurGameResultProperty = new GameResultProperty();
                            break;
                        case ELevelType.ELT_Boss:
                            this.mCurGameResultProperty = new VictoryBossDeadProperty();
                            break;

                        case ELevelType.ELT_Common:
                            this.mCurGameResultProperty = new VictoryTargetDeadProperty();
                            break;

                        case ELevelType.ELT_Occupy:
                            this.mCurGameResultProperty = new VictoryOccupySomeTimeProperty();
                            break;
                        case ELevelType.ELT_Teach:
                            this.mCurGameResultProperty = new VictoryTargetDeadProperty();
                            break;
                        case ELevelType.ELT_TuPo:
                            this.mCurGameResultProperty = new VictoryOfTuPoProperty();
                            break;
                        case ELevelType.ELT_TuSha:
                            this.mCurGameResultProperty = new VictoryOfTuShaProperty();
                            break;
                        case ELevelType.ELT_Challenge:
                            this.mCurGameResultProperty = new VictoryOfChallengeProperty();
                            break;
                        case ELevelType.ELT_XunBao:
                            this.mCurGameResultProperty = new VictoryOfXunBaoProperty();
                            break;
                        case ELevelType.ELT_WuJin:
                            this.mCurGameResultProperty = new VictoryTargetDeadProperty();
                            break;
                        case ELevelType.ELT_BossChallenge:
                            this.mCurGameResultProperty = new VictoryBossDeadProperty();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// BuildUnitHash clears this list at its end, so readers must fetch it before then.
        /// Assigning a list replaces the one that Load and PreHandleDrop append to.
        /// </summary>
        public List<SpawnMonsterInfo> SpawnMonsterList
        {
            get { return mSpawnMonsterList; }
            set { mSpawnMonsterList = value; }
        }

        /// <summary>
        /// 当前关卡进行了多久的时间
        /// </summary>
        public float CurPlayingTime
        {
            get { return mCurPlayingTime; }
        }

        public int MaxSpawnTimes { get { return mMaxSpawnTimes; } }
        /// <summary>
        /// 当前积分
        /// </summary>
        public int CurIntegral
        {
            get { return mCurIntegral; }
            set { mCurIntegral = value; }
        }

        public int CurKills { get { return mCurKills; } }

        /// <summary>
        /// 当前关卡的游戏结束状态(外部只有get)
        /// </summary>
        public GameResult CurGameResult { get { return mGameResult; } }
        #endregion

        /// <summary>
        /// Only initializes SpawnerManager; the level data arrives later through Load or
        /// LoadByExcel.
        /// </summary>
        public void Init()
        {
            Singleton<SpawnerManager>.Instance.Init();
        }

        /// <summary>
        /// 预构建该关卡需要的Prefab
        /// </summary>
        public void BuildUnitHash(bool gameplay = true)
        {
            //对所有已知将要用到的特效,音效,Prefab进行预加载对象池
            PreLoadAll();
            //构建用于Prefab实体化的对象池
            PlayerProperty pp = null;
            // Chooses the player's prefab: the teaching role in a teach level, the trial role when
            // level 1000 names one, and the current role otherwise. PreLoadAll applies the same
            // rule when it gathers the local player's actions.
            if (this.LevelType == ELevelType.ELT_Teach)
                pp = Singleton<PropertyManager>.Instance.GetPlayerProperty(Singleton<GameDataManager>.Instance.TeachRole.ResID);
            else if (BeldeVia.Data.Global.LevelID == 1000 && !string.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayRoleID))
                pp = Singleton<PropertyManager>.Instance.GetPlayerProperty(BeldeVia.Data.Global.TryPlayRoleID);
            else
                pp = Singleton<PropertyManager>.Instance.GetPlayerProperty(Singleton<GameDataManager>.Instance.CurRole.ResID);
            // The player gets a pool of one instance. Its prefab never reaches mPrefabNumHash,
            // because local-player spawners leave prefab null in PreLoadAll.
            Singleton<ObjectPoolManager>.Instance.GetPool(pp.Prefab, 1);

            //构建用于特效组合的对象池
            foreach (var item in mEffectList)
            {
                int defaultnum = mEffectDefaultNum;
                // The pool size comes from the mEffectNum lookup; mEffectDefaultNum is only the
                // value set before the lookup runs.
                mEffectNum.TryGetValue(item, out defaultnum);
                Singleton<ObjectPoolManager>.Instance.GetPool(item, defaultnum);
            }

            // Unit prefab pools use the sizes from the file's UnitPrefabNum list, overridden by
            // PreLoadAll's counts for any prefab it finds in spawners.
            foreach (var item in mPrefabNumHash)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool(item.Key, item.Value);
            }

            // Each sound gets a pool of one.
            foreach (var item in mSoundList)
            {
                Singleton<ObjectPoolManager>.Instance.GetPool(item, 1);
            }

            //构建全局单位对象池
            if (gameplay)
            {
                // Shared pickup and head-shot HUD pools, created only when gameplay is true.
                Singleton<ObjectPoolManager>.Instance.GetPool("DropBox", 5);
                Singleton<ObjectPoolManager>.Instance.GetPool("DropGold", 10);
                Singleton<ObjectPoolManager>.Instance.GetPool("ItemDrop", 3);
                Singleton<ObjectPoolManager>.Instance.GetPool("HUD_HeadShot", 5);
            }

            Singleton<HUDTextManager>.Instance.LoadHUDText(10);
            //缓存构建池数据需要的临时缓存
            mPrefabNumHash.Clear();
            // The preload lists are emptied so the next Load does not add to this level's entries.
            mEffectList.Clear();
            mEffectNum.Clear();
            mSoundList.Clear();
            mSpawnMonsterList.Clear();
        }

        /// <summary>
        /// 手动构建用于预加载和完成实体指向的动作，实体，声音，数量信息
        /// </summary>
        private void PreLoadAll()
        {
            // actiongroup and actionlist hold the local player's action group and the named
            // actions to preload from it. monsteractionlist holds whole action groups of other
            // players and monsters, each to be preloaded in full.
            string actiongroup = string.Empty;
            List<string> actionlist = new List<string>();
            List<string> monsteractionlist = new List<string>();
            // For each prefab, a map from '<point key>_<inner key>' to the summed SpawnNum of the
            // spawners under that pair of keys.
            Dictionary<string, Dictionary<string, int>> tempPrifabNumHash = new Dictionary<string, Dictionary<string, int>>();

            foreach (var item in Singleton<SpawnerManager>.Instance.SpawnerPointHash)
            {
                Dictionary<int, List<Spawner>> dic = item.Value.SpawnerHash;
                foreach (var pitem in dic)
                {
                    for (int i = 0; i < pitem.Value.Count; i++)
                    {
                        Spawner bs = pitem.Value[i];
                        string prefab = null;

                        // Only unit spawners carry prefabs; drop, trigger and other spawners are
                        // skipped.
                        if (bs.CurProperty.SpawnType != ESpawnType.EST_Unit)
                        {
                            continue;
                        }

                        SpawnUnitProperty sup = bs.CurProperty.SpawnProperty as SpawnUnitProperty;

                        switch (sup.UnitType)
                        {
                            // Other players have their prefab counted and their whole action group
                            // queued for preloading.
                            case Unit.EUnitType.EUT_Player:
                                PlayerProperty pp_player = Singleton<PropertyManager>.Instance.GetPlayerProperty(sup.UnitID);
                                prefab = pp_player.Prefab;
                                Helper.StringListAdd(monsteractionlist, pp_player.ActionGroup);
                                break;

                            // Monsters are also merged into mSpawnMonsterList by unit ID and
                            // level.
                            case Unit.EUnitType.EUT_Monster:
                                MonsterProperty pp_monster = Singleton<PropertyManager>.Instance.GetMonsterProperty(sup.UnitID);
                                prefab = pp_monster.Prefab;
                                Helper.StringListAdd(monsteractionlist, pp_monster.ActionGroup);
                                PreHandleDrop(sup);
                                break;

                            // The local player's prefab stays null, so once its actions are
                            // gathered, the check below skips effect and pool counting for it.
                            case Unit.EUnitType.EUT_LocalPlayer:
                                PlayerProperty pp_local;
                                if (this.LevelType == ELevelType.ELT_Teach)
                                    pp_local = Singleton<PropertyManager>.Instance.GetPlayerProperty(Singleton<GameDataManager>.Instance.TeachRole.ResID);
                                else if (BeldeVia.Data.Global.LevelID == 1000 && !string.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayRoleID))
                                    pp_local = Singleton<PropertyManager>.Instance.GetPlayerProperty(BeldeVia.Data.Global.TryPlayRoleID);
                                else
                                    pp_local = Singleton<PropertyManager>.Instance.GetPlayerProperty(Singleton<GameDataManager>.Instance.CurRole.ResID);

                                WeaponProperty wp_local;
                                if (this.LevelType == ELevelType.ELT_Teach)
                                    wp_local = Singleton<PropertyManager>.Instance.GetWeaponProperty(Singleton<GameDataManager>.Instance.TeachWeapon.ResID);
                                else if (BeldeVia.Data.Global.LevelID == 1000 && !string.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayWeaponID))
                                    wp_local = Singleton<PropertyManager>.Instance.GetWeaponProperty(BeldeVia.Data.Global.TryPlayWeaponID);
                                else
                                    wp_local = Singleton<PropertyManager>.Instance.GetWeaponProperty(Singleton<GameDataManager>.Instance.CurWeapon.ResID);

                                // The role's StartupStrategicProp names a STRATEGIC_PROP row whose
                                // weapon actions are also preloaded. Indexing the container needs
                                // that key to exist.
                                WeaponProperty wp_prop = Singleton<PropertyManager>.Instance.GetWeaponProperty(DataContainer<string, Deploy.STRATEGIC_PROP>.Instance[pp_local.StartupStrategicProp].WeaponResID);

                                // With several local-player spawners, the last one's group is kept
                                // while the action names accumulate.
                                actiongroup = pp_local.ActionGroup;
                                foreach (var item3 in wp_local.ActionList)
                                {
                                    actionlist.Add(item3);
                                }
                                foreach (var item4 in wp_prop.ActionList)
                                {
                                    actionlist.Add(item4);
                                }
                                // FullScreenBomb is added for every local-player spawner,
                                // alongside the weapon and prop actions.
                                actionlist.Add("FullScreenBomb");
                                break;

                            default:
                                break;
                        }

                        // Spawners without a prefab stop here, so they add neither spawn effects
                        // nor pool counts.
                        if (string.IsNullOrEmpty(prefab)) continue;

                        // Spawn effects are pooled at the default size.
                        Helper.StringListAdd(mEffectList, sup.SpawnEffect);
                        Helper.StringDictionaryAdd(mEffectNum, sup.SpawnEffect, mEffectDefaultNum);

                        Dictionary<string, int> tempBypPointHash = null;
                        if (!tempPrifabNumHash.TryGetValue(prefab, out tempBypPointHash))
                        {
                            tempBypPointHash = new Dictionary<string, int>();
                            tempPrifabNumHash.Add(prefab, tempBypPointHash);
                        }

                        // Spawners are grouped by the outer point key and the inner SpawnerHash
                        // key. For example, point 3 with inner key 1 gives the key '3_1'.
                        string key = string.Format("{0}_{1}", item.Key, pitem.Key);

                        // Spawners of the same prefab under the same key add up. SpawnNum 2 and 3
                        // under '3_1' give 5.
                        if (tempBypPointHash.ContainsKey(key))
                        {
                            tempBypPointHash[key] += sup.SpawnNum;
                        }
                        else
                        {
                            tempBypPointHash.Add(key, sup.SpawnNum);
                        }
                    }
                }
            }

            // A prefab's pool size is its largest key sum, clamped to the range 1..6. With sums 5
            // then 8, result goes to 5 and then to Clamp(8,1,6)=6. If every sum is 0, result stays
            // 0, because 0 is not greater than 0.
            foreach (var item in tempPrifabNumHash)
            {
                int result = 0;
                foreach (var sitem in item.Value)
                {
                    if (sitem.Value > result)
                    {
                        result = Mathf.Clamp(sitem.Value, 1, 6);
                    }
                }

                // Counts computed here replace the file's UnitPrefabNum value for the same prefab.
                if (mPrefabNumHash.ContainsKey(item.Key))
                {
                    mPrefabNumHash[item.Key] = result;
                }
                else
                {
                    mPrefabNumHash.Add(item.Key, result);
                }
            }

            // For the local player's group, only the listed actions are preloaded; for a monster
            // or other-player group, every action is. A group that is in both lists takes the
            // first branch whenever actionlist is non-empty.
            foreach (var item in Singleton<PropertyManager>.Instance.ActionHash)
            {
                if (item.Key == actiongroup && actionlist.Count > 0)
                {
                    foreach (var aitme in actionlist)
                    {
                        Data.Action act;
                        // Listed action names that the group does not contain are skipped without
                        // error.
                        if (item.Value.TryGetValue(aitme, out act))
                        {
                            PreHandleAction(act);
                        }
                    }
                }
                else if (monsteractionlist.Contains(item.Key))
                {
                    foreach (var aitem in item.Value)
                    {
                        PreHandleAction(aitem.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 掉落项的处理,保证TargetType而不是UnitType
        /// </summary>
        /// <param name="sup"></param>
        private void PreHandleDrop(SpawnUnitProperty sup)
        {
            // Entries match on both unit ID and level. An existing entry (m1, level 2, Num 3) plus
            // a spawner for m1 at level 2 spawning 4 becomes Num 7, while m1 at level 3 gets its
            // own entry.
            foreach (var item in mSpawnMonsterList)
            {
                if (item.ID.Equals(sup.UnitID) && item.Level == sup.Level)
                {
                    item.Num += sup.SpawnNum;
                    return;
                }
            }

            SpawnMonsterInfo info = new SpawnMonsterInfo();
            info.ID = sup.UnitID;
            info.Level = sup.Level;
            info.Num = sup.SpawnNum;
            mSpawnMonsterList.Add(info);
        }

        private void PreHandleAction(Data.Action action)
        {
            // Only PlayEffect and PlaySound events add resources; other event types are ignored.
            foreach (var item in action.EventList)
            {
                switch (item.EventType)
                {
                    case EEventType.EET_PlayEffect:
                        EventPlayEffect effect = item.EventData as EventPlayEffect;
                        // With UseRandom set, every candidate effect is pooled, since any one of
                        // them may be played.
                        if (effect.UseRandom)
                        {
                            foreach (var effitem in effect.RandomEffectList)
                            {
                                Helper.StringListAdd(mEffectList, effitem);
                                Helper.StringDictionaryAdd(mEffectNum, effitem, mEffectDefaultNum);
                            }
                        }
                        else
                        {
                            Helper.StringListAdd(mEffectList, effect.EffectName);
                            Helper.StringDictionaryAdd(mEffectNum, effect.EffectName, mEffectDefaultNum);
                        }
                        break;
                    case EEventType.EET_PlaySound:
                        EventPlaySound sound = item.EventData as EventPlaySound;
                        if (sound.IsUsRandom)
                        {
                            // Random sounds are named as the prefix plus an index, inclusive at
                            // both ends. Prefix P with indexes 1 to 3 gives P1, P2 and P3; if
                            // MinRandomIndex is above MaxRandomIndex, nothing is added.
                            for (int i = sound.MinRandomIndex; i <= sound.MaxRandomIndex; i++)
                            {
                                Helper.StringListAdd(mSoundList, sound.SoundPrefix + i);
                            }
                        }
                        else
                        {
                            Helper.StringListAdd(mSoundList, sound.SoundName);
                        }
                        break;
                    default:
                        break;
                }
            }

            //action攻击属性表现相关
            foreach (var item in action.AttackList)
            {
                //effect预处理
                Helper.StringListAdd(mEffectList, item.HitBlockEffect);
                // Block, critical and plain hit effects, plus both random hit-effect lists, are
                // pooled at the default size.
                Helper.StringDictionaryAdd(mEffectNum, item.HitBlockEffect, mEffectDefaultNum);
                Helper.StringListAdd(mEffectList, item.HitCriticalEffect);
                Helper.StringDictionaryAdd(mEffectNum, item.HitCriticalEffect, mEffectDefaultNum);
                Helper.StringListAdd(mEffectList, item.HitEffect);
                Helper.StringDictionaryAdd(mEffectNum, item.HitEffect, mEffectDefaultNum);
                foreach (var effectItem in item.RandomHitEffectListOne)
                {
                    Helper.StringListAdd(mEffectList, effectItem);
                    Helper.StringDictionaryAdd(mEffectNum, effectItem, mEffectDefaultNum);
                }
                foreach (var effectItem in item.RandomHitEffectListTwo)
                {
                    Helper.StringListAdd(mEffectList, effectItem);
                    Helper.StringDictionaryAdd(mEffectNum, effectItem, mEffectDefaultNum);
                }

                //entity预处理
                if (!string.IsNullOrEmpty(item.EntityProperty.Effect))
                {
                    Helper.StringListAdd(mEffectList, item.EntityProperty.Effect);
                    // Entity effects and models use the attack's emit count as their pool size, so
                    // a volley of N entities has N instances to draw on.
                    Helper.StringDictionaryAdd(mEffectNum, item.EntityProperty.Effect, item.EmitProperty.Num);
                }

                string modelPath = string.Empty;
                // Each entity type keeps its model path in its own property class. The as-cast is
                // used without a null check, so EntityType must match the class of the
                // EntityProperty object.
                switch (item.EntityType)
                {
                    case EEntityType.EET_Physical:
                        PhysicalEntityProperty ppro = item.EntityProperty as PhysicalEntityProperty;
                        modelPath = ppro.ModlePrefab;
                        break;
                    case EEntityType.EET_PhysicalExplosion:
                        PhysiclaExplosionEnityProperty pepro = item.EntityProperty as PhysiclaExplosionEnityProperty;
                        modelPath = pepro.ModlePrefab;
                        break;
                    case EEntityType.EET_Trigger:
                        TriggerEntityProperty tpro = item.EntityProperty as TriggerEntityProperty;
                        modelPath = tpro.ModlePrefab;
                        break;
                    case EEntityType.EET_TriggerScope:
                        TriggerScopeProperty tspro = item.EntityProperty as TriggerScopeProperty;
                        modelPath = tspro.ModelPrefab;
                        break;
                    case EEntityType.EET_CleekAttack:
                        CleekEntityProperty clpro = item.EntityProperty as CleekEntityProperty;
                        modelPath = clpro.ModelPrefab;
                        break;
                    case EEntityType.EET_Bounce:
                        BounceEntityProperty bpro = item.EntityProperty as BounceEntityProperty;
                        modelPath = bpro.ModelPrefab;
                        break;
                    default:
                        break;
                }
                // An empty model path means the entity type has no model here, or the type is not
                // listed, so nothing is pooled.
                if (!string.IsNullOrEmpty(modelPath))
                {
                    Helper.StringListAdd(mEffectList, modelPath);
                    Helper.StringDictionaryAdd(mEffectNum, modelPath, item.EmitProperty.Num);
                }

                //sound预处理
                Helper.StringListAdd(mSoundList, item.HitBlockSound);
                Helper.StringListAdd(mSoundList, item.HitCriticalSound);
                Helper.StringListAdd(mSoundList, item.HitSound);
                foreach (var soundItem in item.RandomHitSoundListOne)
                {
                    Helper.StringListAdd(mSoundList, soundItem);
                }
                foreach (var soundItem in item.RandomHitSoundListTwo)
                {
                    Helper.StringListAdd(mSoundList, soundItem);
                }
                // The entity's own sound is added only when one is set; the hit sounds above are
                // passed on as they are.
                if (!string.IsNullOrEmpty(item.EntityProperty.Sound))
                {
                    Helper.StringListAdd(mSoundList, item.EntityProperty.Sound);
                }
            }
        }

        /// <summary>
        /// 装载指定关卡的数据,记录有生成点的数据
        /// </summary>
        /// <param name="levelname">关卡文件名</param>
        /// <param name="callback">切换场景完成后的回调</param>
        public void Load(string levelname, HelperAsynLoading.DelegateOnLoadFinished callback = null)
        {
            // The file is read from GameData/LevelConfig/ plus levelname through ResourceManager
            // and parsed as JSON after trimming. Only the first element of the Scene array is
            // used.
            TextAsset txt = (TextAsset)Singleton<ResourceManager>.Instance.LoadObject(
                "GameData/LevelConfig/" + levelname, typeof(TextAsset));

            LitJson.JsonData alldata = LitJson.JsonMapper.ToObject(txt.ToString().Trim());

            LitJson.JsonData scenedata = alldata["Scene"];

            string sceneName = scenedata[0]["SceneName"].ToString();
            sceneName = sceneName.Substring(13, sceneName.Length - 19);//去掉'Assets/Scenes/','.unity'

            //Background Sound
            this.mLevelBGM = Helper.GetStringByJson(scenedata[0]["LevelBGM"]);

            //Inital Camera Data
            this.mZoom = Helper.GetFloatByJson(scenedata[0]["CameraZoom"]);
            this.mPitch = Helper.GetFloatByJson(scenedata[0]["CameraPitch"]);
            this.mYaw = Helper.GetFloatByJson(scenedata[0]["CameraYaw"]);

            // The file sets the level type and win-condition data only when no type was set
            // beforehand. A level loaded through LoadByExcel therefore keeps its table settings
            // and its mLevelID.
            if (this.LevelType == ELevelType.ELT_None)
            {
                // Enum.Parse throws if the LevelType text is not an ELevelType name. Assigning
                // LevelType first creates the property object that Deserialize then fills.
                this.LevelType = (ELevelType)System.Enum.Parse(typeof(ELevelType), Helper.GetStringByJson(scenedata[0]["LevelType"]));
                this.mCurGameResultProperty.Deserialize(scenedata[0]["GameResultData"]);
                // such a level (a server level) spawns the levels rows of the file's LevelID, if it names one
                mLevelID = scenedata[0].Keys.Contains("LevelID") ? Helper.GetIntByJson(scenedata[0]["LevelID"]) : 0;
            }

            //spawner
            mSpawnerDatas = scenedata[0]["SpawnData"];

            //unitPrefabNum
            LitJson.JsonData unitnums = scenedata[0]["UnitPrefabNum"];
            // Dictionary.Add throws if a PrefabName repeats, or if the name is still there from an
            // earlier Load that was not followed by BuildUnitHash, InitSpawner or Destroy.
            for (int i = 0; i < unitnums.Count; i++)
            {
                string name = Helper.GetStringByJson(unitnums[i]["PrefabName"]);
                int num = Helper.GetIntByJson(unitnums[i]["PrefabNum"]);
                mPrefabNumHash.Add(name, num);
            }

            //unitEffect
            LitJson.JsonData uniteffects = scenedata[0]["UnitEffect"][0];
            // UnitEffect is read as a nested array and only its first inner array is used. Names
            // already in the list are skipped.
            for (int i = 0; i < uniteffects.Count; i++)
            {
                string name = Helper.GetStringByJson(uniteffects[i]);
                if (!mEffectList.Contains(name))
                {
                    mEffectList.Add(name);
                    Helper.StringDictionaryAdd(mEffectNum, name, mEffectDefaultNum);
                }
            }

            //spawnmonster
            LitJson.JsonData monsterList = scenedata[0]["SpawnMonster"];
            // Monster entries from the file are added as they are, without merging; PreHandleDrop
            // merges later entries into them by ID and level.
            for (int i = 0; i < monsterList.Count; i++)
            {
                SpawnMonsterInfo info = new SpawnMonsterInfo();
                info.ID = Helper.GetStringByJson(monsterList[i]["ID"]);
                info.Level = Helper.GetIntByJson(monsterList[i]["Level"]);
                info.Num = Helper.GetIntByJson(monsterList[i]["Num"]);
                mSpawnMonsterList.Add(info);
            }

            //unitSound
            LitJson.JsonData unitsounds = scenedata[0]["UnitSound"][0];
            // Sounds are read from the first inner array of UnitSound, and duplicates are skipped.
            for (int i = 0; i < unitsounds.Count; i++)
            {
                string name = Helper.GetStringByJson(unitsounds[i]);
                if (!mSoundList.Contains(name))
                {
                    mSoundList.Add(name);
                }
            }

            // The scene loads asynchronously and this method returns before it is ready; the
            // callback is passed on to HelperAsynLoading.
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn(sceneName, callback, 0.01f);
        }

        /// <summary>
        /// 加载世界场景,构建除Player以外的Unit
        /// </summary>
        public void LoadByExcel(int levelid, HelperAsynLoading.DelegateOnLoadFinished callback = null)
        {
            // Outline rows are keyed by the level id as a string, and a missing row makes the
            // indexer throw.
            Deploy.Outline item = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[levelid.ToString()];
            // Setting LevelType creates the matching property object, which the as-casts below
            // then fill; every case sets MaxReliveTimes to 0 and copies DelayTime. A QuestType
            // outside 1..7 leaves LevelType unchanged, so if it is still ELT_None, Load reads the
            // type from the file and also overwrites mLevelID.
            switch ((int)item.QuestType)
            {
                //土杀
                case 1: //所需人头（int）| 	镜头延迟（int）|
                    this.LevelType = ELevelType.ELT_TuSha;
                    VictoryOfTuShaProperty tspro = this.mCurGameResultProperty as VictoryOfTuShaProperty;
                    tspro.TotalKill = (int)item.Heads;
                    tspro.MaxReliveTimes = 0;
                    tspro.DelayTime = (float)item.DelayTime;
                    break;
                //土坡
                case 2: //时间|延迟镜头|怪物A|怪物数量|怪物B|怪物数量.....
                    this.LevelType = ELevelType.ELT_TuPo;
                    VictoryOfTuPoProperty tppro = this.mCurGameResultProperty as VictoryOfTuPoProperty;
                    tppro.MaxReliveTimes = 0;
                    tppro.TotalTime = (float)item.TikTime;
                    tppro.DelayTime = (float)item.DelayTime;
                    break;
                //寻宝
                case 3: //集齐数量|延迟镜头|可掉落武器从策划表
                    this.LevelType = ELevelType.ELT_XunBao;
                    VictoryOfXunBaoProperty xbpro = this.mCurGameResultProperty as VictoryOfXunBaoProperty;
                    xbpro.MaxReliveTimes = 0;
                    xbpro.DelayTime = (float)item.DelayTime;
                    xbpro.CollectNum = (int)item.CollectionNum;
                    xbpro.CollectionID = item.CollectionID;
                    break;
                //生存挑战
                case 4: //时间|延迟镜头
                    this.LevelType = ELevelType.ELT_Challenge;
                    VictoryOfChallengeProperty chpro = this.mCurGameResultProperty as VictoryOfChallengeProperty;
                    chpro.SurvivalTime = (float)item.TikTime;
                    chpro.DelayTime = (float)item.DelayTime;
                    chpro.MaxReliveTimes = 0;
                    break;
                //Boss
                case 5: //魔王ID|延迟镜头
                    this.LevelType = ELevelType.ELT_Boss;
                    VictoryBossDeadProperty bosspro = this.mCurGameResultProperty as VictoryBossDeadProperty;
                    bosspro.TargetID = item.TargetID;
                    bosspro.DelayTime = (float)item.DelayTime;
                    bosspro.MaxReliveTimes = 0;
                    break;
                case 6://boss无尽
                    this.LevelType = ELevelType.ELT_WuJin;
                    VictoryTargetDeadProperty wjpor = this.mCurGameResultProperty as VictoryTargetDeadProperty;
                    wjpor.DelayTime = (float)item.DelayTime;
                    wjpor.MaxReliveTimes = 0;
                    wjpor.TargetID = item.TargetID;
                    // Only case 6 sets the target to be a monster.
                    wjpor.TargetType = Unit.EUnitType.EUT_Monster;
                    break;
                case 7:
                    this.LevelType = ELevelType.ELT_BossChallenge;
                    VictoryBossDeadProperty bcpro = this.mCurGameResultProperty as VictoryBossDeadProperty;
                    bcpro.TargetID = item.TargetID;
                    bcpro.DelayTime = (float)item.DelayTime;
                    bcpro.MaxReliveTimes = 0;
                    break;
            }

            // Set before Load, so BuildStandalone can select rows of the levels table by this id.
            mLevelID = levelid;
            this.Load(item.JsonName, callback);
        }

        public void InitSpawner()
        {
            //生成所有角色生成点并作缓存
            List<Spawner> splist = new List<Spawner>();
            // Each SpawnData entry holds its serialized spawner property as the first element of
            // its 'spawner' array.
            for (int i = 0; i < mSpawnerDatas.Count; i++)
            {
                LitJson.JsonData dynamicdata = mSpawnerDatas[i]["spawner"];
                Spawner bsp = new Spawner();
                bsp.Init();
                bsp.CurProperty.Deserialize(dynamicdata[0]);
                splist.Add(bsp);
            }
            // Unit spawners become templates in mSpawnDynamicHash and the other spawners go to
            // SpawnerManager; the air walls are added after that.
            BuildStandalone(splist);
            Singleton<SpawnerManager>.Instance.AddAllAirWall();

            // The BGM field is a comma-separated list and one name is played at random. For
            // 'a,b,c', Random.Range(0, 3) picks index 0, 1 or 2.
            string[] playbgmGroup = mLevelBGM.Split(',');
            if (playbgmGroup != null && playbgmGroup.Length > 0)
            {
                Singleton<AudioManager>.Instance.Play(playbgmGroup[UnityEngine.Random.Range(0, playbgmGroup.Length)], true);
            }

            //根据关卡类型创建游戏检测器
            switch (mLevelType)
            {
                // Each checker class matches the property class that the LevelType setter chose,
                // so the shared mCurGameResultProperty has the type the checker expects. A type
                // with no case leaves mGameResult unchanged.
                case ELevelType.ELT_None:
                    this.mGameResult = new GameResult(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_Common:
                    this.mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_Boss:
                    this.mGameResult = new VictoryBossDead(mLevelType, mCurGameResultProperty);
                    break;

                case ELevelType.ELT_Occupy:
                    this.mGameResult = new VictoryOccupySomeTime(mLevelType, mCurGameResultProperty);
                    break;

                case ELevelType.ELT_Challenge:
                    this.mGameResult = new VictoryOfChallenge(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_Teach:
                    this.mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_TuPo:
                    this.mGameResult = new VictoryOfTuPo(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_TuSha:
                    this.mGameResult = new VictoryOfTuSha(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_XunBao:
                    this.mGameResult = new VictoryOfXunBao(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_WuJin:
                    this.mGameResult = new VictoryTargetDead(mLevelType, mCurGameResultProperty);
                    break;
                case ELevelType.ELT_BossChallenge:
                    this.mGameResult = new VictoryBossDead(mLevelType, mCurGameResultProperty);
                    break;
            }

            // Every type except ELT_Boss hides the boss health bar, ELT_BossChallenge included.
            if (!this.mLevelType.Equals(ELevelType.ELT_Boss))
                Window<WndCombat>.Instance.CloseBossHp();

            // The spawner data and prefab counts are dropped once used, and the time, score,
            // spawn-times and kill counters restart for this level.
            mSpawnerDatas.Clear();
            mPrefabNumHash.Clear();
            mCurPlayingTime = 0;
            mCurIntegral = 0;
            mMaxSpawnTimes = 0;

            mCurKills = 0;
            mCurKillsIndex = 0;

            // The combat-window timer and drop setup are skipped for ELT_None, and teaching levels
            // also skip the ready-window delay.
            if (mLevelType != ELevelType.ELT_None)
            {
                Window<WndCombat>.Instance.InitLevelTime();
                Window<WndCombat>.Instance.InitDropNum();
                if (mLevelType != ELevelType.ELT_Teach)
                    Window<WndReady>.Instance.SetDelayTime(mCurGameResultProperty.DelayTime);
            }
        }

        /// <summary>
        /// 创建动态生成点
        /// </summary>
        public void BuildLoopSpawn()
        {
            // The round is incremented first, so the new spawners get ids offset by the new mRound
            // * 6. In round 1, area 2 becomes id 8.
            ++mRound;
            foreach (var item in mInfiniteList)
            {
                AddSpawnerOfWuJin(mSpawnDynamicHash, item);
            }
        }

        /// <summary>
        /// 创建静态生成点
        /// </summary>
        /// <param name="spawnList"></param>
        public void BuildStandalone(List<Spawner> spawnList)
        {
            // mSpawnDynamicHash.Add throws if two unit spawners share a SpawnerID.
            foreach (var item in spawnList)
            {
                if (item.CurProperty.SpawnType.Equals(ESpawnType.EST_Unit))
                {
                    mSpawnDynamicHash.Add(item.CurProperty.SpawnerID, item);
                }
                else
                {
                    Singleton<SpawnerManager>.Instance.AddSpawner(item);
                }
            }

            // WuJin levels use every LEVEL_WUJIN row. Levels other than teaching use the levels
            // rows whose level equals mLevelID, and teaching levels only apply the default air
            // walls of their unit spawners.
            if (this.LevelType == ELevelType.ELT_WuJin)
            {
                Dictionary<string, BeldeVia.Deploy.LEVEL_WUJIN> levels_wujin = DataContainer<string, BeldeVia.Deploy.LEVEL_WUJIN>.Instance.Items;
                foreach (var item in levels_wujin)
                {
                    AddSpawnerOfWuJin(mSpawnDynamicHash, item.Value);

                    // Rows with Loop 1 are kept, so that BuildLoopSpawn can add their spawners
                    // again in each later round.
                    if (item.Value.Loop == 1)
                    {
                        mInfiniteList.Add(item.Value);
                    }
                }

            }
            else if (this.LevelType != ELevelType.ELT_Teach)
            {
                Dictionary<string, BeldeVia.Deploy.levels> levels_levels = DataContainer<string, BeldeVia.Deploy.levels>.Instance.Items;
                foreach (var item in levels_levels)
                {
                    if ((int)item.Value.level == mLevelID)
                    {
                        AddSpawnerOfLevels(mSpawnDynamicHash, item.Value);
                    }
                }
            }
            else if (LevelType == ELevelType.ELT_Teach)
            {
                PrepareDefaultAirWall(spawnList);
            }
        }

        private void PrepareDefaultAirWall(List<Spawner> spawnList)
        {
            foreach (var item in spawnList)
            {
                // Each unit spawner's default open and closed air walls are attached to its own
                // point, for the round given by SpawnAtTimes. GetSpawnerPointByID must find a
                // point with that SpawnerID.
                if (item.CurProperty.SpawnType.Equals(ESpawnType.EST_Unit))
                {
                    int pointID = item.CurProperty.SpawnerID;
                    int round = (item.CurProperty.SpawnProperty as SpawnUnitProperty).SpawnAtTimes;

                    List<string> openlist = item.CurProperty.DefaultEnableAirWall;
                    foreach (var openitem in openlist)
                    {
                        Singleton<SpawnerManager>.Instance.GetSpawnerPointByID(pointID).AddObstructAirWall(round, openitem,true);
                    }

                    List<string> closelist = item.CurProperty.DefaultDisEnableAirWall;
                    foreach (var closeitem in closelist)
                    {
                        Singleton<SpawnerManager>.Instance.GetSpawnerPointByID(pointID).AddObstructAirWall(round, closeitem,false);
                    }
                }
            }
        }

        private void AddSpawnerOfWuJin(Dictionary<int, Spawner> hash, BeldeVia.Deploy.LEVEL_WUJIN item)
        {
            // Totals of the spawn-point and monster weights, used as the upper bounds of the
            // weighted draws in GetIndex.
            uint maxspawndice = 0;
            uint maxmonsterdice = 0;

            Dictionary<string, Spawner> tempHash = new Dictionary<string, Spawner>();

            foreach (var child in item.SpawnWeightList)
            {
                maxspawndice += child;
            }
            foreach (var child in item.MonsterWeightList)
            {
                maxmonsterdice += child;
            }
            // Each of the Count draws picks a spawn point and a monster by weight. Draws with the
            // same pair share one spawner whose SpawnNum counts them: for Count 4, the draws
            // (3,a), (3,a), (4,b), (3,a) give 3_a with SpawnNum 3 and 4_b with SpawnNum 1.
            for (int i = 0; i < item.Count; i++)
            {
                Spawner csp = null;
                int spawnpointid = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, maxspawndice)]);
                string unitid = item.MonsterList[GetIndex(item.MonsterWeightList, maxmonsterdice)];

                string hashkey = string.Format("{0}_{1}", spawnpointid, unitid);
                if (!tempHash.TryGetValue(hashkey, out csp))
                {
                    csp = new Spawner();
                    csp.Init();

                    csp.CurProperty.SpawnerID = spawnpointid;
                    csp.CurProperty.SpawnType = ESpawnType.EST_Unit;

                    SpawnUnitProperty suprop = csp.CurProperty.SpawnProperty as SpawnUnitProperty;

                    // SpawnType 1 makes friendly local-player units and 2 makes enemy monsters.
                    // Any other value leaves the property's defaults.
                    switch ((int)item.SpawnType)
                    {
                        case 1:
                            suprop.UnitType = Unit.EUnitType.EUT_LocalPlayer;
                            suprop.UnitCamp = ECampType.EFT_Friend;
                            break;
                        case 2:
                            suprop.UnitType = Unit.EUnitType.EUT_Monster;
                            suprop.UnitCamp = ECampType.EFT_Enemy;
                            break;
                    }

                    suprop.UnitID = unitid;
                    suprop.Level = (int)item.Level;
                    suprop.SpawnAtTimes = (int)item.Round;
                    // Table times are in milliseconds, so a LastInterval of 1500 becomes 1.5
                    // seconds; Interval is converted the same way.
                    suprop.LastTimesInterval = (float)item.LastInterval * 0.001f;
                    suprop.SpawnNum = 1;
                    suprop.SpawnPersistentTime = 0;
                    suprop.SpawnInterval = (float)item.Interval * 0.001f;
                    suprop.UseDirWithPlayer = true;
                    suprop.Yaw = S_YawList[UnityEngine.Random.Range(0, S_YawList.Length)];

                    // Position and area are copied from the file's unit spawner with the drawn
                    // point id. hash must contain that id, or the indexer throws.
                    suprop.SpawnPosition = hash[spawnpointid].CurProperty.SpawnProperty.SpawnPosition;
                    suprop.ShowArea = hash[spawnpointid].CurProperty.SpawnProperty.ShowArea;
                    suprop.SpawnArea = hash[spawnpointid].CurProperty.SpawnProperty.SpawnArea;
                    suprop.AreaColor = hash[spawnpointid].CurProperty.SpawnProperty.AreaColor;

                    tempHash.Add(hashkey, csp);
                }
                else
                {
                    SpawnUnitProperty suprop = csp.CurProperty.SpawnProperty as SpawnUnitProperty;
                    ++suprop.SpawnNum;
                }
            }

            // A row with weapons also gets one drop spawner aimed at the local player, placed at a
            // point drawn separately by weight.
            if (item.DropWeapon.Count > 0)
            {
                int spawnpointid = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, maxspawndice)]);

                Spawner csp = null;
                csp = new Spawner();
                csp.Init();

                // The drop spawner is registered under the area id plus the round offset, like the
                // unit spawners below.
                csp.CurProperty.SpawnerID = (int)item.Area + mRound * 6;
                csp.CurProperty.SpawnType = ESpawnType.EST_DropObject;
                SpawnerDropProperty sdp = csp.CurProperty.SpawnProperty as SpawnerDropProperty;
                sdp.DropObjectType = EDropObjectType.EDOT_Weapon;
                sdp.DropObjectID.AddRange(item.DropWeapon);
                sdp.SpawnAtTimes = (int)item.Round;
                sdp.LastTimeInterval = (float)item.LastInterval * 0.001f;
                sdp.SpawnTime = 0;
                sdp.TargetType = Unit.EUnitType.EUT_LocalPlayer;

                sdp.SpawnPosition = hash[spawnpointid].CurProperty.SpawnProperty.SpawnPosition;
                sdp.ShowArea = hash[spawnpointid].CurProperty.SpawnProperty.ShowArea;
                sdp.SpawnArea = hash[spawnpointid].CurProperty.SpawnProperty.SpawnArea;
                sdp.AreaColor = hash[spawnpointid].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(csp);
            }

            // The drawn point id only chose the template. Registration puts every spawner under
            // the area id instead: Area 2 gives id 2 in round 0 and id 8 in round 1.
            foreach (var sitem in tempHash)
            {
                Spawner csp = sitem.Value;
                csp.CurProperty.SpawnerID = (int)item.Area + mRound * 6;
                Singleton<SpawnerManager>.Instance.AddSpawner(csp);
            }

            // Air walls and the area trigger go to the same area id, after this row's spawners
            // have been added under it.
            for (int i = 0; i < item.AirWallOpen.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddObstructAirWall((int)item.Round, item.AirWallOpen[i],true);
            }

            for (int i = 0; i < item.AirWallClose.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddObstructAirWall((int)item.Round, item.AirWallClose[i],false);
            }

            if (!string.IsNullOrEmpty(item.AreaTrigger))
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area + mRound * 6).AddAreaTrigger((int)item.Round, item.AreaTrigger);
            }
        }

        private void AddSpawnerOfLevels(Dictionary<int, Spawner> hash, BeldeVia.Deploy.levels item)
        {
            // Uses the same draw-and-group scheme as AddSpawnerOfWuJin. The differences: spawners
            // come from SpawnerManager.CreateSpawner, SpawnType 3 also spawns monsters, and ids
            // use Area with no round offset.
            uint maxspawndice = 0;
            uint maxmonsterdice = 0;

            Dictionary<string, Spawner> tempHash = new Dictionary<string, Spawner>();

            foreach (var child in item.SpawnWeightList)
            {
                maxspawndice += child;
            }
            foreach (var child in item.MonsterWeightList)
            {
                maxmonsterdice += child;
            }
            for (int i = 0; i < item.Count; i++)
            {
                Spawner csp = null;
                int spawnpointid = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, maxspawndice)]);
                string unitid = item.MonsterList[GetIndex(item.MonsterWeightList, maxmonsterdice)];

                string hashkey = string.Format("{0}_{1}", spawnpointid, unitid);
                if (!tempHash.TryGetValue(hashkey, out csp))
                {
                    csp = Singleton<SpawnerManager>.Instance.CreateSpawner();
                    csp.CurProperty.SpawnerID = spawnpointid;
                    csp.CurProperty.SpawnType = ESpawnType.EST_Unit;
                    SpawnUnitProperty suprop = csp.CurProperty.SpawnProperty as SpawnUnitProperty;
                    switch ((int)item.SpawnType)
                    {
                        case 1:
                            suprop.UnitType = Unit.EUnitType.EUT_LocalPlayer;
                            suprop.UnitCamp = ECampType.EFT_Friend;
                            break;
                        case 2:
                        case 3:
                            suprop.UnitType = Unit.EUnitType.EUT_Monster;
                            suprop.UnitCamp = ECampType.EFT_Enemy;
                            break;
                    }

                    suprop.UnitID = unitid;
                    suprop.Level = (int)item.Level;
                    suprop.SpawnAtTimes = (int)item.Round;
                    suprop.LastTimesInterval = (float)item.LastInterval * 0.001f;
                    suprop.SpawnNum = 1;
                    suprop.SpawnPersistentTime = 0;
                    suprop.SpawnInterval = (float)item.Interval * 0.001f;
                    suprop.UseDirWithPlayer = true;
                    suprop.Yaw = S_YawList[UnityEngine.Random.Range(0, S_YawList.Length)];

                    suprop.SpawnPosition = hash[spawnpointid].CurProperty.SpawnProperty.SpawnPosition;
                    suprop.ShowArea = hash[spawnpointid].CurProperty.SpawnProperty.ShowArea;
                    suprop.SpawnArea = hash[spawnpointid].CurProperty.SpawnProperty.SpawnArea;
                    suprop.AreaColor = hash[spawnpointid].CurProperty.SpawnProperty.AreaColor;

                    tempHash.Add(hashkey, csp);
                }
                else
                {
                    SpawnUnitProperty suprop = csp.CurProperty.SpawnProperty as SpawnUnitProperty;
                    ++suprop.SpawnNum;
                }
            }

            if (item.DropWeapon.Count > 0)
            {
                int spawnpointid = Convert.ToInt32(item.SpawnList[GetIndex(item.SpawnWeightList, maxspawndice)]);
                Spawner csp = Singleton<SpawnerManager>.Instance.CreateSpawner();
                csp.CurProperty.SpawnerID = (int)item.Area;
                csp.CurProperty.SpawnType = ESpawnType.EST_DropObject;
                SpawnerDropProperty sdp = csp.CurProperty.SpawnProperty as SpawnerDropProperty;
                // The drop type follows SpawnType: 2 drops weapons and 3 drops a BaoXiang object,
                // while 1 leaves the default.
                switch ((int)item.SpawnType)
                {
                    case 2://野怪
                        sdp.DropObjectType = EDropObjectType.EDOT_Weapon;
                        break;
                    case 3://宝箱
                        sdp.DropObjectType = EDropObjectType.EDOT_BaoXiang;
                        break;
                }

                sdp.DropObjectID.AddRange(item.DropWeapon);
                sdp.SpawnAtTimes = (int)item.Round;
                sdp.LastTimeInterval = (float)item.LastInterval * 0.001f;
                sdp.SpawnTime = 0;
                sdp.TargetType = Unit.EUnitType.EUT_LocalPlayer;

                sdp.SpawnPosition = hash[spawnpointid].CurProperty.SpawnProperty.SpawnPosition;
                sdp.ShowArea = hash[spawnpointid].CurProperty.SpawnProperty.ShowArea;
                sdp.SpawnArea = hash[spawnpointid].CurProperty.SpawnProperty.SpawnArea;
                sdp.AreaColor = hash[spawnpointid].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(csp);
            }

            //一个区域只允许有一个土坡目标点触发器
            if (item.TargetArea > 0)
            {
                Spawner csp = Singleton<SpawnerManager>.Instance.CreateSpawner();
                // The target-point trigger sits at the first listed spawn point, and TargetArea is
                // its trigger radius.
                int spawnpointid = Convert.ToInt32(item.SpawnList[0]);
                csp.CurProperty.SpawnerID = (int)item.Area;
                csp.CurProperty.SpawnType = ESpawnType.EST_Trigger;
                SpawnTriggerProperty ptp = csp.CurProperty.SpawnProperty as SpawnTriggerProperty;
                ptp.SpawnTriggerType = ESpawnTriggerType.ESTT_TUPO_TARGETPOINT;
                TuPoTargetPointProperty tp = ptp.Property as TuPoTargetPointProperty;
                tp.TriggerRadius = (float)item.TargetArea;

                ptp.SpawnPosition = hash[spawnpointid].CurProperty.SpawnProperty.SpawnPosition;
                ptp.ShowArea = hash[spawnpointid].CurProperty.SpawnProperty.ShowArea;
                ptp.SpawnArea = hash[spawnpointid].CurProperty.SpawnProperty.SpawnArea;
                ptp.AreaColor = hash[spawnpointid].CurProperty.SpawnProperty.AreaColor;

                Singleton<SpawnerManager>.Instance.AddSpawner(csp);
            }

            // Grouped unit spawners are registered under Area before the air walls and the area
            // trigger look that point up.
            foreach (var sitem in tempHash)
            {
                Spawner csp = sitem.Value;
                csp.CurProperty.SpawnerID = (int)item.Area;
                Singleton<SpawnerManager>.Instance.AddSpawner(csp);
            }

            for (int i = 0; i < item.AirWallOpen.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddObstructAirWall((int)item.Round, item.AirWallOpen[i], true);
            }

            for (int i = 0; i < item.AirWallClose.Count; i++)
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddObstructAirWall((int)item.Round, item.AirWallClose[i], false);
            }

            if (!string.IsNullOrEmpty(item.AreaTrigger))
            {
                Singleton<SpawnerManager>.Instance.GetSpawnerPointByID((int)item.Area).AddAreaTrigger((int)item.Round, item.AreaTrigger);
            }
        }

        private int GetIndex(List<uint> list, uint max)
        {
            // Weighted pick: the dice falls in [0, max), and the first index whose running sum
            // exceeds it wins. With weights [2,3,5], max 10 and dice 4, the sums are 2 then 5, so
            // the result is index 1. With max 0 the dice is 0, no sum exceeds it, and index 0 is
            // returned.
            int result = 0;
            uint num = 0;
            uint dice = (uint)UnityEngine.Random.Range(0, (int)max);
            for (int i = 0; i < list.Count; i++)
            {
                num += list[i];
                if (dice < num)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 更新关卡当前信息
        /// </summary>
        /// <param name="fTick"></param>
        public void Update(float fTick)
        {
            // Nothing runs until InitSpawner creates the checker. Once the result leaves Continue,
            // later calls skip the whole body, so each outcome below is handled only on the frame
            // it appears.
            if (this.mGameResult != null && this.mGameResult.CurGameResult.Equals(EGameResultType.EGRT_Continue))
            {
                if (mCanUpdate)
                {
                    mCurPlayingTime += fTick;
                    Singleton<SpawnerManager>.Instance.Update(fTick);
                }

                // The checker still updates while mCanUpdate is false, so a paused level can still
                // end.
                this.mGameResult.Update(fTick);

                switch (this.mGameResult.CurGameResult)
                {
                    // On victory the player becomes invulnerable and the joystick is disabled.
                    // After the dialogue closes, the victory animation plays, the BGM drops to 0.3
                    // and returns to 1 after 9.273 seconds, and GameWin runs 3 seconds later.
                    case EGameResultType.EGRT_Victory:
                        var localplayer = Singleton<UnitManager>.Instance.LocalPlayer;
                        localplayer.ActionStatus.IsGod = true;
                        Singleton<InputManager>.Instance.EnableJoystick = false;
                        Window<WndDialogue>.Instance.ShowDialogue(false, () =>
                        {
                            Window<WndVictory>.Instance.PlayAnim();
                            if (Singleton<AudioManager>.Instance.BgmSource != null)
                            {
                                //播放胜利动画前把背景音调最小化,动画后恢复
                                Singleton<AudioManager>.Instance.BgmSource.volume = 0.3f;
                                Singleton<TimerManager>.Instance.AddTimer(9.273f, false, 0, delegate
                                {
                                    Singleton<AudioManager>.Instance.BgmSource.volume = 1;
                                });
                            }

                            Singleton<AudioManager>.Instance.Play("Audio_Mission_Complete", 3);
                            Singleton<TimerManager>.Instance.AddTimer(3.0f, false, 0, GameWin);
                        });
                        localplayer.VictoryFeatures(true);
                        break;
                    case EGameResultType.EGRT_Lose:
                        this.GameLose();
                        break;
                    case EGameResultType.EGRT_LocalPlayerDead:
                        this.LocalPlaterDead();
                        break;
                }

                if (Window<WndCombat>.Exist)
                {
                    // In Challenge levels the clock turns red and its tweens start once 10 seconds
                    // or less of SurvivalTime remain. With SurvivalTime 120 at 111 seconds, 9
                    // seconds remain, so the clock is red.
                    if (LevelType == ELevelType.ELT_Challenge)
                    {
                        var pro = mCurGameResultProperty as VictoryOfChallengeProperty;
                        if (pro.SurvivalTime - mCurPlayingTime <= 10)
                        {
                            UIHelper.SetUITime(Window<WndCombat>.Instance.LabelMinutes, Window<WndCombat>.Instance.LabelSeconds,
                                Helper.FormatTime(this.mCurPlayingTime), "[ff0000]", "[ff0000]");
                            // A tween is started only while it is disabled, so it is not restarted
                            // every frame.
                            if (!Window<WndCombat>.Instance.TS_Minutes.enabled)
                            {
                                Window<WndCombat>.Instance.TS_Minutes.PlayForward();
                            }

                            if (!Window<WndCombat>.Instance.TS_Seconds.enabled)
                            {
                                Window<WndCombat>.Instance.TS_Seconds.PlayForward();
                            }
                        }
                        else
                        {
                            UIHelper.SetUITime(Window<WndCombat>.Instance.LabelMinutes, Window<WndCombat>.Instance.LabelSeconds,
                                 Helper.FormatTime(this.mCurPlayingTime), "[ffffff]", "[ffffff]");
                        }
                    }
                    else
                    {
                        UIHelper.SetUITime(Window<WndCombat>.Instance.LabelMinutes, Window<WndCombat>.Instance.LabelSeconds,
                             Helper.FormatTime(this.mCurPlayingTime), "[ffffff]", "[ffffff]");
                    }
                }
            }
        }

        public void SetCurGameResult(EGameResultType type)
        {
            // mGameResult must already exist, so this needs InitSpawner first. A value other than
            // Continue is acted on by the next Update.
            this.mGameResult.CurGameResult = type;
        }

        public void Destroy()
        {
            // Resets the counters, the preload lists and the WuJin round, and re-enables updates.
            // It then destroys the template spawners before SpawnerManager's own.
            if (mSpawnerDatas != null) mSpawnerDatas.Clear();
            if (mGameResult != null)
            {
                mGameResult.OnDispose();
                mGameResult = null;
            }

            mCurIntegral = 0;
            mRound = 0;
            mCurKills = 0;
            mCurKillsIndex = 0;
            mPrefabNumHash.Clear();
            mEffectList.Clear();
            mEffectNum.Clear();
            mSoundList.Clear();
            mSpawnMonsterList.Clear();
            mInfiniteList.Clear();

            mCanUpdate = true;

            foreach (var item in mSpawnDynamicHash)
            {
                item.Value.Destroy();
            }
            mSpawnDynamicHash.Clear();

            Singleton<SpawnerManager>.Instance.Destroy();
        }

        public void AddMonsterPoint(int point)
        {
            // In WuJin levels, kills feed the monster and integral tasks; in other levels except
            // teaching, each kill counts toward the daily kill task.
            mCurIntegral += point;
            var levelType = Singleton<LevelManager>.Instance.LevelType;
            if (levelType == ELevelType.ELT_WuJin)
            {
                Singleton<GameDataManager>.Instance.MonsterTask.CurrentDegree++;
                Singleton<GameDataManager>.Instance.IntegralTask.CurrentDegree += (uint)point;
            }
            else if (levelType != ELevelType.ELT_Teach)
            {
                Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_KillMonsterNum, 1);
            }
            mCurKills++;
 
            // Kill-count levels show their tip after every kill.
            if (this.mGameResult is VictoryOfTuSha)
            {
                VictoryOfTuSha victory = this.mGameResult as VictoryOfTuSha;
                victory.ShowTip();
            }

            // A milestone fires only when mCurKills equals PlayerKills[mCurKillsIndex] exactly,
            // and only then does the index move on. With PlayerKills [10, 50], the 10th kill shows
            // '10' plus the localized text, and the next prompt waits for kill 50.
            if (mCurKillsIndex < Singleton<GameDataManager>.Instance.Player.PlayerKills.Count
                && mCurKills == Singleton<GameDataManager>.Instance.Player.PlayerKills[mCurKillsIndex])
            {
                Window<WndCombat>.Instance.SendPromptMassage(CPromptMsg.EPMType.EPM_MonsterKill,
                    Singleton<GameDataManager>.Instance.Player.PlayerKills[mCurKillsIndex] + Localization.Get("1260001"));
                ++mCurKillsIndex;
            }
        }

        public void UpdateSpawnTimes(int times)
        {
            // Keeps the largest value seen, and only in Challenge levels.
            if (mLevelType == ELevelType.ELT_Challenge
                && mMaxSpawnTimes < times)
            {
                mMaxSpawnTimes = times;
            }

            // Once TeachStep reaches 17, nothing further happens. Before that, level 5 sends
            // teaching step 7 when times equals 3.
            if (Singleton<GameDataManager>.Instance.TeachStep >= 17)
                return;
            int leveldID = Global.LevelID;
            switch (leveldID)
            {
                case 5:
                    if (times == 3)
                    {
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg(7);
                    }
                    break;
            }
        }

        /// <summary>
        ///@Arg["Win"]:(bool)
        /// </summary>
        /// <param name="obj"></param>
        public void GameWin(params object[] obj)
        {
            // The settlement message carries Win true plus the time, score and max spawn times;
            // GameLose sends the same keys with Win false.
            Singleton<AudioManager>.Instance.Play("Audio_Account", 1);
            Message mess = new Message("CMD_SETTLEACCOUNT");
            mess.AddArg("Win", true);
            mess.AddArg("Time", mCurPlayingTime);
            mess.AddArg("Integral", mCurIntegral);
            mess.AddArg("MaxSpawnTimes", mMaxSpawnTimes);
            Singleton<MsgManager>.Instance.SendMessage(mess);

            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();

            Singleton<UnitManager>.Instance.LocalPlayer.OnGameVictory();

            //设置教学完成状态
            this.EndTeachStep();
            
            // EndTeachStep runs first. UnLockData ends with UnLockLevel, so the level check in
            // EndTeachStep sees the values from before that call.
            this.UnLockData();

            GoogleAnalyticsV4.getInstance().LogEvent("GameWin", "GameWin_Level_" + mLevelID, "levelid", mLevelID);

            // Achievements 3, 6 and 25 receive the level id, the WuJin score and the kill count;
            // in WuJin levels the score also goes to the leaderboard.
            Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("3", mLevelID);//消灭关卡
            if (mLevelType == ELevelType.ELT_WuJin)
            {
                Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("6", mCurIntegral);//无尽达到积分
                Singleton<GPSManager>.Instance.SendScoreToLeaderboard(mCurIntegral);
            }
            Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("25", mCurKills);//消灭怪物个数
        }

        private void LocalPlaterDead(params object[] obj)
        {
            // Sends CMD_DEAD with no arguments.
            Message msg = new Message("CMD_DEAD");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// @Arg["Win"]:(bool)
        /// </summary>
        /// <param name="obj"></param>
        private void GameLose(params object[] obj)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Account", 1);
            Message mess = new Message("CMD_SETTLEACCOUNT");
            mess.AddArg("Win", false);
            mess.AddArg("Time", mCurPlayingTime);
            mess.AddArg("Integral", mCurIntegral);
            mess.AddArg("MaxSpawnTimes", mMaxSpawnTimes);
            Singleton<MsgManager>.Instance.SendMessage(mess);
        }

        private void UnLockData()
        {
            if (BeldeVia.Data.Global.LevelID == Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex + 1)//当前关是最高通关关
            {
                // Rewards are given only when the current level is the next one to pass: the
                // weapons and roles in its Outline row are unlocked and marked new. UnLockLevel is
                // called in either case.
                BeldeVia.Deploy.Outline item = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[BeldeVia.Data.Global.LevelID.ToString()];
                foreach (var weapon in item.OverLevelWeapons)
                {
                    Singleton<GameDataManager>.Instance.UnLockWeapon(weapon, 1);
                    Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewWeapon, weapon, true);
                }
                foreach (var role in item.OverLevelRoles)
                {
                    Singleton<GameDataManager>.Instance.UnLockRole(role, 1);
                    Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, role, true);
                }
            }

            Singleton<GameDataManager>.Instance.UnLockLevel();
        }

        private void EndTeachStep()
        {
            // Uses the same next-level check as UnLockData. For the listed levels a teaching step
            // end is sent; other levels do nothing.
            if (!(BeldeVia.Data.Global.LevelID == Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex + 1))
            {
                return;
            }

            switch (BeldeVia.Data.Global.LevelID)
            {
                case 1:
                case 2:
                case 4:
                case 5:
                case 6:
                case 9:
                case 10:
                case 15:
                    Singleton<TeachManeger>.Instance.SendStepEndMsg();
                    break;
            }
        }

        /// <summary>
        /// 改变是否允许执行关卡逻辑(动态生成，生成事件检测)
        /// </summary>
        /// <param name="val"></param>
        public void SetCanUpdate(bool val)
        {
            mCanUpdate = val;
        }

        public void AddLevelMonster(int add)
        {
            // add may be negative, and a count below zero is only logged.
            mMonsterNum += add;
            if (mMonsterNum < 0)
            {
                Debug.Log(mMonsterNum);
            }
            
            // Teaching levels never change the bomb button.
            if (this.LevelType == ELevelType.ELT_Teach)
                return;
            // The bomb effect turns on above 15 monsters and off at 15 or fewer, each only when
            // the current state differs. A count of 16 switches it on, and dropping back to 15
            // switches it off.
            if (mMonsterNum > 15
                && Window<WndCombat>.Exist && !Window<WndCombat>.Instance.PropButtonHappenEffect("PropBomb"))
            {
                Window<WndCombat>.Instance.ActivePropButtonEffect("PropBomb", true);
            }

            if (mMonsterNum <= 15
                && Window<WndCombat>.Exist && Window<WndCombat>.Instance.PropButtonHappenEffect("PropBomb"))
            {
                Window<WndCombat>.Instance.ActivePropButtonEffect("PropBomb", false);
            }
        }
    }
}
