/*
 * Keeps the live units, the local player and the set of units that died in the level. CreateUnit
 * builds a unit by type and adds it to the list; Update ticks each unit and removes dead non-local
 * units after DeadRemoveTime. Unit.OnDead calls OnUnitDead to record a type-and-id key that
 * HasDead queries later. Destroy disposes every unit and clears all three pieces of state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 单位管理:创建,更新和移除单位,记录本关死亡的单位
    /// </summary>
    public class UnitManager : Singleton<UnitManager>
    {
        private List<Unit> mUnitList = new List<Unit>();
        private LocalPlayer mLocalPlayer;
        /// <summary>
        /// 本关死过的单位(类型_ID)
        /// </summary>
        private HashSet<string> mDeadHash = new HashSet<string>();

        /// <summary>
        /// 死亡的怪物多久后移除(秒)
        /// </summary>
        private const float DeadRemoveTime = 1.5f;

        public LocalPlayer LocalPlayer { get { return mLocalPlayer; } }
        public List<Unit> UnitList { get { return mUnitList; } }

        /// <summary>
        /// 创建单位;active为false时单位先隐藏,born为false时不播出生动作(复活时自己播)
        /// </summary>
        public Unit CreateUnit(Unit.EUnitType type, ECampType camp, string resID, Vector3 pos, float yaw, long level,
            long star = 1, long superLevel = 0, bool active = true, bool born = true)
        {
            Unit unit = null;
            switch (type)
            {
                case Unit.EUnitType.EUT_Player:
                    // The player's weapon comes from GameDataManager's current weapon; the long
                    // level is cast to int.
                    unit = new Player(type, camp, resID, pos, yaw, (int)level, Singleton<GameDataManager>.Instance.CurWeapon.ResID);
                    break;
                case Unit.EUnitType.EUT_LocalPlayer:
                    mLocalPlayer = new LocalPlayer(resID, pos, yaw, (int)level);
                    unit = mLocalPlayer;
                    break;
                case Unit.EUnitType.EUT_Monster:
                    unit = new Monster(resID, camp, pos, yaw, (int)level);
                    break;
            }
            mUnitList.Add(unit);
            // The unit is hidden after it is fully built, so it is already in the list.
            if (!active)
                unit.UUnit.SetActive(false);
            // Going through ChangeAction lets the unit's OnChangeAction hook react to Born.
            if (born)
                unit.ActionStatus.ChangeAction("Born");
            if (unit == mLocalPlayer)
                mLocalPlayer.RefreshHUD();
            return unit;
        }

        public void DestroyUnit(Unit unit)
        {
            if (unit == null) return;
            // The unit leaves the list and the local player reference before Dispose destroys its
            // object.
            mUnitList.Remove(unit);
            if (unit == mLocalPlayer)
                mLocalPlayer = null;
            unit.Dispose();
        }

        internal void OnUnitDead(Unit unit)
        {
            mDeadHash.Add(unit.UnitType + "_" + unit.ResID);
        }

        /// <summary>
        /// 该类型该ID的单位本关是否死过
        /// </summary>
        public bool HasDead(Unit.EUnitType type, string id)
        {
            return mDeadHash.Contains(type + "_" + id);
        }

        public void Update(float fTick)
        {
            // Iterates over a copy because DestroyUnit removes from mUnitList inside the loop.
            foreach (var unit in mUnitList.ToArray())
            {
                unit.Update(fTick);
                // 死亡的本地玩家留给复活流程移除
                if (unit.IsDead && unit != mLocalPlayer && unit.DeadTime >= DeadRemoveTime)
                {
                    DestroyUnit(unit);
                }
            }
        }

        public void LateUpdate(float fTick)
        {
            foreach (var unit in mUnitList.ToArray())
            {
                unit.LateUpdate(fTick);
            }
        }

        public void Destroy()
        {
            foreach (var unit in mUnitList.ToArray())
            {
                // Disposes directly instead of through DestroyUnit; the list is cleared
                // afterwards.
                unit.Dispose();
            }
            mUnitList.Clear();
            mLocalPlayer = null;
            mDeadHash.Clear();
        }
    }
}
