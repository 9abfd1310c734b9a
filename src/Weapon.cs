/*
 * A Weapon is the runtime weapon held by a Unit. Its constructor looks up the WeaponProperty,
 * creates the model from the prefab or as an empty named object when loading fails, and parents it
 * to the owner. Create picks DoubleGun or Gun by WeaponType. Ammo and damage come from a
 * WeaponDataEntity given through BuildEntity; before that, magazine size is 0, so the weapon
 * counts as infinite and deals 1 damage. UseBullet spends from the clip, FillMagazine moves rounds
 * from the reserve into the clip, and AddTotalBullets tops up the reserve by a percentage.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeldeVia
{
    /// <summary>
    /// 武器:模型挂在持有者身上,记录弹夹和总弹药,伤害取武器的四种攻击之和
    /// </summary>
    public class Weapon
    {
        protected Unit mOwner;
        protected WeaponProperty mAttrib;
        protected GameObject mUObject;
        protected Transform mEmitter;
        protected WeaponDataEntity mEntity;
        protected int mCurBullets;
        protected int mCurTotalBullets;
        protected string mPrincipleMode;

        public Weapon(Unit owner, string id)
        {
            mOwner = owner;
            mAttrib = Singleton<PropertyManager>.Instance.GetWeaponProperty(id);
            GameObject prefab = Singleton<ResourceManager>.Instance.LoadGameObject(mAttrib.Prefab) as GameObject;
            // If the prefab does not load, an empty GameObject named after the prefab stands in,
            // so mUObject is non-null after construction.
            mUObject = prefab != null ? Object.Instantiate<GameObject>(prefab) : new GameObject(mAttrib.Prefab);
            if (owner.UObject != null)
                Helper.AddChild(mUObject, owner.UObject.gameObject);
        }

        /// <summary>
        /// 双枪用DoubleGun,其余用Gun
        /// </summary>
        public static Weapon Create(Unit owner, string id)
        {
            // The property is looked up here and again inside the chosen constructor.
            if (Singleton<PropertyManager>.Instance.GetWeaponProperty(id).WeaponType == WeaponProperty.EWeaponType.EWT_DoubleGun)
                return new DoubleGun(owner, id);
            return new Gun(owner, id);
        }

        public GameObject UObject { get { return mUObject; } }
        public WeaponProperty Attrib { get { return mAttrib; } }
        public WeaponDataEntity Entity { get { return mEntity; } }
        public int CurBullets { get { return mCurBullets; } }
        public int CurTotalBullets { get { return mCurTotalBullets; } }

        /// <summary>
        /// 弹夹容量,0表示无限
        /// </summary>
        public int MagazineBullets
        {
            // Convert.ToInt32 on a uint above int.MaxValue throws OverflowException.
            get { return mEntity == null ? 0 : Convert.ToInt32(mEntity.MagazineBullets); }
        }

        /// <summary>
        /// 最多携带的弹药
        /// </summary>
        public int MaxTotalBullets
        {
            // E.g. MagazineBullets 30 and MaxMagazineNum 4 give 120.
            get { return mEntity == null ? 0 : MagazineBullets * Convert.ToInt32(mEntity.MaxMagazineNum); }
        }

        /// <summary>
        /// 单发伤害
        /// </summary>
        public float Damage
        {
            get
            {
                if (mEntity == null) return 1f;
                // E.g. physical 10, fire 5, ice 0, thunder 0 give 15 per shot; each attack already
                // includes any super-level bonus from the entity.
                return Convert.ToSingle(mEntity.PhysicalAttack) + Convert.ToSingle(mEntity.FireAttack)
                    + Convert.ToSingle(mEntity.IceAttack) + Convert.ToSingle(mEntity.ThunderAttack);
            }
        }

        /// <summary>
        /// Also true before BuildEntity, because MagazineBullets is 0 without an entity.
        /// </summary>
        public bool IsInfinite { get { return MagazineBullets <= 0; } }

        public void BuildEntity(WeaponDataEntity entity)
        {
            mEntity = entity;
            // Resets to a full clip and a full reserve, so to restore saved counts, call
            // SetCurBullets after this, not before.
            mCurBullets = MagazineBullets;
            mCurTotalBullets = MaxTotalBullets;
        }

        public void SetCurBullets(int clip, int total)
        {
            // Neither value is clamped against the magazine size or MaxTotalBullets.
            mCurBullets = clip;
            mCurTotalBullets = total;
        }

        /// <summary>
        /// 开一枪,弹夹空时返回false
        /// </summary>
        public bool UseBullet()
        {
            // An infinite weapon always fires and never touches the counters.
            if (IsInfinite) return true;
            if (mCurBullets <= 0) return false;
            --mCurBullets;
            return true;
        }

        /// <summary>
        /// 从总弹药里补满弹夹
        /// </summary>
        public void FillMagazine()
        {
            // E.g. magazine 30, clip 12, reserve 10: need = min(18, 10) = 10, leaving clip 22 and
            // reserve 0; a clip above magazine size makes need negative and nothing moves.
            int need = Mathf.Min(MagazineBullets - mCurBullets, mCurTotalBullets);
            if (need <= 0) return;
            mCurBullets += need;
            mCurTotalBullets -= need;
        }

        /// <summary>
        /// 按百分比补充总弹药
        /// </summary>
        public void AddTotalBullets(float percent)
        {
            // percent is on a 0–100 scale and the added amount is truncated, then capped; e.g. max
            // 120 at 25 adds 30, and a reserve of 100 ends at 120.
            mCurTotalBullets = Mathf.Min(MaxTotalBullets, mCurTotalBullets + (int)(MaxTotalBullets * percent * 0.01f));
        }

        public virtual void Bind()
        {
            mUObject.SetActive(true);
        }

        public virtual void UnBind()
        {
            mUObject.SetActive(false);
        }

        public void SetPrincipleMode(string mode)
        {
            mPrincipleMode = mode;
        }

        /// <summary>
        /// 展示动作(主城)
        /// </summary>
        public void PlayShowPose(EPlayerSex sex)
        {
            // The sex enum's name is appended to form the action name.
            mOwner.ActionStatus.ChangeAction("ShowPose_" + sex);
        }

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
            // The null check makes a second Dispose skip Destroy; Unity's Object.Destroy takes
            // effect at the end of the frame.
            if (mUObject != null)
            {
                Object.Destroy(mUObject);
                mUObject = null;
            }
            mOwner = null;
        }
    }
}
