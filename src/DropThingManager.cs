/*
 * Keeps a list of pooled drop objects that fly from their spawn point to the local player and then
 * apply their reward. AddGold, AddDropItems and AddDropObject each build a DropThing, spawn its
 * object from a named pool and queue it. Update advances every queued drop by the frame time,
 * moving it toward the player's current position; after AbsorbTime it hands the drop to Absorb.
 * Absorb returns the object to its pool and either adds run gold, records a collection and grants
 * a chest, or switches the player to a picked weapon. Destroy returns every still-queued object
 * without granting anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 场景里的掉落物:金币,物品和掉落的武器/宝箱,飞向本地玩家后被吸收
    /// </summary>
    public class DropThingManager : Singleton<DropThingManager>
    {
        /// <summary>
        /// Which field is set decides the reward in Absorb. Gold above zero is checked first, then
        /// a non-null Cell, and only otherwise ObjectID with ObjectType.
        /// </summary>
        private class DropThing
        {
            public int Gold;
            public ItemMapCell Cell;
            public EDropObjectType ObjectType;
            public string ObjectID;
            public string PoolName;
            public GameObject Obj;
            public Vector3 StartPos;
            /// <summary>
            /// Seconds this drop has been flying. It grows only on frames where Update finds a
            /// living local player, so drops pause while the player is missing or dead.
            /// </summary>
            public float Time;
        }

        private List<DropThing> mDropList = new List<DropThing>();

        /// <summary>
        /// 飞向玩家的时间(秒)
        /// </summary>
        private const float AbsorbTime = 0.5f;

        /// <summary>
        /// 还有掉落物在飞向玩家
        /// </summary>
        public bool AbsorbedDropThings()
        {
            return mDropList.Count > 0;
        }

        public void AddGold(int gold, Vector3 pos)
        {
            if (gold <= 0) return;
            DropThing thing = new DropThing();
            thing.Gold = gold;
            Add(thing, "DropGold", pos);
        }

        public void AddDropItems(List<ItemMapCell> items, Vector3 pos)
        {
            // Queues one drop per cell, all starting at the same position. An empty list queues
            // nothing.
            foreach (var cell in items)
            {
                DropThing thing = new DropThing();
                thing.Cell = cell;
                Add(thing, "ItemDrop", pos);
            }
        }

        /// <summary>
        /// 生成器放出的武器或宝箱,从ID列表里随机一个
        /// </summary>
        public void AddDropObject(EDropObjectType type, List<string> ids, Vector3 pos)
        {
            if (ids.Count == 0) return;
            DropThing thing = new DropThing();
            thing.ObjectType = type;
            // Random.Range with int bounds excludes the upper one, so with three ids the index is
            // 0, 1 or 2.
            thing.ObjectID = ids[Random.Range(0, ids.Count)];
            Add(thing, type == EDropObjectType.EDOT_BaoXiang ? "DropBox" : "ItemDrop", pos);
        }

        private void Add(DropThing thing, string poolName, Vector3 pos)
        {
            // The pool name is kept so that Absorb and Destroy return the object to the pool it
            // came from.
            thing.PoolName = poolName;
            thing.StartPos = pos;
            thing.Obj = Singleton<ObjectPoolManager>.Instance.GetPool(poolName).Spawn(pos);
            mDropList.Add(thing);
        }

        public void Update(float fTick)
        {
            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
            if (lp == null || lp.IsDead) return;
            // Iterates a copy because absorbed drops are removed from mDropList inside the loop.
            foreach (var thing in mDropList.ToArray())
            {
                thing.Time += fTick;
                // The target is re-read each frame, so a moving player is followed. For example,
                // with fTick 0.1, after three frames Time is 0.3 and t is 0.6, so the drop sits
                // 60% of the way from StartPos. Lerp clamps t at 1.
                if (thing.Obj != null)
                    thing.Obj.transform.position = Vector3.Lerp(thing.StartPos, lp.Position, thing.Time / AbsorbTime);
                if (thing.Time >= AbsorbTime)
                {
                    mDropList.Remove(thing);
                    Absorb(thing, lp);
                }
            }
        }

        private void Absorb(DropThing thing, LocalPlayer lp)
        {
            if (thing.Obj != null)
                Singleton<ObjectPoolManager>.Instance.GetPool(thing.PoolName).Unspawn(thing.Obj);

            if (thing.Gold > 0)
            {
                AddRunGold(lp, thing.Gold);
            }
            else if (thing.Cell != null)
            {
                // A cell of any other data type is absorbed here without granting anything.
                if (thing.Cell.type == DataType.Gold)
                    AddRunGold(lp, (int)thing.Cell.number);
            }
            else
            {
                // 寻宝关卡收集物品
                VictoryOfXunBao xunbao = Singleton<LevelManager>.Instance.CurGameResult as VictoryOfXunBao;
                // The collection is counted before the table lookup, so it is recorded even when
                // the id has no ITEM_MAP row.
                if (xunbao != null)
                    xunbao.AddCollection(thing.ObjectID, 1);

                Deploy.ITEM_MAP item = DataContainer<string, Deploy.ITEM_MAP>.Instance[thing.ObjectID];
                if (item == null) return;
                // Chests go into the saved data through AddItemMap. Any other object is treated as
                // a weapon and switched to for this level.
                if (thing.ObjectType == EDropObjectType.EDOT_BaoXiang)
                {
                    Singleton<GameDataManager>.Instance.AddItemMap(thing.ObjectID, 1);
                }
                else
                {
                    // 拾取武器在本关使用,同时提示购买
                    lp.SwitchWeapon(item.BagItemResID, Unit.ESwitchWeaponType.ESWT_Pickup, 1, 0, 1);
                    if (Window<WndCombat>.Exist)
                        Window<WndCombat>.Instance.ShowBuyWeapon(thing.ObjectID);
                }
            }
        }

        /// <summary>
        /// 本关的金币记在本地玩家身上,并显示在战斗界面;无尽模式里也计入金币任务
        /// </summary>
        private void AddRunGold(LocalPlayer lp, int gold)
        {
            lp.Attrib.CurGold += gold;
            // In the ELT_WuJin level type, the same amount also advances the gold task's progress.
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
                Singleton<GameDataManager>.Instance.GoldTask.CurrentDegree += (uint)gold;
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.AddDropGoldNum(lp.Attrib.CurGold);
        }

        public void Destroy()
        {
            // Queued drops are returned to their pools but are not absorbed, so their rewards are
            // not granted.
            foreach (var thing in mDropList)
            {
                if (thing.Obj != null)
                    Singleton<ObjectPoolManager>.Instance.GetPool(thing.PoolName).Unspawn(thing.Obj);
            }
            mDropList.Clear();
        }
    }
}
