/*
 * Runs one spawn point through a wave. Init creates a default property. Start resets the counters.
 * Update, called each tick, acts by spawn type. IsCleared reports when the spawner no longer holds
 * up the wave. The unit type spawns SpawnNum units spaced by SpawnInterval and tracks the enemies
 * among them. The drop type releases its drops once SpawnTime has passed. The trigger type waits
 * for the living local player to reach the target point, then wins a continuing breakthrough
 * result. Destroy stops updates and drops the property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 生成器:在所在波次开始后按属性生成单位,放出掉落物或开启触发器
    /// </summary>
    public class Spawner
    {
        /// <summary>
        /// This is null until Init runs and again after Destroy. SpawnAtTimes, StartDelay and
        /// Update all dereference it.
        /// </summary>
        private SpawnerProperty mCurProperty;
        private bool mStarted;
        private bool mFinished;
        /// <summary>
        /// The timer counts down between unit spawns and counts up toward SpawnTime for drops.
        /// </summary>
        private float mTimer;
        private int mSpawnedNum;
        /// <summary>
        /// 本生成器生成的敌方单位,全部死亡后本波才算清完
        /// </summary>
        private List<Unit> mUnits = new List<Unit>();

        public SpawnerProperty CurProperty { get { return mCurProperty; } }
        public bool IsStarted { get { return mStarted; } }

        /// <summary>
        /// 所在波次
        /// </summary>
        public int SpawnAtTimes
        {
            get
            {
                // A trigger spawner reports wave 0 and a start delay of 0.
                switch (mCurProperty.SpawnType)
                {
                    case ESpawnType.EST_Unit:
                        return (mCurProperty.SpawnProperty as SpawnUnitProperty).SpawnAtTimes;
                    case ESpawnType.EST_DropObject:
                        return (mCurProperty.SpawnProperty as SpawnerDropProperty).SpawnAtTimes;
                }
                return 0;
            }
        }

        /// <summary>
        /// 上一波清完后到本波开始的等待时间(秒)
        /// </summary>
        public float StartDelay
        {
            get
            {
                switch (mCurProperty.SpawnType)
                {
                    case ESpawnType.EST_Unit:
                        return (mCurProperty.SpawnProperty as SpawnUnitProperty).LastTimesInterval;
                    case ESpawnType.EST_DropObject:
                        return (mCurProperty.SpawnProperty as SpawnerDropProperty).LastTimeInterval;
                }
                return 0;
            }
        }

        /// <summary>
        /// 全部生成完毕且生成的敌人都已死亡
        /// </summary>
        public bool IsCleared
        {
            get
            {
                // Once finished with no tracked units, which covers drops, triggers and
                // friendly-only spawns, this is true.
                if (!mFinished) return false;
                foreach (var unit in mUnits)
                {
                    if (!unit.IsDead) return false;
                }
                return true;
            }
        }

        public void Init()
        {
            mCurProperty = new SpawnerProperty();
        }

        public void Start()
        {
            // Every counter is reset here, so a spawner can be started again for a later wave.
            mStarted = true;
            mFinished = false;
            mTimer = 0;
            mSpawnedNum = 0;
            mUnits.Clear();
            // 触发器开启后不阻挡波次
            if (mCurProperty.SpawnType == ESpawnType.EST_Trigger)
                mFinished = true;
        }

        public void Update(float fTick)
        {
            // Before Start, or after a trigger fires or Destroy runs, Update does nothing.
            if (!mStarted) return;
            switch (mCurProperty.SpawnType)
            {
                case ESpawnType.EST_Unit:
                    UpdateUnit(fTick);
                    break;
                case ESpawnType.EST_DropObject:
                    UpdateDrop(fTick);
                    break;
                case ESpawnType.EST_Trigger:
                    UpdateTrigger();
                    break;
            }
        }

        public void Destroy()
        {
            mStarted = false;
            // Only the tracking list is cleared; the spawned units themselves are left alone.
            mUnits.Clear();
            mCurProperty = null;
        }

        private void UpdateUnit(float fTick)
        {
            if (mFinished) return;
            SpawnUnitProperty sup = mCurProperty.SpawnProperty as SpawnUnitProperty;
            // The timer starts at 0, so the first unit appears on the first Update. For example,
            // with SpawnNum 3, SpawnInterval 2 and ticks of 0.5, units appear at 0.5, 2.0 and 4.0
            // seconds. One long tick, or an interval of 0, can spawn several units in one call.
            mTimer -= fTick;
            while (mSpawnedNum < sup.SpawnNum && mTimer <= 0)
            {
                SpawnOne(sup);
                mSpawnedNum++;
                mTimer += sup.SpawnInterval;
            }
            // A SpawnNum of 0 or less finishes on the first Update without spawning anything.
            if (mSpawnedNum >= sup.SpawnNum)
                mFinished = true;
        }

        private void SpawnOne(SpawnUnitProperty sup)
        {
            // 在生成区域半径内随机一点
            float angle = Random.Range(0f, Mathf.PI * 2f);
            // A radius of 0 puts the unit on the spawn position. The point is kept at the spawn
            // position's height.
            float radius = Random.Range(0f, sup.SpawnArea);
            Vector3 pos = sup.SpawnPosition + new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;

            // A local-player spawn uses the exact spawn position, not the random point, and is
            // never tracked. It still counts toward mSpawnedNum.
            if (sup.UnitType == Unit.EUnitType.EUT_LocalPlayer)
            {
                // 本地玩家只在没有时生成,角色按模式选择
                if (lp != null) return;
                RoleDataEntity role = Singleton<GameDataManager>.Instance.CurRole;
                // The teach level uses the teach role. Level 1000 with a try-play role ID set
                // builds a fresh role from that ID. Otherwise the current role is used.
                if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
                    role = Singleton<GameDataManager>.Instance.TeachRole;
                else if (BeldeVia.Data.Global.LevelID == 1000 && !string.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayRoleID))
                    role = new RoleDataEntity(BeldeVia.Data.Global.TryPlayRoleID);
                Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, role.ResID,
                    sup.SpawnPosition, sup.Yaw, role.CurrentLevel, role.CurrentStarLevel, role.CurrentSuperLevel);
                return;
            }

            float yaw = sup.Yaw;
            if (sup.UseDirWithPlayer && lp != null)
            {
                Vector3 dir = lp.Position - pos;
                // Yaw is the angle from +z toward +x, in degrees, so a player straight along +x
                // gives 90. A near-zero offset keeps the configured yaw.
                if (dir.sqrMagnitude > 0.0001f)
                    yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            }
            Unit unit = Singleton<UnitManager>.Instance.CreateUnit(sup.UnitType, sup.UnitCamp, sup.UnitID, pos, yaw, sup.Level);
            // Only enemies that were actually created are tracked, so friendly units and failed
            // creations never hold the wave open.
            if (unit != null && sup.UnitCamp == ECampType.EFT_Enemy)
                mUnits.Add(unit);
        }

        private void UpdateDrop(float fTick)
        {
            if (mFinished) return;
            SpawnerDropProperty sdp = mCurProperty.SpawnProperty as SpawnerDropProperty;
            mTimer += fTick;
            // A SpawnTime of 0 or less releases the drops on the first Update.
            if (mTimer >= sdp.SpawnTime)
            {
                Singleton<DropThingManager>.Instance.AddDropObject(sdp.DropObjectType, sdp.DropObjectID, sdp.SpawnPosition);
                mFinished = true;
            }
        }

        private void UpdateTrigger()
        {
            SpawnTriggerProperty stp = mCurProperty.SpawnProperty as SpawnTriggerProperty;
            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
            // Without a living local player, the trigger simply waits.
            if (lp == null || lp.IsDead) return;
            switch (stp.SpawnTriggerType)
            {
                case ESpawnTriggerType.ESTT_TUPO_TARGETPOINT:
                    Vector3 d = lp.Position - stp.SpawnPosition;
                    // The height difference is dropped. For example, a player at (3,5,4) and a
                    // point at the origin are 5 apart, which fires with a radius of 5.
                    d.y = 0;
                    if (d.magnitude <= stp.Property.TriggerRadius)
                    {
                        VictoryOfTuPo tupo = Singleton<LevelManager>.Instance.CurGameResult as VictoryOfTuPo;
                        if (tupo != null && tupo.CurGameResult == EGameResultType.EGRT_Continue)
                            tupo.Victory();
                        // Updates stop once the player reaches the point, even when the current
                        // result is not a breakthrough or is no longer continuing.
                        mStarted = false;
                    }
                    break;
            }
        }
    }
}
