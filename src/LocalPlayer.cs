/*
 * Drives the player the local user controls. Combat-button messages from MsgManager arrive in
 * OnMessage, Update counts down the fire, prop, combo and gundam timers, and Fire shoots the
 * locked or nearest enemy with the equipped weapon. Reloading spans several calls: ReloadBullets
 * opens the reload window, Update ticks it, and the window's CMD_ATTACK "AddBullets" message
 * refills the magazine and clears the reloading flag. While a gundam is active, a CarrierAttrib
 * absorbs damage and takes over the health bar until its HP or its time runs out. HUD updates
 * happen only when this is UnitManager's local player and the combat window exists.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 机甲状态的生命(没有机甲时为null)
    /// </summary>
    public class CarrierAttrib
    {
        /// <summary>
        /// CurHp and MaxHp both start at the player's max HP when ChangeGundamBegin runs;
        /// LocalPlayer.Hurt lowers CurHp instead of the player's own HP.
        /// </summary>
        public float CurHp { get; set; }
        public float MaxHp { get; set; }
        /// <summary>
        /// 剩余时间(秒)
        /// </summary>
        public float LeftTime { get; set; }
    }

    /// <summary>
    /// 本地玩家:响应战斗按钮的消息,射击最近的敌人,换弹,使用道具和机甲
    /// </summary>
    public class LocalPlayer : Player
    {
        private RoleDataEntity mEntity;
        private StrategicPropDataEntity mPropEntity;
        private GundamDataEntity mGundamEntity;
        private CarrierAttrib mCAttrib;
        /// <summary>
        /// Seconds until the next shot is allowed; set to the weapon's fire interval on each shot
        /// and counted down every Update, even while the button is up.
        /// </summary>
        private float mFireTimer;
        /// <summary>
        /// True from ReloadBullets until the AddBullets message, a weapon change, death or victory;
        /// it blocks firing and further reloads.
        /// </summary>
        private bool mReloading;
        private bool mVictory;
        /// <summary>
        /// Hit count shown by the combat window; reset to 0 when no hit lands for ComboTime
        /// seconds.
        /// </summary>
        private int mCombos;
        private float mComboTimer;
        /// <summary>
        /// Remaining prop cooldown in seconds; mPropCDTotal holds the full length used for the fill
        /// fraction.
        /// </summary>
        private float mPropCD;
        private float mPropCDTotal;
        /// <summary>
        /// Each teach tip fires once; AddBullet clears mLowBulletTaught again so the ammo tip can
        /// repeat.
        /// </summary>
        private bool mLowHpTaught;
        private bool mLowBulletTaught;
        private GameObject mAttackScope;
        private GameObject mPresentLine;
        /// <summary>
        /// Locked target set by SetPresentEffect; Fire prefers it over the nearest enemy until it
        /// dies or is cleared.
        /// </summary>
        private Unit mPresentTarget;

        /// <summary>
        /// 机甲持续时间(秒)
        /// </summary>
        private const float GundamTime = 20f;
        /// <summary>
        /// 连击中断时间(秒)
        /// </summary>
        private const float ComboTime = 2f;

        /// <summary>
        /// The weapon from ModeWeapon is chosen before the base constructor runs. MaxHP falls back
        /// to 100 when the role's value is zero or less, and the player starts at full HP.
        /// </summary>
        public LocalPlayer(string resID, Vector3 pos, float yaw, int level)
            : base(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, resID, pos, yaw, level, ModeWeapon().ResID)
        {
            mEntity = FindRole(resID);
            mAttrib.MaxHP = Convert.ToSingle(mEntity.MaxHp);
            if (mAttrib.MaxHP <= 0) mAttrib.MaxHP = 100f;
            mAttrib.CurHP = mAttrib.MaxHP;
            mAttrib.MaxSP = 100f;
            mMainWeapon.BuildEntity(ModeWeapon());

            // The gundam entity exists only when the starting strategic prop names a gundam
            // resource.
            mPropEntity = new StrategicPropDataEntity(mProperty.StartupStrategicProp);
            if (!string.IsNullOrEmpty(mPropEntity.GundamResID))
                mGundamEntity = new GundamDataEntity(mPropEntity.GundamResID);

            mAttackScope = new GameObject("AttackScope");
            Helper.AddChild(mAttackScope, mUUnit);
            mAttackScope.SetActive(false);
            mPresentLine = new GameObject("PresentLine");
            Helper.AddChild(mPresentLine, mUUnit);
            mPresentLine.SetActive(false);

            // Dispose unregisters these same five names with the same handler.
            Singleton<MsgManager>.Instance.Register("CMD_SIMPLETAPATTACK", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_LONGATTACKEND", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_DODGE", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_SWITCHWEAPON", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ATTACK", OnMessage);
        }

        /// <summary>
        /// 按模式选武器:教学用教学武器,试玩用试玩武器,否则用当前武器
        /// </summary>
        private static WeaponDataEntity ModeWeapon()
        {
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
                return Singleton<GameDataManager>.Instance.TeachWeapon;
            if (BeldeVia.Data.Global.LevelID == 1000 && !string.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayWeaponID))
                return new WeaponDataEntity(BeldeVia.Data.Global.TryPlayWeaponID);
            return Singleton<GameDataManager>.Instance.CurWeapon;
        }

        /// <summary>
        /// Reuses the teach role in teach levels, or the current role, when its ResID matches; any
        /// other id gets a new RoleDataEntity.
        /// </summary>
        private static RoleDataEntity FindRole(string resID)
        {
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach && gdm.TeachRole != null && gdm.TeachRole.ResID == resID)
                return gdm.TeachRole;
            if (gdm.CurRole != null && gdm.CurRole.ResID == resID)
                return gdm.CurRole;
            return new RoleDataEntity(resID);
        }

        public RoleDataEntity Entity { get { return mEntity; } }
        public StrategicPropDataEntity PropEntity { get { return mPropEntity; } }
        public GundamDataEntity GundamEntity { get { return mGundamEntity; } }
        public CarrierAttrib CAttrib { get { return mCAttrib; } }

        public void OnMessage(Message msg)
        {
            // Dead players ignore all commands.
            if (IsDead) return;
            switch (msg.Name)
            {
                case "CMD_SIMPLETAPATTACK":
                    Fire();
                    break;
                case "CMD_LONGATTACKEND":
                    // Releasing a long press clears the attack-input flag; Update sets it again
                    // while the button is still pressed.
                    mCustomPropertyHash[CustomProperty.sInputAttack].Value = false;
                    break;
                case "CMD_DODGE":
                    mActionStatus.ChangeAction(ActionCommon.Dodge);
                    break;
                case "CMD_SWITCHWEAPON":
                    // Switching to a picked-up weapon counts as using the prop and starts its
                    // cooldown.
                    SwitchWeapon((string)msg.GetArg("ID"), ESwitchWeaponType.ESWT_Pickup, 1, 0, 1);
                    PropUsed();
                    break;
                case "CMD_ATTACK":
                    // Ends the reload started by ReloadBullets and fills the magazine before the
                    // HUD refresh.
                    if ((msg.GetArg("MessageContent") as string) == "AddBullets" && mEquipWeapon != null)
                    {
                        mReloading = false;
                        mEquipWeapon.FillMagazine();
                        RefreshBullets();
                    }
                    break;
            }
        }

        /// <summary>
        /// 加入单位管理后刷新战斗界面
        /// </summary>
        public void RefreshHUD()
        {
            OnHpChanged();
            RefreshBullets();
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.SpProgress = mAttrib.MaxSP > 0 ? mAttrib.CurSP / mAttrib.MaxSP : 0;
        }

        protected override void OnHpChanged()
        {
            // Skipped unless this is the registered local player and the combat window exists;
            // during a gundam the bar shows the carrier's HP instead.
            if (Singleton<UnitManager>.Instance.LocalPlayer != this || !Window<WndCombat>.Exist) return;
            if (mCAttrib != null)
                Window<WndCombat>.Instance.BloodProgress = mCAttrib.CurHp / mCAttrib.MaxHp;
            else
                Window<WndCombat>.Instance.BloodProgress = mAttrib.CurHP / mAttrib.MaxHP;

            // 教学:生命不足时教使用回血道具
            if (!mLowHpTaught && !IsDead && mAttrib.CurHP < mAttrib.MaxHP * 0.3f)
            {
                // Happens only once for this player; e.g. MaxHP 100 and CurHP 29 is below 30, so
                // teach step 3 is sent.
                mLowHpTaught = true;
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(3);
            }
        }

        protected override void OnWeaponChanged()
        {
            // A weapon change cancels any running reload and closes its window.
            mReloading = false;
            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();
            RefreshBullets();
        }

        private void RefreshBullets()
        {
            if (Singleton<UnitManager>.Instance.LocalPlayer != this || !Window<WndCombat>.Exist || mEquipWeapon == null) return;
            Window<WndCombat>.Instance.SetBullets(mEquipWeapon);
            // Reload is offered only for a finite weapon with a part-empty magazine, reserve ammo
            // left and no reload running.
            if (Window<WndCombat>.Instance.Button_Reload != null)
                Window<WndCombat>.Instance.Button_Reload.isEnabled = !mReloading && !mEquipWeapon.IsInfinite
                    && mEquipWeapon.CurBullets < mEquipWeapon.MagazineBullets && mEquipWeapon.CurTotalBullets > 0;

            // 教学:弹药不足时教使用弹药道具
            if (!mLowBulletTaught && !mEquipWeapon.IsInfinite && mEquipWeapon == mMainWeapon
                && mEquipWeapon.CurBullets + mEquipWeapon.CurTotalBullets <= mEquipWeapon.MagazineBullets)
            {
                // E.g. a 30-round magazine with 10 loaded and 20 in reserve gives 30 ≤ 30, so
                // teach step 5 is sent; only the main weapon triggers it.
                mLowBulletTaught = true;
                Singleton<TeachManeger>.Instance.SendStepBeginMsg(5);
            }
        }

        public override void Hurt(float damage, Unit attacker)
        {
            // 机甲状态先扣机甲的生命
            if (mCAttrib != null && !IsDead && !mActionStatus.IsGod && damage > 0)
            {
                // The carrier takes the whole hit, with no overflow to the player: CurHp 10 and
                // damage 25 leave -15, the gundam ends, and the player's HP is unchanged.
                // Invincible actions and zero or negative damage go to the base Hurt.
                mCAttrib.CurHp -= damage;
                if (mCAttrib.CurHp <= 0)
                    EndGundam();
                OnHpChanged();
                return;
            }
            base.Hurt(damage, attacker);
        }

        protected override void OnDead(Unit killer)
        {
            base.OnDead(killer);
            // Clears the attack input and the reload state so no shot or reload carries on after
            // death.
            mCustomPropertyHash[CustomProperty.sInputAttack].Value = false;
            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();
            mReloading = false;
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            if (IsDead) return;

            // mPropCDTotal is at least 1 whenever this runs, because only PropUsed sets mPropCD;
            // e.g. a total of 5 with 2 left shows a 0.4 fill.
            if (mPropCD > 0 && fTick > 0)
            {
                mPropCD -= fTick;
                if (Window<WndCombat>.Exist)
                {
                    Window<WndCombat>.Instance.PropCD.fillAmount = Mathf.Max(mPropCD, 0) / mPropCDTotal;
                    if (mPropCD <= 0)
                        Window<WndCombat>.Instance.PropButton.isEnabled = true;
                }
            }

            if (mCAttrib != null)
            {
                // The gundam ends after GundamTime seconds, even with carrier HP left.
                mCAttrib.LeftTime -= fTick;
                if (mCAttrib.LeftTime <= 0)
                    EndGundam();
            }

            if (mCombos > 0)
            {
                mComboTimer -= fTick;
                if (mComboTimer <= 0)
                {
                    mCombos = 0;
                    if (Window<WndCombat>.Exist) Window<WndCombat>.Instance.Combos(0);
                }
            }

            // 换弹界面由本地玩家驱动
            if (mReloading && Window<WndWeaponReload>.Exist && Window<WndWeaponReload>.Instance.IsVisible)
                Window<WndWeaponReload>.Instance.Update(fTick);

            // 按住攻击键时连续射击
            mFireTimer -= fTick;
            // A zero tick neither fires nor marks input; with the timer already below zero, a held
            // button fires on the first frame.
            if (fTick > 0 && Window<WndCombat>.Exist && Window<WndCombat>.Instance.HasPressedAttack)
            {
                mCustomPropertyHash[CustomProperty.sInputAttack].Value = true;
                if (mFireTimer <= 0)
                    Fire();
            }
        }

        public override void LateUpdate(float fTick)
        {
            // Keeps the game camera on the player after this frame's Update.
            Singleton<InputManager>.Instance.Follow(Position);
        }

        /// <summary>
        /// 开一枪:打锁定的目标或搜索距离内最近的敌人
        /// </summary>
        private void Fire()
        {
            Weapon weapon = mEquipWeapon;
            if (mVictory || mReloading || weapon == null || mFireTimer > 0) return;
            // An empty magazine starts a reload instead of a shot; the fire timer is not reset
            // then.
            if (!weapon.UseBullet())
            {
                ReloadBullets();
                return;
            }
            mFireTimer = weapon.Attrib.FireInterval;
            mActionStatus.ChangeAction("Attack");

            // A live locked target wins over searching; otherwise the nearest enemy within the
            // weapon's search distance is hit, and with none found the bullet is still spent.
            Unit target = mPresentTarget != null && !mPresentTarget.IsDead ? mPresentTarget : FindNearestEnemy(GetSearchDist());
            if (target != null)
            {
                LookAt(target.Position);
                // Damage is the weapon's plus mAttackAdd; each hit raises the combo and restarts
                // its 2-second window.
                target.Hurt(weapon.Damage + mAttackAdd, this);
                mCombos++;
                mComboTimer = ComboTime;
                if (Window<WndCombat>.Exist) Window<WndCombat>.Instance.Combos(mCombos);
            }

            // After the last loaded round, a picked-up weapon with no reserve is dropped;
            // otherwise a reload starts, which ReloadBullets skips when the reserve is empty.
            if (!weapon.IsInfinite && weapon.CurBullets <= 0)
            {
                // 拾取的武器打完就换回自己的武器
                if (weapon == mPickupWeapon && weapon.CurTotalBullets <= 0)
                    DropPickupWeapon();
                else
                    ReloadBullets();
            }
            RefreshBullets();
        }

        private Unit FindNearestEnemy(float dist)
        {
            Unit result = null;
            // Compares squared horizontal distances, so no square root is needed and height is
            // ignored; with <= a later unit at equal distance replaces an earlier one. Units of
            // this player's camp are skipped.
            float best = dist * dist;
            foreach (var unit in Singleton<UnitManager>.Instance.UnitList)
            {
                if (unit.IsDead || unit.Camp == mCamp) continue;
                Vector3 d = unit.Position - Position;
                d.y = 0;
                if (d.sqrMagnitude <= best)
                {
                    best = d.sqrMagnitude;
                    result = unit;
                }
            }
            return result;
        }

        /// <summary>
        /// 开始换弹:打开换弹界面,结束时界面发CMD_ATTACK "AddBullets"
        /// </summary>
        public void ReloadBullets()
        {
            Weapon weapon = mEquipWeapon;
            if (IsDead || mReloading || weapon == null || weapon.IsInfinite) return;
            // Nothing happens when the magazine is full or the reserve is empty.
            if (weapon.CurBullets >= weapon.MagazineBullets || weapon.CurTotalBullets <= 0) return;
            mReloading = true;
            Window<WndWeaponReload>.Instance.Open();
            Window<WndWeaponReload>.Instance.SetTotalTime(weapon.Attrib.ReloadTime);
        }

        /// <summary>
        /// 补充弹药(百分比或发数)
        /// </summary>
        public void AddBullet(Deploy.BulletBagType type, uint value)
        {
            Weapon weapon = mMainWeapon;
            if (weapon == null || weapon.IsInfinite) return;
            // Percent bags pass the value to AddTotalBullets; other bags add rounds to the
            // reserve, capped at MaxTotalBullets, e.g. reserve 50, cap 60 and value 30 give 60.
            // Only the main weapon is refilled, even while a pickup is equipped.
            if (type == Deploy.BulletBagType.EBA_Percent)
                weapon.AddTotalBullets(value);
            else
                weapon.SetCurBullets(weapon.CurBullets, Mathf.Min(weapon.MaxTotalBullets, weapon.CurTotalBullets + (int)value));
            // Re-arms the low-ammo tip and starts a reload if the magazine is empty.
            mLowBulletTaught = false;
            if (weapon.CurBullets <= 0) ReloadBullets();
            RefreshBullets();
        }

        /// <summary>
        /// 道具使用后进入冷却
        /// </summary>
        public void PropUsed()
        {
            mPropCDTotal = Convert.ToSingle(mPropEntity.UseCD);
            // A cooldown of zero or less becomes 1 second, which keeps the fill division in Update
            // from dividing by zero.
            if (mPropCDTotal <= 0) mPropCDTotal = 1f;
            mPropCD = mPropCDTotal;
            if (Window<WndCombat>.Exist)
            {
                Window<WndCombat>.Instance.PropButton.isEnabled = false;
                Window<WndCombat>.Instance.PropCD.fillAmount = 1f;
            }
        }

        /// <summary>
        /// 机甲技能:机甲的全屏轰炸
        /// </summary>
        public void CarrierSkillUsed()
        {
            // Does nothing outside gundam mode; the skill button stays hidden until the next
            // ChangeGundamBegin.
            if (mCAttrib == null) return;
            mActionStatus.ChangeAction(ActionCommon.GundamFullScreenBomb);
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.Button_CarrierSkill.gameObject.SetActive(false);
        }

        public override void OnChangeAction(string name, int arg)
        {
            switch (name)
            {
                case ActionCommon.FullScreenBomb:
                case ActionCommon.GundamFullScreenBomb:
                    // 全屏轰炸:所有敌人受到十倍武器伤害
                    float damage = (mEquipWeapon != null ? mEquipWeapon.Damage : 100f) * 10f;
                    // Without a weapon the base damage is 100, so each enemy takes 1000. The loop
                    // runs over a copy of the unit list, so the list can change while units are
                    // hurt.
                    foreach (var unit in Singleton<UnitManager>.Instance.UnitList.ToArray())
                    {
                        if (!unit.IsDead && unit.Camp != mCamp) unit.Hurt(damage, this);
                    }
                    break;
                case ActionCommon.ChangeGundamBegin:
                    // The carrier gets the player's max HP as both its current and max HP, and
                    // lasts GundamTime seconds.
                    mCAttrib = new CarrierAttrib();
                    mCAttrib.MaxHp = mAttrib.MaxHP;
                    mCAttrib.CurHp = mAttrib.MaxHP;
                    mCAttrib.LeftTime = GundamTime;
                    if (Window<WndCombat>.Exist)
                        Window<WndCombat>.Instance.Button_CarrierSkill.gameObject.SetActive(true);
                    OnHpChanged();
                    break;
                case ActionCommon.Dodge:
                    // 向前翻滚3米
                    Position += mUUnit.transform.rotation * Vector3.forward * 3f;
                    break;
            }
        }

        private void EndGundam()
        {
            // Called when the carrier's HP reaches zero or its time runs out; the health bar
            // switches back to the player's own HP.
            mCAttrib = null;
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.Button_CarrierSkill.gameObject.SetActive(false);
            OnHpChanged();
        }

        public void OnGameVictory()
        {
            mVictory = true;
            mReloading = false;
            mCustomPropertyHash[CustomProperty.sInputAttack].Value = false;
        }

        /// <summary>
        /// 胜利表现:停止攻击并播放胜利动作
        /// </summary>
        public void VictoryFeatures(bool val)
        {
            // Passing false lifts the firing block set by OnGameVictory.
            mVictory = val;
            if (val) mActionStatus.ChangeAction(ActionCommon.Victory);
        }

        public int GetAttackType()
        {
            return mEquipWeapon == null ? (int)EAttack.EAT_Present : mEquipWeapon.Attrib.AttackType;
        }

        public float GetSearchDist()
        {
            return mEquipWeapon == null ? 0 : mEquipWeapon.Attrib.SearchDist;
        }

        public float GetShootDist()
        {
            return mEquipWeapon == null ? 0 : mEquipWeapon.Attrib.ShootDist;
        }

        /// <summary>
        /// 摇杆方向(x,y)按镜头朝向转到世界的水平方向
        /// </summary>
        public Vector3 UIDirToWorldDir(Vector3 dir)
        {
            // Joystick (x,y) maps to world (x,0,y), turned by the level yaw; e.g. yaw 90 turns
            // stick-up (0,1) into +X (1,0,0).
            return Quaternion.Euler(0, Singleton<LevelManager>.Instance.Yaw, 0) * new Vector3(dir.x, 0, dir.y);
        }

        public Vector3 UIDirToLocalDir(Vector3 dir)
        {
            // The same direction, expressed relative to the player's facing.
            return Quaternion.Inverse(mUUnit.transform.rotation) * UIDirToWorldDir(dir);
        }

        public Vector3 WorldDirToCameraDir(Vector3 dir)
        {
            // Inverse of UIDirToWorldDir: undoes the yaw and returns the horizontal (x,z) as
            // (x,y), dropping the height.
            Vector3 d = Quaternion.Euler(0, -Singleton<LevelManager>.Instance.Yaw, 0) * dir;
            return new Vector3(d.x, d.z, 0);
        }

        public void ShowPlayerEquipAttackScope()
        {
            mAttackScope.SetActive(true);
        }

        public void HidePlayerEquipAttackScope()
        {
            mAttackScope.SetActive(false);
        }

        public void ShowPresentLine()
        {
            mPresentLine.SetActive(true);
        }

        public void HidePresentLine()
        {
            mPresentLine.SetActive(false);
        }

        public void SetPresentLineDesPos(Vector3 pos)
        {
            // The line's end point is in the player's local space, since the line is a child of
            // the unit.
            mPresentLine.transform.localPosition = pos;
        }

        public void SetPresentEffect(Unit target)
        {
            mPresentTarget = target;
        }

        public void HidePresentEffet()
        {
            mPresentTarget = null;
        }

        public override void Dispose()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_SIMPLETAPATTACK", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_LONGATTACKEND", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_DODGE", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_SWITCHWEAPON", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ATTACK", OnMessage);
            // A running reload's window is closed as the player goes away.
            if (mReloading && Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();
            base.Dispose();
        }
    }
}
