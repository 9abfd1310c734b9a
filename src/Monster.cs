/*
 * Monster stats come from the monster property of its ResID, with max HP and attack scaled by
 * level. Each monster adds one to the level manager's monster count when it is made, and takes
 * that one off either at death or at disposal while still alive. Each Update walks it toward the
 * local player and, once it is in range, counts down to its next attack. A boss also turns the
 * combat window's boss info on when it is made and off when it dies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 怪物:走向本地玩家,进入攻击距离后按间隔攻击;死亡时加分,掉落金币和物品
    /// </summary>
    public class Monster : Unit
    {
        private MonsterProperty mProperty;
        private float mAttack;
        private float mAttackTimer;

        public Monster(string resID, ECampType camp, Vector3 pos, float yaw, int level)
            : base(Unit.EUnitType.EUT_Monster, camp, resID, Singleton<PropertyManager>.Instance.GetMonsterProperty(resID).Prefab, pos, yaw, level)
        {
            mProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(resID);
            // 每级成长10%
            float grow = 1f + 0.1f * (Mathf.Max(level, 1) - 1);
            mAttrib.MaxHP = mProperty.MaxHP * grow;
            mAttrib.CurHP = mAttrib.MaxHP;
            mAttack = mProperty.Attack * grow;
            // The first attack comes a full interval after the monster first stands in range,
            // since the timer only runs down in range.
            mAttackTimer = mProperty.AttackInterval;

            Singleton<LevelManager>.Instance.AddLevelMonster(1);
            if (mProperty.IsBoss && Window<WndCombat>.Exist && Singleton<UnitManager>.Instance.LocalPlayer != null)
            {
                Window<WndCombat>.Instance.SetBossInfo(true, Name);
            }
        }

        public MonsterProperty Property { get { return mProperty; } }

        public override string Name
        {
            get { return string.IsNullOrEmpty(mProperty.Name) ? mResID : Localization.Get(mProperty.Name); }
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            if (IsDead || fTick <= 0) return;

            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
            if (lp == null || lp.IsDead || mCamp == lp.Camp) return;

            Vector3 dir = lp.Position - Position;
            // Flattened, so differences in height neither slow the walk nor count toward the
            // attack distance.
            dir.y = 0;
            LookAt(lp.Position);
            float dist = dir.magnitude;
            if (dist > mProperty.AttackDist)
            {
                // Capped so the monster stops right at AttackDist: with speed 4, a tick of 0.5 and
                // 2.5 left beyond range, it moves 2 and then 0.5.
                float step = Mathf.Min(mProperty.MoveSpeed * fTick, dist - mProperty.AttackDist);
                Position += dir / dist * step;
                return;
            }

            mAttackTimer -= fTick;
            if (mAttackTimer <= 0)
            {
                // Reset to the full interval rather than carried over, so any overshoot below zero
                // is lost.
                mAttackTimer = mProperty.AttackInterval;
                mActionStatus.ChangeAction("Attack");
                lp.Hurt(mAttack, this);
            }
        }

        protected override void OnDead(Unit killer)
        {
            base.OnDead(killer);
            Singleton<LevelManager>.Instance.AddMonsterPoint(mProperty.Score);
            Singleton<LevelManager>.Instance.AddLevelMonster(-1);

            Singleton<DropThingManager>.Instance.AddGold(mProperty.Gold, Position);
            List<ItemMapCell> items = Singleton<DropItemManager>.Instance.GetDropItem(mResID, mLevel);
            if (items != null)
            {
                Singleton<DropThingManager>.Instance.AddDropItems(items, Position);
            }

            if (mProperty.IsBoss && Window<WndCombat>.Exist && Singleton<UnitManager>.Instance.LocalPlayer != null)
            {
                Window<WndCombat>.Instance.SetBossInfo(false, Name);
            }
        }

        public override void Dispose()
        {
            // 没有死亡就被移除的怪物也要从数量里减掉
            if (!IsDead)
            {
                Singleton<LevelManager>.Instance.AddLevelMonster(-1);
            }
            base.Dispose();
        }
    }
}
