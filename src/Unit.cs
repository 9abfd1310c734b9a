/*
 * Builds a scene unit and tracks its weapons, health and death. The constructor loads the prefab
 * through ResourceManager, or falls back to an empty object. It then makes sure the object has a
 * collider and a left-hand gun mount, and sets up the action status and the input-attack property.
 * mEquipWeapon always points at whichever weapon was last bound: the main weapon, or a pickup
 * weapon while one is held. Hurt sets CurHP, and a unit whose CurHP reaches 0 switches to the Dead
 * action, reports to UnitManager, and then counts DeadTime in Update until UnitManager removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeldeVia
{
    /// <summary>
    /// 单位的数值:金币,生命,能量
    /// </summary>
    public class UnitAttrib
    {
        public int CurGold { get; set; }
        public float CurHP { get; set; }
        public float MaxHP { get; set; }
        public float CurSP { get; set; }
        public float MaxSP { get; set; }
    }

    /// <summary>
    /// 单位的动作状态:当前动作和无敌
    /// </summary>
    public class UnitActionStatus
    {
        private Unit mOwner;
        private string mCurAction = string.Empty;

        public UnitActionStatus(Unit owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// Hurt checks this flag and ignores all damage while it is set.
        /// </summary>
        public bool IsGod { get; set; }
        public string CurAction { get { return mCurAction; } }

        public void ChangeAction(string name, int arg = 0)
        {
            // The name is stored before the owner is told, so OnChangeAction can already read the
            // new CurAction.
            mCurAction = name;
            mOwner.OnChangeAction(name, arg);
        }
    }

    /// <summary>
    /// 场景中的单位:模型,数值,武器,受伤和死亡
    /// </summary>
    public class Unit
    {
        public enum EUnitType
        {
            EUT_Player,
            EUT_Monster,
            EUT_LocalPlayer,
        }

        public enum ESwitchWeaponType
        {
            ESWT_Normal,
            ESWT_Pickup,
        }

        public enum EAttributeType
        {
            EAT_PhysicalAttack,
            EAT_IceAttack,
            EAT_FireAttack,
            EAT_ThunderAttack,
            EAT_MoveSpeed,
            EAT_PhysicalResistance,
            EAT_CriticalRate,
            EAT_MaxHP,
        }

        protected EUnitType mUnitType;
        protected ECampType mCamp;
        protected string mResID;
        protected int mLevel;
        protected GameObject mUUnit;
        protected Collider mUCollider;
        protected UnitAttrib mAttrib = new UnitAttrib();
        protected UnitActionStatus mActionStatus;
        /// <summary>
        /// 当前使用的武器
        /// </summary>
        protected Weapon mEquipWeapon;
        /// <summary>
        /// 自己的武器(拾取的武器用完后换回)
        /// </summary>
        protected Weapon mMainWeapon;
        /// <summary>
        /// Non-null only while a pickup weapon is held; the main weapon is then unbound but kept
        /// for DropPickupWeapon to rebind.
        /// </summary>
        protected Weapon mPickupWeapon;
        protected List<UEffect> mEffectList = new List<UEffect>();
        /// <summary>
        /// Starts with one entry, sInputAttack set to false, added by the constructor.
        /// </summary>
        protected Dictionary<string, CustomProperty> mCustomPropertyHash = new Dictionary<string, CustomProperty>();
        /// <summary>
        /// Ids of every buff added, in order; the same id added twice is listed twice.
        /// </summary>
        protected List<string> mBuffList = new List<string>();
        /// <summary>
        /// buff加的攻击
        /// </summary>
        protected float mAttackAdd;
        /// <summary>
        /// Seconds since death; reset to 0 by Hurt at the killing blow and grown by Update only
        /// while dead.
        /// </summary>
        protected float mDeadTime;

        public Unit(EUnitType type, ECampType camp, string resID, string prefab, Vector3 pos, float yaw, int level)
        {
            mUnitType = type;
            mCamp = camp;
            mResID = resID;
            mLevel = level;

            // With no prefab nothing is loaded. If the load fails or is not a GameObject, an empty
            // object named after the prefab, or after resID when the prefab is empty, is made
            // instead.
            GameObject res = string.IsNullOrEmpty(prefab) ? null : Singleton<ResourceManager>.Instance.LoadGameObject(prefab) as GameObject;
            mUUnit = res != null ? Object.Instantiate<GameObject>(res) : new GameObject(string.IsNullOrEmpty(prefab) ? resID : prefab);
            mUUnit.transform.position = pos;
            mUUnit.transform.rotation = Quaternion.Euler(0, yaw, 0);
            mUCollider = mUUnit.GetComponent<Collider>();
            // A prefab without a collider gets a capsule 2 high with radius 0.5, so UCollider is
            // never null after construction.
            if (mUCollider == null)
            {
                CapsuleCollider capsule = mUUnit.AddComponent<CapsuleCollider>();
                capsule.height = 2f;
                capsule.radius = 0.5f;
                mUCollider = capsule;
            }
            // 双枪的左手挂点
            if (Helper.Find(mUUnit.transform, "Root_L_Gun", false) == null)
            {
                Helper.AddChild(new GameObject("Root_L_Gun"), mUUnit);
            }

            mActionStatus = new UnitActionStatus(this);
            CustomProperty input = new CustomProperty();
            input.Value = false;
            // The dictionary is new at this point, so Add cannot meet an existing key.
            mCustomPropertyHash.Add(CustomProperty.sInputAttack, input);
        }

        public EUnitType UnitType { get { return mUnitType; } }
        public ECampType Camp { get { return mCamp; } }
        public string ResID { get { return mResID; } }
        public int Level { get { return mLevel; } }
        public GameObject UUnit { get { return mUUnit; } }
        public Transform UObject { get { return mUUnit == null ? null : mUUnit.transform; } }
        public Collider UCollider { get { return mUCollider; } }
        public UnitAttrib Attrib { get { return mAttrib; } }
        public UnitActionStatus ActionStatus { get { return mActionStatus; } }
        public Weapon EquipWeapon { get { return mEquipWeapon; } }
        public Weapon PickupWeapon { get { return mPickupWeapon; } }
        public List<UEffect> EffectList { get { return mEffectList; } }
        public Dictionary<string, CustomProperty> CustomPropertyHash { get { return mCustomPropertyHash; } }
        /// <summary>
        /// CurHP defaults to 0, so a unit whose HP was never set counts as dead, and Heal and Hurt
        /// do nothing to it.
        /// </summary>
        public bool IsDead { get { return mAttrib.CurHP <= 0; } }
        public float DeadTime { get { return mDeadTime; } }

        public Vector3 Position
        {
            get { return mUUnit.transform.position; }
            set { mUUnit.transform.position = value; }
        }

        public virtual string Name { get { return mResID; } }

        public virtual EPlayerSex GetUnitSex()
        {
            return EPlayerSex.EPS_Man;
        }

        /// <summary>
        /// 换成自己的武器
        /// </summary>
        public void SwitchWeapon(string id)
        {
            // The pickup is disposed here only when it is not the equipped weapon, because the
            // equipped weapon is disposed next and must not be disposed twice.
            if (mPickupWeapon != null && mPickupWeapon != mEquipWeapon)
            {
                mPickupWeapon.Dispose();
            }
            mPickupWeapon = null;
            if (mEquipWeapon != null)
            {
                mEquipWeapon.Dispose();
            }
            // The new main weapon is built from default data for the id, with no level or star.
            mMainWeapon = Weapon.Create(this, id);
            mMainWeapon.BuildEntity(new WeaponDataEntity(id));
            mEquipWeapon = mMainWeapon;
            mEquipWeapon.Bind();
            OnWeaponChanged();
        }

        /// <summary>
        /// 换成拾取的武器,自己的武器先收起
        /// </summary>
        public void SwitchWeapon(string id, ESwitchWeaponType type, int level, int superLevel, int star)
        {
            // Any type but pickup goes to the plain overload, and level, superLevel and star are
            // not used.
            if (type != ESwitchWeaponType.ESWT_Pickup)
            {
                SwitchWeapon(id);
                return;
            }
            if (mPickupWeapon != null)
            {
                mPickupWeapon.Dispose();
            }
            // The main weapon is only unbound, not disposed, so DropPickupWeapon can bind it
            // again.
            if (mMainWeapon != null)
            {
                mMainWeapon.UnBind();
            }
            mPickupWeapon = Weapon.Create(this, id);
            // Level and star are raised to at least 1 before the uint cast, so 0 or -3 becomes 1
            // rather than wrapping; superLevel is passed as given.
            mPickupWeapon.BuildEntity(new WeaponDataEntity(id, (uint)Mathf.Max(level, 1), superLevel, (uint)Mathf.Max(star, 1)));
            mEquipWeapon = mPickupWeapon;
            mEquipWeapon.Bind();
            OnWeaponChanged();
        }

        /// <summary>
        /// 拾取的武器用完,换回自己的武器
        /// </summary>
        protected void DropPickupWeapon()
        {
            // Does nothing when no pickup weapon is held.
            if (mPickupWeapon == null) return;
            mPickupWeapon.Dispose();
            mPickupWeapon = null;
            // With no main weapon, nothing is equipped afterwards, but OnWeaponChanged still runs.
            mEquipWeapon = mMainWeapon;
            if (mEquipWeapon != null)
            {
                mEquipWeapon.Bind();
            }
            OnWeaponChanged();
        }

        protected virtual void OnWeaponChanged() { }

        /// <summary>
        /// 加buff:生命类回血,攻击类加到攻击上
        /// </summary>
        public void AddBuff(string id)
        {
            BuffDataEntity buff = new BuffDataEntity(id);
            // TargetVariable is cast to the attribute enum. Move speed, resistance and crit buffs
            // change nothing here but are still recorded, and a value Convert.ToInt32 cannot
            // convert throws before the id is recorded.
            switch ((EAttributeType)Convert.ToInt32(buff.TargetVariable))
            {
                case EAttributeType.EAT_MaxHP:
                    // A max-HP buff heals by AddValue instead of raising MaxHP, so the heal is
                    // capped at the current MaxHP.
                    Heal(buff.AddValue);
                    break;
                case EAttributeType.EAT_PhysicalAttack:
                case EAttributeType.EAT_IceAttack:
                case EAttributeType.EAT_FireAttack:
                case EAttributeType.EAT_ThunderAttack:
                    // All four attack kinds add to the same total, which grows with each buff.
                    mAttackAdd += buff.AddValue;
                    break;
            }
            mBuffList.Add(id);
        }

        public void Heal(float hp)
        {
            if (IsDead) return;
            // For example, with MaxHP 100 and CurHP 90, healing 30 gives 100.
            mAttrib.CurHP = Mathf.Min(mAttrib.MaxHP, mAttrib.CurHP + hp);
            OnHpChanged();
        }

        /// <summary>
        /// 受到伤害,无敌时不受伤
        /// </summary>
        public virtual void Hurt(float damage, Unit attacker)
        {
            // Dead units are skipped, so the death handling below runs at most once per life;
            // damage of 0 or less is ignored.
            if (IsDead || mActionStatus.IsGod || damage <= 0) return;
            // For example, with CurHP 20 and damage 50, CurHP becomes 0 and IsDead turns true.
            mAttrib.CurHP = Mathf.Max(0, mAttrib.CurHP - damage);
            OnHpChanged();
            if (IsDead)
            {
                // DeadTime restarts here so the removal delay counts from this moment; the Dead
                // action is set before OnDead runs.
                mDeadTime = 0;
                mActionStatus.ChangeAction(ActionCommon.Dead);
                OnDead(attacker);
            }
        }

        protected virtual void OnHpChanged() { }

        protected virtual void OnDead(Unit killer)
        {
            // Overrides must call this base method, or the unit is not recorded in UnitManager's
            // dead set.
            Singleton<UnitManager>.Instance.OnUnitDead(this);
        }

        public virtual void OnChangeAction(string name, int arg) { }

        public virtual void Update(float fTick)
        {
            // UnitManager removes a dead non-local unit once this reaches its removal delay.
            if (IsDead) mDeadTime += fTick;
        }

        public virtual void LateUpdate(float fTick) { }

        /// <summary>
        /// 转向目标(只转水平方向)
        /// </summary>
        public void LookAt(Vector3 target)
        {
            Vector3 dir = target - Position;
            // Height is dropped so the unit turns only about the vertical axis.
            dir.y = 0;
            // Targets within 0.01 horizontally, such as one directly above, leave the rotation
            // unchanged, because LookRotation needs a non-zero direction.
            if (dir.sqrMagnitude > 0.0001f)
                mUUnit.transform.rotation = Quaternion.LookRotation(dir);
        }

        public virtual void Dispose()
        {
            // The equipped weapon is always the pickup or the main weapon, so disposing those two
            // covers it; effects go back to UEffectManager before the game object is destroyed.
            if (mPickupWeapon != null)
            {
                mPickupWeapon.Dispose();
                mPickupWeapon = null;
            }
            if (mMainWeapon != null)
            {
                mMainWeapon.Dispose();
                mMainWeapon = null;
            }
            mEquipWeapon = null;
            foreach (var effect in mEffectList)
            {
                if (effect != null) Singleton<UEffectManager>.Instance.DestroyEffect(effect);
            }
            mEffectList.Clear();
            if (mUUnit != null)
            {
                Object.Destroy(mUUnit);
            }
        }
    }
}
