/*
 * Drives the in-level combat HUD: it shows health, special-value and ammo readouts, combo counts,
 * the level timer, gold, prompts, boss banners, an arrow toward the next fight spot and
 * weapon-purchase offers, and turns button input into messages or direct calls on the local
 * player. OnOpen looks up the child widgets by name, builds a direction selector over the attack
 * button and registers for the "RefreshAutoPresent" message; OnClose unregisters, destroys effects
 * and the selector, and nulls many references. The GameDataManager AutoPresent flag picks one of
 * two attack input modes. Auto mode times presses with mPressTime against a 0.2 s threshold, and
 * manual mode relies on the selector callbacks and isPresentPressed. The public setters and show
 * methods touch widgets found in OnOpen, so they assume the window has been opened first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SCT = System.Collections.IEnumerator;

namespace BeldeVia
{
    /// <summary>
    /// 战斗截面
    /// </summary>
    public sealed class WndCombat : Window<WndCombat>
    {
        #region Params

        //血条
        private UIProgressBar mBloodBar;
        //需求条
        private UIProgressBar mSpBar;
        //当前弹药数量显示
        private UILabel mCurBullets;
        //当前血量显示
        private UILabel mCurHp;
        //当前需求值显示
        private UILabel mCurSp;
        //当前弹药数量缩小标识
        private TweenScale mBulletTweenScale;

        private TweenPosition mBossTweenPosition;

        private TweenAlpha mBossBloodBGAlpha;

        /// <summary>
        /// Real time since startup when the attack button last went down. HasPressedAttack and the
        /// Button_Attack click both compare it with 0.2 s to tell a tap from a hold in auto mode.
        /// </summary>
        private float mPressTime;

        //连击时候的对象
        private UIWidget mCombos;

        //连击数
        private UILabel mCombosLabel;

        //连击的坐标动画器
        private TweenPosition mCombosTweenPosition;

        //连击的尺寸动画器
        private TweenScale mCombosTweenScale;

        //Boss血条
        private UIWidget mWidgetBossBloodBar;

        //下一战斗地点提示
        private UIWidget mNextTips;
        private UISprite mNextTips_Go;
        private UISprite mNextTips_Arrow;

        //攻击按钮
        private UIButton mAttack;
        /// <summary>
        /// True from the selector's long-press start callback until its release callback, in manual
        /// aiming mode. RefreshAutoPresent clears it on every mode change, so a hold cannot carry
        /// over into the other mode.
        /// </summary>
        private bool isPresentPressed = false;

        //是否可以切换武器
        private bool mCanSwitchWeapon = true;

        //聚新手引导按钮合攻击盒子
        private BoxCollider mColliderAttack;
        /// <summary>
        /// Direction selector over the attack button. OnOpen destroys any previous one and builds a
        /// new one, OnHide forwards to it, OnClose destroys it, and RefreshAutoPresent hides its
        /// window object while auto mode is on.
        /// </summary>
        private ItemSkillBtnDirSelecte mAttack_DirSelecte;

        //翻滚按钮
        private UIButton mRoll;
        //技能按钮
        private UIButton mProp;
        //技能按钮图标
        private UISprite mPropIcon;

        /// <summary>
        /// Cooldown overlay for the prop button. It is only exposed through PropCD, so outside code
        /// drives its display.
        /// </summary>
        private UISprite mPropCD;

        /// <summary>
        /// Effect attached to the prop button in OnOpen. ResetButtonIcon re-activates it and
        /// OnClose hands it back to UEffectManager for destruction.
        /// </summary>
        private UEffect mPropEffect = null;

        private bool mIsPickUp = false;

        private UEffect mPickUpEffect = null;

        private UILabel mLabelMinutes;
        private UILabel mLabelSeconds;
        private TweenScale mTS_Minutes;
        private TweenScale mTS_Seconds;

        /// <summary>
        /// Collected-gold readout. It is reset by InitDropNum and written by AddDropGoldNum, and
        /// the public property can also replace it.
        /// </summary>
        private UILabel mLabelDropGold;

        private UILabel mLabelMessage;
        private UISprite mSpriteMessageBg;
        /// <summary>
        /// Scale tween on the message label. When it finishes, OnTweenFinished removes the current
        /// prompt from CPromptManager, so the tween's end is what advances the prompt queue.
        /// </summary>
        private TweenScale mTweenMessageFinish;

        private UISprite mSpriteBuyWeapon;
        private UIWidget mWidgetBuyWeapon;
        /// <summary>
        /// ITEM_MAP key of the weapon currently offered, stored by ShowBuyWeapon. BuyWeapon,
        /// BuyWeaponSuccess, BuyWeaponGiftSuccess and the Button_BuyGift click all index the item
        /// map with it, so they need an offer to have been shown first.
        /// </summary>
        private string mBuyWeaponItemMapID;
        /// <summary>
        /// Bag item id resolved from the offered ITEM_MAP entry. It is used to build the "_Lock"
        /// PlayerPrefs key and to look up the WEAPON entry for the offer icon.
        /// </summary>
        private string mBuyWeaponBagID;

        private UISprite mCurWeaponSprite;

        private UILabel mLabel_TargetName;
        private UILabel mLabel_TargetValue;
        private TweenScale mTS_TargetValue;

        /// <summary>
        /// Count labels for the three strategy props. Index 0 of PlayerPropNums feeds the health
        /// label, index 1 the bullet label and index 2 the bomb label everywhere in this class.
        /// </summary>
        private UILabel mLabelPropAddHp;
        private UILabel mLabelPropAddBullet;
        private UILabel mLabelPropBomb;
        private UIButton mButtonPropAddHp;
        private UIButton mButtonPropAddBullet;
        private UIButton mButtonPropBomb;
        /// <summary>
        /// Highlight tweens on the three prop buttons. Their enabled flag doubles as the "highlight
        /// is on" state read by PropButtonHappenEffect.
        /// </summary>
        private TweenScale mTweenPropAddHp;
        private TweenScale mTweenPropAddBullet;
        private TweenScale mTweenPropBomb;

        private UIWidget mWidget_BossBorn;
        private UIWidget mWidget_BossDead;
        private UILabel mLabel_BornBossName;
        private UILabel mLabel_DeadBossName;

        /// <summary>
        /// Carrier skill controls. OnOpen hides the button, and outside code reaches these through
        /// the public properties.
        /// </summary>
        private UIButton mButton_CarrierSkill;
        private UISprite mSprite_CarrierSkillIcon;
        private UISprite mSprite_CarrierSkillCD;

        /// <summary>
        /// Reload controls. OnOpen disables the button, and clicking it calls ReloadBullets on the
        /// local player when one exists.
        /// </summary>
        private UIButton mButton_Reload;
        private UISprite mSprite_Reload;
        private UISprite mSprite_ReloadCD;

        /// <summary>
        /// Spawn-dialog controls. Button_OK spawns an enemy monster whose id is read from
        /// mInputID's label at one of the mTestMonsterPoss points; OnOpen hides the button and the
        /// input.
        /// </summary>
        private UIButton button_OK;
        private UIWidget mWidgetDialog;
        private TweenAlpha tweenWidgetDialog;
        private UIInput mInputID;

        private UIButton mButton_Return;

        public UILabel LabelMessage { get { return mLabelMessage; } }
        public float BloodProgress
        {
            get { return mBloodBar.value; }
            set
            {
                mBloodBar.value = value;

                if (Singleton<UnitManager>.Instance.LocalPlayer.CAttrib != null)
                {
                    CurHp = Singleton<UnitManager>.Instance.LocalPlayer.CAttrib.CurHp;
                }
                else
                {
                    CurHp = Singleton<UnitManager>.Instance.LocalPlayer.Attrib.CurHP;
                }
            }
        }

        public float SpProgress
        {
            // As with BloodProgress, the setter moves the bar and then refreshes the text from the
            // player's Attrib.CurSP rather than from the value passed in.
            get { return mSpBar.value; }
            set
            {
                mSpBar.value = value;
                CurSp = Singleton<UnitManager>.Instance.LocalPlayer.Attrib.CurSP;
            }
        }

        public bool HasPressedAttack
        {
            get
            {
                // Auto mode needs three things at once: the button is scaled away from one by its
                // press visual, its state is Pressed, and it has been held at least 0.2 s. For
                // example, pressed at t = 10.0 and polled at 10.15, this gives false; at 10.25 it
                // gives true.
                if (Singleton<GameDataManager>.Instance.AutoPresent)
                {
                    return mAttack.transform.localScale != Vector3.one &&
                           mAttack.state == UIButtonColor.State.Pressed &&
                           Time.realtimeSinceStartup - mPressTime >= 0.2f;
                }
                else
                {
                    // In manual mode a player whose attack type is EAT_Present always reads false
                    // here. Other attack types need an active long press plus a visible selection
                    // point on the selector.
                    if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.GetAttackType() == (int)EAttack.EAT_Present)
                    {
                        return false;
                    }
                    return this.isPresentPressed && mAttack_DirSelecte != null && mAttack_DirSelecte.mSprite_SelectePoint.gameObject.activeInHierarchy;
                }
            }
        }

        /// <summary>
        /// Casts to int, which truncates toward zero, so 57.9 shows "57" and -0.5 shows "0".
        /// </summary>
        public float CurHp { set { mCurHp.text = ((int)value).ToString(); } }

        public float CurSp { set { mCurSp.text = ((int)value).ToString(); } }

        //是否可以切换武器
        public bool CanSwitchWeapon { get { return mCanSwitchWeapon; } set { mCanSwitchWeapon = value; } }

        public UILabel Head { get { return mCurHp; } }

        public UILabel LabelDropGold { get { return mLabelDropGold; } set { mLabelDropGold = value; } }

        public UILabel LabelMinutes { get { return mLabelMinutes; } }
        public UILabel LabelSeconds { get { return mLabelSeconds; } }

        public UIButton RollButton { get { return mRoll; } }

        public UIButton PropButton { get { return mProp; } }

        public UIButton AttackButton { get { return mAttack; } }

        public BoxCollider ColliderAttack { get { return mColliderAttack; } }

        public UISprite PropCD { get { return mPropCD; } }

        public UISprite ReloadCD { get { return mSprite_ReloadCD; } }

        public UEffect PropEffect { get { return mPropEffect; } }

        public TweenScale TS_Minutes { get { return mTS_Minutes; } }
        public TweenScale TS_Seconds { get { return mTS_Seconds; } }

        public TweenScale TS_TargetValue { get { return mTS_TargetValue; } }

        public UIButton Button_CarrierSkill { get { return mButton_CarrierSkill; } }
        public UISprite Sprite_CarrierSkillCD { get { return mSprite_CarrierSkillCD; } }
        public UISprite Sprite_CarrierSkillIcon { get { return mSprite_CarrierSkillIcon; } }

        public UIButton Button_Return { get { return mButton_Return; } }

        public UIButton Button_Reload { get { return mButton_Reload; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// 设置玩家换弹弹药量
        /// </summary>
        /// <param name="wp">武器</param>
        public void SetBullets(Weapon wp)
        {
            // Returns early on a null weapon or when the window is not open, so it can be called
            // at any point in the level.
            if (wp == null || !WndCombat.Exist) return;
            mCurWeaponSprite.spriteName = wp.Entity.BagIcon;
            // The warning line is 20% of the magazine size. With a 30-round magazine the threshold
            // is 6, so 5 rounds takes this branch and 6 takes the normal one. Below the line the
            // count is formatted through the "BW" lookup and the shrink tween starts. An entity
            // magazine size of zero or less shows the literal text instead of numbers.
            if (wp.Entity.MagazineBullets > 0 && wp.CurBullets < wp.MagazineBullets * 0.2f)
            {
                //弹药剩余警戒线
                mCurBullets.text = string.Format("{0}/{1}", Helper.GetStringByValue("BW", wp.CurBullets), wp.CurTotalBullets);
                BulletWillUseUp();
            }
            else if (wp.Entity.MagazineBullets > 0 && wp.CurBullets >= wp.MagazineBullets * 0.2f)
            {
                //弹药的正常状态
                mCurBullets.text = string.Format("{0}/{1}", wp.CurBullets, wp.CurTotalBullets);
            }
            else
            {
                mCurBullets.text = "infinity";
            }
        }

        /// <summary>
        /// 提示的时候弹药数量缩小
        /// </summary>
        public void ScaleBulletLabel()
        {
            // Delegates to BulletWillUseUp, so it cannot restart a shrink tween that is already
            // playing.
            BulletWillUseUp();
        }

        /// <summary>
        /// 显示连击
        /// </summary>
        /// <param name="num">连击数</param>
        public void Combos(int num)
        {
            // A count of 0 plays the position tween from its start. A count of 1 snaps the widget
            // back to its fixed on-screen spot and stops the position tween before it pops. Every
            // other value, negatives included, just refreshes the "CB" text and replays the scale
            // pop.
            switch (num)
            {
                case 0:
                    //连击被打断
                    mCombosTweenPosition.ResetToBeginning();
                    mCombosTweenPosition.enabled = true;
                    break;
                case 1:
                    //第一次显示这个连击
                    mCombos.transform.localPosition = new Vector3(389f, 84f, 0f);
                    mCombosTweenPosition.enabled = false;
                    mCombosLabel.text = Helper.GetStringByValue("CB", num);
                    mCombosTweenScale.ResetToBeginning();
                    mCombosTweenScale.enabled = true;
                    break;
                default:
                    mCombosLabel.text = Helper.GetStringByValue("CB", num);
                    mCombosTweenScale.ResetToBeginning();
                    mCombosTweenScale.enabled = true;
                    break;
            }
        }
        #endregion

        public override string PrefabName
        {
            get { return "WndCombat"; }
        }

        /// <summary>
        /// Children are found by their names in the prefab, so renaming a prefab object breaks the
        /// lookup here. The selector is rebuilt before RefreshAutoPresent so the mode check applies
        /// to the new instance.
        /// </summary>
        protected override bool OnOpen()
        {
            # region 获取子对象
            //血量条
            mBloodBar = Progressbar("ProgressBar_Blood");
            //攻击需求条
            mSpBar = Progressbar("ProgressBar_Sp");
            //当前子弹数量
            mCurBullets = Label("Label_CurBullets");
            //当前血量
            mCurHp = Label("Label_Hp");
            //当前需求值
            mCurSp = Label("Label_Sp");
            

            mButton_Reload = UButton("Button_Reload");
            mButton_Reload.isEnabled = false;
            mSprite_Reload = Sprite("Sprite_Reload");
            mSprite_ReloadCD = Sprite("Sprite_ReloadCD");
            //攻击按钮
            mAttack = UButton("Button_Attack");
            // Same object as mAttack, fetched as its BoxCollider and exposed through
            // ColliderAttack.
            mColliderAttack = Button("Button_Attack");
            // Any selector from an earlier open is destroyed first, so reopening the window does
            // not stack two selectors on one button. The null check that follows then passes
            // whenever the attack button was found.
            if (mAttack_DirSelecte != null)
            {
                mAttack_DirSelecte.Destroy();
                mAttack_DirSelecte = null;
            }
            if (mAttack != null && mAttack_DirSelecte == null)
            {
                // The four delegates fire in this order of roles: long-press start, drag while
                // held, release, and tap. Every callback except the release writes
                // GameDataManager.PresentDir, which other code can read as the current aim.
                mAttack_DirSelecte = new ItemSkillBtnDirSelecte(this, mAttack.gameObject, "ItemSkillBtnDirSelecte_Attack", true, null,
                        //长按瞄准
                    delegate (Vector3 direction, float radiusPersent)
                    {
                        //长按正式攻击时，滑动开始显示攻击范围
                        if (Singleton<UnitManager>.Instance.LocalPlayer != null)
                        {
                            // The attack range is shown for every attack type, while the aim line
                            // is added only for EAT_Present.
                            Singleton<UnitManager>.Instance.LocalPlayer.ShowPlayerEquipAttackScope();
                            if (Singleton<UnitManager>.Instance.LocalPlayer.GetAttackType() == (int)EAttack.EAT_Present)
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.ShowPresentLine();
                            }
                        }
                        Singleton<GameDataManager>.Instance.PresentDir = direction;
                        isPresentPressed = true;
                    },
                        //长按滑动
                    delegate (Vector3 direction, float radiusPersent)
                    {
                        //长按正式攻击，上下半径判断，左右方向方向显示
                        Singleton<GameDataManager>.Instance.PresentDir = direction;
                        // Auto-targeting runs only for EAT_Present. Other types just have their
                        // direction stored above.
                        if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.GetAttackType() == (int)EAttack.EAT_Present)
                        {
                            //怪物搜索距离
                            float searchDist = Singleton<UnitManager>.Instance.LocalPlayer.GetSearchDist();
                            Unit target = null;
                            Vector3 worldPresentDir = Singleton<UnitManager>.Instance.LocalPlayer.UIDirToWorldDir(Singleton<GameDataManager>.Instance.PresentDir);
                            //搜索怪物，数组为全部检测到的对象
                            Unit[] Targets = Helper.Search(
                                Singleton<UnitManager>.Instance.LocalPlayer.Position,
                                searchDist,
                                UnityEngine.LayerMask.GetMask("Role"),
                                new Transform[] { Singleton<UnitManager>.Instance.LocalPlayer.UObject },
                                Singleton<UnitManager>.Instance.LocalPlayer.Camp,
                                true);
                            //允许偏差角度
                            float maxAngle = Singleton<GameDataManager>.Instance.AutoPresentAngle;
                            float angle;
                            Vector3 dirToEnermy;
                            Vector3 realToEnermy = Vector3.zero;
                            // Angles are measured on the XZ ground plane, so height differences
                            // between player and target are ignored.
                            Vector2 worldPresentDir2D = new Vector2(worldPresentDir.x, worldPresentDir.z);
                            Vector2 dirToEnermy2D = new Vector2();
                            for (int i = 0; i < Targets.Length; ++i)
                            {
                                //搜索到的怪物方向
                                dirToEnermy = Targets[i].Position - Singleton<UnitManager>.Instance.LocalPlayer.UUnit.transform.position;
                                dirToEnermy2D.x = dirToEnermy.x;
                                dirToEnermy2D.y = dirToEnermy.z;
                                //怪物方向与朝向的偏差角度
                                angle = Mathf.Abs(Vector2.Angle(worldPresentDir2D, dirToEnermy2D));
                                //如果满足条件，锁定怪物
                                if (angle <= maxAngle)
                                {
                                    target = Targets[i];
                                    maxAngle = angle;
                                    realToEnermy = dirToEnermy;
                                }
                            }
                            // With no lock the player turns to the stick direction, and the line
                            // is drawn at full shoot distance along that direction.
                            if (target == null)
                            {
                                //如果没有锁到怪物，朝用户方向释放技能
                                Singleton<UnitManager>.Instance.LocalPlayer.HidePresentEffet();
                                Singleton<UnitManager>.Instance.LocalPlayer.UUnit.transform.rotation = Quaternion.LookRotation(worldPresentDir);
                                Singleton<UnitManager>.Instance.LocalPlayer.SetPresentLineDesPos(Singleton<UnitManager>.Instance.LocalPlayer.UIDirToLocalDir(Singleton<GameDataManager>.Instance.PresentDir).normalized * Singleton<UnitManager>.Instance.LocalPlayer.GetShootDist());
                            }
                            else
                            {
                                //如果锁到怪物
                                Singleton<UnitManager>.Instance.LocalPlayer.SetPresentEffect(target);
                                Singleton<UnitManager>.Instance.LocalPlayer.UUnit.transform.LookAt(target.UUnit.transform);
                                // The line length is clamped to shoot distance. An enemy 12 units
                                // away with a shoot distance of 8 gives a line of length 8 toward
                                // it, and one 5 units away gives the exact camera-space offset.
                                if (realToEnermy.magnitude > Singleton<UnitManager>.Instance.LocalPlayer.GetShootDist())
                                {
                                    Singleton<UnitManager>.Instance.LocalPlayer.SetPresentLineDesPos(Singleton<UnitManager>.Instance.LocalPlayer.WorldDirToCameraDir(realToEnermy).normalized * Singleton<UnitManager>.Instance.LocalPlayer.GetShootDist());
                                }
                                else
                                {
                                    Singleton<UnitManager>.Instance.LocalPlayer.SetPresentLineDesPos(Singleton<UnitManager>.Instance.LocalPlayer.WorldDirToCameraDir(realToEnermy));
                                }
                            }
                        }
                    },
                        //长按弹起
                    delegate
                    {
                        // Cleared first so HasPressedAttack reads false right away, even when no
                        // local player exists.
                        isPresentPressed = false;
                        if (Singleton<UnitManager>.Instance.LocalPlayer != null)
                        {
                            // The sInputAttack property is cleared only if the player already has
                            // it, so no new entry is added to CustomPropertyHash.
                            if (Singleton<UnitManager>.Instance.LocalPlayer.CustomPropertyHash.ContainsKey(CustomProperty.sInputAttack))
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.CustomPropertyHash[CustomProperty.sInputAttack].Value = false;
                            }
                            Singleton<UnitManager>.Instance.LocalPlayer.HidePlayerEquipAttackScope();
                            if (Singleton<UnitManager>.Instance.LocalPlayer.GetAttackType() == (int)EAttack.EAT_Present)
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.HidePresentLine();
                                Singleton<UnitManager>.Instance.LocalPlayer.HidePresentEffet();
                            }
                        }
                    },
                        //点击攻击
                    delegate (Vector3 direction, float radiusPersent)
                    {
                        //Tap最终方向
                        Singleton<GameDataManager>.Instance.PresentDir = direction;
                        // A tap sends a simple-tap attack only for EAT_Present. For other types
                        // the tap just records the direction.
                        if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.GetAttackType() == (int)EAttack.EAT_Present)
                        {
                            Message msg = new Message("CMD_SIMPLETAPATTACK");
                            Singleton<MsgManager>.Instance.SendMessage(msg);
                        }
                    });
                //点击触发时间
                mAttack_DirSelecte.onClickTime = 0f;
                mAttack_DirSelecte.disFromCenter = 110f;//半径距离
                mAttack_DirSelecte.disFromCenter_Cancel = 0;
                mAttack_DirSelecte.mSprite_SelecteCircle.spriteName = string.Empty;
            }

            RefreshAutoPresent();
            //翻滚按钮
            mRoll = UButton("Button_Roll");
            //道具按钮
            mProp = UButton("Button_Prop");
            //技能按钮图标
            mPropIcon = Sprite("Sprite_Prop");
            //技能按钮cd显示
            mPropCD = Sprite("Sprite_PropCD");

            // The dialog starts fully transparent with its tween off. ShowDialog is what makes it
            // visible.
            mWidgetDialog = UWidget("Widget_Dialog");
            tweenWidgetDialog = mWidgetDialog.GetComponent<TweenAlpha>();
            mWidgetDialog.alpha = 0f;
            tweenWidgetDialog.enabled = false;

            //技能按钮特效
            mPropEffect = Singleton<UEffectManager>.Instance.PlayEffect("effect_ui_jinengtishi", mProp.gameObject, true);

            //当前子弹数量缩小标识
            mBulletTweenScale = mCurBullets.gameObject.GetComponent<TweenScale>();
            mBulletTweenScale.enabled = false;

            //获取当前连击部分
            mCombos = UWidget("Widget_Combos");
            mCombosLabel = Label("Label_Combos");
            mCombosTweenPosition = mCombos.GetComponent<TweenPosition>();
            mCombosTweenScale = mCombosLabel.GetComponent<TweenScale>();

            //BossBloodBar
            mWidgetBossBloodBar = UWidget("Widget_BossBloodBar");

            mNextTips = UWidget("Widget_NextPlace");
            mNextTips_Go = Sprite("Sprite_GO");
            mNextTips_Arrow = Sprite("Sprite_Arrow");
            // Hidden until ShowNextFightPlace is called.
            mNextTips.gameObject.SetActive(false);

            InitValueForPickup();

            mLabelMinutes = Label("Label_LevelTimeM");
            mLabelSeconds = Label("Label_LevelTimeS");

            mTS_Minutes = mLabelMinutes.GetComponent<TweenScale>();
            mTS_Seconds = mLabelSeconds.GetComponent<TweenScale>();

            mLabelDropGold = Label("Label_DropGold");

            mLabelMessage = Label("Label_Message");
            mSpriteMessageBg = Sprite("Sprite_MessageBg");
            mSpriteMessageBg.gameObject.SetActive(false);
            mTweenMessageFinish = mLabelMessage.gameObject.GetComponent<TweenScale>();
            // Called with the default empty text, this clears the label and hides its background.
            this.SetPromptMessage();

            mSpriteBuyWeapon = Sprite("Sprite_Weapon");
            mWidgetBuyWeapon = UWidget("Widget_PickUpWeapon");
            mWidgetBuyWeapon.gameObject.SetActive(false);

            mCurWeaponSprite = Sprite("Sprite_CurWeapon");

            mLabel_TargetName = Label("Label_TargetName");
            mLabel_TargetValue = Label("Label_TargetValue");
            mTS_TargetValue = mLabel_TargetValue.GetComponent<TweenScale>();

            mLabelPropAddHp = Label("Label_PropAddHp");
            mLabelPropAddBullet = Label("Label_PropAddBullet");
            mLabelPropBomb = Label("Label_PropBomb");
            mButtonPropAddHp = UButton("Button_PropAddHp");
            mButtonPropAddBullet = UButton("Button_PropAddBullet");
            mButtonPropBomb = UButton("Button_PropBomb");
            mTweenPropAddHp = mButtonPropAddHp.gameObject.GetComponent<TweenScale>();
            // All three highlight tweens start off, so PropButtonHappenEffect reports false until
            // ActivePropButtonEffect turns one on.
            mTweenPropAddHp.enabled = false;
            mTweenPropAddBullet = mButtonPropAddBullet.gameObject.GetComponent<TweenScale>();
            mTweenPropAddBullet.enabled = false;
            mTweenPropBomb = mButtonPropBomb.gameObject.GetComponent<TweenScale>();
            mTweenPropBomb.enabled = false;
            // Seeds all three counts from PlayerPropNums, which must hold at least three entries.
            SetStrategyPropLabel(new UILabel[] { mLabelPropAddHp, mLabelPropAddBullet, mLabelPropBomb },
                                    Singleton<GameDataManager>.Instance.PlayerPropNums);

            mWidget_BossBorn = UWidget("Widget_BossBorn");
            mWidget_BossDead = UWidget("Widget_BossDead");
            mLabel_BornBossName = Label("Label_BornBossName");
            mLabel_DeadBossName = Label("Label_DeadBossName");
            mWidget_BossBorn.gameObject.SetActive(false);
            mWidget_BossDead.gameObject.SetActive(false);

            mButton_CarrierSkill = UButton("Button_CarrierSkill");
            mSprite_CarrierSkillIcon = Sprite("Sprite_CarrierSkillIcon");
            mSprite_CarrierSkillCD = Sprite("Sprite_CarrierSkillCD");
            mButton_CarrierSkill.gameObject.SetActive(false);

            mInputID = Input("Input_ID");
            button_OK = UButton("Button_OK");
            mButton_Return = UButton("Button_TryReturn");
            mButton_Return.gameObject.SetActive(false);
            mInputID.gameObject.SetActive(false);
            button_OK.gameObject.SetActive(false);
            #endregion

            // The same OnMessage delegate is unregistered in OnClose; without that, a closed
            // window would keep receiving the message.
            Singleton<MsgManager>.Instance.Register("RefreshAutoPresent", OnMessage);

            return true;
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "RefreshAutoPresent":
                    RefreshAutoPresent();
                    break;
            }
        }

        protected override bool OnClose()
        {
            // The effects are destroyed through UEffectManager rather than just dropped, and the
            // selector is destroyed, so a later OnOpen starts from nothing.
            Singleton<MsgManager>.Instance.Unregister("RefreshAutoPresent", OnMessage);

            mAttack = null;
            mBloodBar = null;
            mSpBar = null;
            mCurBullets = null;
            mBulletTweenScale = null;
            mBossBloodBGAlpha = null;
            mCurHp = null;
            mCurSp = null;
            mNextTips = null;
            mNextTips_Go = null;
            mNextTips_Arrow = null;
            mSpriteBuyWeapon = null;
            mWidgetBuyWeapon = null;
            if (mPickUpEffect != null)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mPickUpEffect);
            }
            if (mPropEffect != null)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mPropEffect);
            }
            mWidget_BossBorn = null;
            mWidget_BossDead = null;
            mLabel_BornBossName = null;
            mLabel_DeadBossName = null;
            if (mAttack_DirSelecte != null)
            {
                mAttack_DirSelecte.Destroy();
                mAttack_DirSelecte = null;
            }
            return true;
        }

        protected override bool OnHide()
        {
            // Forwards the hide so the selector can drop any in-progress press state.
            if (mAttack_DirSelecte != null)
            {
                mAttack_DirSelecte.OnHide();
            }
            return true;
        }

        protected override bool OnShow()
        {
            // Refreshes every prop count on show, so counts changed while the window was hidden
            // are displayed.
            SetStrategyPropLabel("All");
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // Clicks on buttons that TeachManeger reports as disabled are dropped before any
            // handling. This gates the tutorial flow.
            if(!Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
            {
                return;
            }

            switch (go.name)
            {
                //道具按钮的处理，装备buff道具时，切换到buff道具，装备弹药道具时，转换为弹药，
                //如果都没装备，提示再选择一次
                case "Button_Prop":
                    // A weapon-type prop sends CMD_SWITCHWEAPON with its resource id. Otherwise,
                    // if the player's GundamEntity field is set, its begin action starts and
                    // PropUsed is called; if neither holds, the click does nothing.
                    LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
                    if (lp.PropEntity.Type == (int)PropType.PT_Weapon)
                    {
                        Message cmdMsg = new Message("CMD_SWITCHWEAPON");
                        cmdMsg.AddArg("ID", lp.PropEntity.WeaponResID);
                        Singleton<MsgManager>.Instance.SendMessage(cmdMsg);
                    }
                    else if (lp.GundamEntity != null)
                    {
                        //高达技能按钮
                        lp.ActionStatus.ChangeAction(ActionCommon.ChangeGundamBegin);
                        lp.PropUsed();
                    }
                    break;
                case "Button_Attack":
                    // In auto mode the release decides the attack. For example, pressed at 10.0
                    // and released at 10.1 sends a simple tap, while released at 10.3 ends a long
                    // attack. In manual mode the selector callbacks do this work instead.
                    if (Singleton<GameDataManager>.Instance.AutoPresent)
                    {
                        Message cmdMsg = null;
                        if (Time.realtimeSinceStartup - mPressTime >= 0.2f)
                        {
                            cmdMsg = new Message("CMD_LONGATTACKEND");
                        }
                        else
                        {
                            cmdMsg = new Message("CMD_SIMPLETAPATTACK");
                        }
                        Singleton<MsgManager>.Instance.SendMessage(cmdMsg);
                    }
                    break;
                case "Button_Roll":
                    Message cmdMsg1 = new Message("CMD_DODGE");
                    Singleton<MsgManager>.Instance.SendMessage(cmdMsg1);

                    break;
                case "Button_Reload":
                    if (Singleton<UnitManager>.Instance.LocalPlayer != null)
                    {
                        Singleton<UnitManager>.Instance.LocalPlayer.ReloadBullets();
                    }
                    break;
                case "Button_Pause":
                    // An interstitial ad is requested first. Endless (WuJin) levels then show the
                    // WndPause window, and other levels open WndLevelPause.
                    Singleton<GoogleAds>.Instance.ShowInterstitial();
                    if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
                    {
                        Window<WndPause>.Instance.Show();
                    }
                    else
                    {
                        Window<WndLevelPause>.Instance.Open(true);
                    }
                    
                    break;
                case "Button_BuyWeapon":
                    BuyWeapon();
                    break;
                case "Button_BuyGift":
                    Window<WndPause>.Instance.Show();
                    Window<WndAdvertisement>.Instance.Open(true);
                    // GiftId is parsed to an int and back to text, so "07" becomes "7". That value
                    // picks the ad widget suffix, and for gift ids 0 and 7 a discount is set from
                    // AwardCurTime[1].
                    string giftID = Convert.ToInt32(DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[mBuyWeaponItemMapID].GiftId).ToString();
                    Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + int.Parse(giftID), true, BuyWeaponGiftSuccess);
                    if (giftID == "0" || giftID == "7")
                    {
                        Window<WndAdvertisement>.Instance.SetDiscount((int)Singleton<GameDataManager>.Instance.AwardCurTime[1], int.Parse(giftID));
                    }
                    break;
                case "Button_PropAddHp":
                    // The ETeachStep values are used minus one as indexes into TeachSecondaryStep.
                    // A non-zero entry sends the matching tutorial step start, and the prop is
                    // used either way.
                    if (Singleton<GameDataManager>.Instance.TeachSecondaryStep[(int)ETeachStep.SS_UseBagBlood - 1] != 0)
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg((int)ETeachStep.SS_UseBagBlood - 1);
                    UseStrategyProp(go.name);
                    break;
                case "Button_PropAddBullet":
                    if (Singleton<GameDataManager>.Instance.TeachSecondaryStep[(int)ETeachStep.SS_UseBagBullet - 1] != 0)
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg((int)ETeachStep.SS_UseBagBullet - 1);
                    UseStrategyProp(go.name);
                    break;
                case "Button_PropBomb":
                    if (Singleton<GameDataManager>.Instance.TeachSecondaryStep[(int)ETeachStep.SS_UseBagBomb - 1] != 0)
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg((int)ETeachStep.SS_UseBagBomb - 1);
                    UseStrategyProp(go.name);
                    break;
                case "Button_CarrierSkill":
                    Singleton<UnitManager>.Instance.LocalPlayer.CarrierSkillUsed();
                    break;
                case "Button_OK":
                    string id = mInputID.label.text;
                    // Chooses a spawn point from the fixed list, with rotation 180 and a final
                    // argument of 1.
                    Vector3 pos = mTestMonsterPoss[UnityEngine.Random.Range(0, mTestMonsterPoss.Length - 1)];
                    Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, id, pos, 180, 1);
                    break;
                case "Button_TryReturn":
                    // Returns to the main city by message rather than by a direct call.
                    Message msg = new Message("CMD_ENTERMAINCITY");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    break;
            }
        }

        /// <summary>
        /// Fixed world points on y = 0 used only by the Button_OK spawn.
        /// </summary>
        private Vector3[] mTestMonsterPoss = new Vector3[]
        {
            new Vector3(-97.89f,0,112.82f),
            new Vector3(-121.86f,0,112.82f),
            new Vector3(-120.35f,0,135.54f),
            new Vector3(-97.44f,0,135.96f),
        };
        public void ShowDialog()
        {
            // Alpha is forced to 1 before the fade tween is replayed from its start, so each call
            // runs the full animation.
            mWidgetDialog.alpha = 1;
            tweenWidgetDialog.enabled = true;
            tweenWidgetDialog.ResetToBeginning();
            tweenWidgetDialog.PlayForward();
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            switch (go.name)
            {
                case "Button_Attack":
                    if (state)
                    {
                        // Only the press-down edge records the time; the release is measured
                        // against it in OnClicked.
                        mPressTime = Time.realtimeSinceStartup;
                    }

                    // Manual mode hands both press edges to the selector. Auto mode only shows the
                    // attack range while the button is held and hides it on release.
                    if (!Singleton<GameDataManager>.Instance.AutoPresent)
                    {
                        if (mAttack_DirSelecte != null)
                        {
                            mAttack_DirSelecte.OnPressed(state);
                        }
                    }
                    else
                    {
                        if (Singleton<UnitManager>.Instance.LocalPlayer != null)
                        {
                            if (state)
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.ShowPlayerEquipAttackScope();
                            }
                            else
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.HidePlayerEquipAttackScope();
                            }
                        }
                    }

                    break;
            }
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            switch (go.name)
            {
                case "Label_Message":
                    // The message label's tween end removes the current prompt, letting
                    // CPromptManager move on to the next one.
                    Singleton<CPromptManager>.Instance.DelCPMsg();
                    break;
            }
        }

        public void BulletWillUseUp()
        {
            // The shrink tween is restarted only when it is disabled. While it is still enabled,
            // repeated low-ammo calls leave the running animation alone.
            if (mBulletTweenScale != null && mBulletTweenScale.enabled == false)
            {
                mBulletTweenScale.ResetToBeginning();
                mBulletTweenScale.enabled = true;
            }
        }

        public void SetBossBloodBar(float curHp, float maxHp, int totalLayer)
        {
        }

        public void ShowNextFightPlace(Vector3 dir)
        {
            if (!mNextTips.gameObject.activeInHierarchy)
            {
                mNextTips.gameObject.SetActive(true);
            }
            
            // The arrow sits 50 units from the GO sprite along dir. The direction is then
            // recomputed from the real offset so the rotation angle matches what is drawn.
            mNextTips_Arrow.transform.localPosition = mNextTips_Go.transform.localPosition + dir * 50;

            dir = (mNextTips_Arrow.transform.localPosition - mNextTips_Go.transform.localPosition).normalized;
            float radian = Mathf.Atan2(dir.y, dir.x);
            float angle = radian * Mathf.Rad2Deg;
            mNextTips_Arrow.transform.localEulerAngles = new Vector3(0, 0, angle);

            // The widget is placed on a rectangle with half-sizes of 10% of screen width and
            // height, at the point where a ray at the arrow angle leaves it.
            float halfdx = Screen.width * .1f;
            float halfdy = Screen.height * .1f;

            float eX = 0;
            float eY = 0;
            float tanRadian = (float)Math.Tan(radian);
            // Height/width equals the slope of the rectangle's diagonal, halfdy/halfdx. A steeper
            // ray meets the top or bottom edge, and a flatter one meets a side.
            float eRadian = (float)Screen.height / (float)Screen.width;
            // Exact horizontal or vertical rays would give tangent 0 or infinity, so they are
            // placed directly with cos and sin.
            if(Mathf.Sin(radian) == 0 || Mathf.Cos(radian) == 0)
            {
                eX = halfdx * Mathf.Cos(radian);
                eY = halfdy * Mathf.Sin(radian);
            }
            else if (Math.Abs(tanRadian) > eRadian)
            {
                // For example, on a 1920x1080 screen the half-sizes are 192 and 108 and the slope
                // is 0.5625. At 45° the tangent is 1, so eY = 108 and eX = 108. At 20° the tangent
                // is 0.364, so the else branch gives eX = 192 and eY = 69.9.
                eY = halfdy;
                if (Math.Sin(radian) < 0)
                {
                    eY *= -1;
                }

                eX = eY / tanRadian;
            }
            else
            {
                eX = halfdx;
                if (Math.Cos(radian) < 0)
                {
                    eX *= -1;
                }

                eY = eX * tanRadian;
            }

            mNextTips.transform.localPosition = new Vector3(eX, eY, 0);
        }

        public void HideNextFightPlace()
        {
            mNextTips.gameObject.SetActive(false);
        }

        public void CloseBossHp()
        {
            // The null check lets this run even when the boss bar was never found.
            if (null != mWidgetBossBloodBar)
            {
                mWidgetBossBloodBar.gameObject.SetActive(false);
            }
        }

        private void InitValueForPickup()
        {

        }

        public void PickupLevelWeapon(string weaponResId = "WQ05001")
        {
           
        }

        //以下是关卡时间的
        public void InitLevelTime()
        {
            // Shows both timer fields as "00"; the running time is written through the
            // LabelMinutes and LabelSeconds properties.
            mLabelMinutes.text = "00";
            mLabelSeconds.text = "00";
        }

        public void InitDropNum()
        {
            mLabelDropGold.text = "0";
        }

        public void AddDropGoldNum(int goldNum)
        {
            // Writes goldNum as the label text, and zero or negative values show as "0".
            if (goldNum <= 0)
            {
                mLabelDropGold.text = "0";
            }
            else
            {
                mLabelDropGold.text = goldNum.ToString();
            }
        }

        public void ResetButtonIcon()
        {
			// Re-enables the prop button and its effect, then picks whose skill icon to show. The
			// default is the current role; Teach levels use the teach role; and level 1000 with a
			// non-empty trial role id builds that role instead.
			mProp.isEnabled = true;
            mPropEffect.Active = true;
            RoleDataEntity role = Singleton<GameDataManager>.Instance.CurRole;
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
            {
                role = Singleton<GameDataManager>.Instance.TeachRole;
            }
            else if (BeldeVia.Data.Global.LevelID == 1000 && !String.IsNullOrEmpty(BeldeVia.Data.Global.TryPlayRoleID))
            {
                role = new RoleDataEntity(BeldeVia.Data.Global.TryPlayRoleID);
            }
			mPropIcon.spriteName = role.SkillIcon;
        }

        public void SetPropIcon(string name)
        {
            mPropIcon.spriteName = name;
        }

        /// <summary>
        /// 设置提示信息
        /// </summary>
        /// <param name="text">提示信息</param>
        public void SetPromptMessage(string text = "")
        {
            // Empty or null text plays the finish tween in the other direction and hides the
            // background; any text plays it forward and shows the background.
            mLabelMessage.text = text;
            if (String.IsNullOrEmpty(text))
            {
                UIHelper.ActionTween(mTweenMessageFinish, false);
                mSpriteMessageBg.gameObject.SetActive(false);
            }
            else
            {
                UIHelper.ActionTween(mTweenMessageFinish, true);
                mSpriteMessageBg.gameObject.SetActive(true);
            }
        }

        public void SendPromptMassage(CPromptMsg.EPMType type, string text)
        {
            // Only queues the message; CPromptManager decides when it is displayed.
            CPromptMsg msg = new CPromptMsg(type, text);
            Singleton<CPromptManager>.Instance.AddCPMsg(msg);
        }

        public void ShowBuyWeapon(string id)
        {
            // A "<bag id>_Lock" preference of 0 suppresses the offer, and a missing key defaults
            // to 2, which lets the offer show. The gift button appears only when the item has a
            // GiftId. A one-shot 10 s timer then closes the offer.
            mBuyWeaponBagID = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[id].BagItemResID;
            if (PlayerPrefs.GetInt(mBuyWeaponBagID + "_Lock", 2) == 0)
            {
                return;
            }
            mWidgetBuyWeapon.gameObject.SetActive(true);
            BeldeVia.Deploy.WEAPON entity = DataContainer<string, BeldeVia.Deploy.WEAPON>.Instance[mBuyWeaponBagID];
            mSpriteBuyWeapon.spriteName = entity.BagIcon;

            if (string.IsNullOrEmpty(DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[id].GiftId))
            {
                UButton("Button_BuyGift").gameObject.SetActive(false);
            }
            else
            {
                UButton("Button_BuyGift").gameObject.SetActive(true);
            }

            this.mBuyWeaponItemMapID = id;
            Singleton<TimerManager>.Instance.AddTimer(10f, false, 0, CloseBuyWeapon);
        }

        private void CloseBuyWeapon(params object[] obj)
        {
            // The timer can fire after OnClose has nulled the widget, so a null widget is ignored.
            if (mWidgetBuyWeapon == null)
            {
                return;
            }
            mWidgetBuyWeapon.gameObject.SetActive(false);
        }

        public void BuyWeaponSuccess()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Buy", 1);
            // The current weapon is unbound before the new one is built from the item map's growth
            // level, super level and star. The purchase is then recorded as unlocked, equipped and
            // best weapon, and the offer closes.
            Singleton<UnitManager>.Instance.LocalPlayer.EquipWeapon.UnBind();
            BeldeVia.Deploy.ITEM_MAP deployItemMap = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[mBuyWeaponItemMapID];
            WeaponDataEntity entity = new WeaponDataEntity(deployItemMap.BagItemResID, deployItemMap.GrowthInfo.Level, deployItemMap.GrowthInfo.SuperLevel, deployItemMap.GrowthInfo.Star);
            Singleton<UnitManager>.Instance.LocalPlayer.SwitchWeapon(entity.ResID);
            Singleton<UnitManager>.Instance.LocalPlayer.EquipWeapon.BuildEntity(entity);
            Singleton<GameDataManager>.Instance.UnLockWeapon(deployItemMap.BagItemResID, 0, entity.HideAdd.ID, (int)entity.HideAdd.Number);
            Singleton<GameDataManager>.Instance.EquipWeapon(entity.ResID);
            Singleton<GameDataManager>.Instance.SaveBestWeaponID(mBuyWeaponItemMapID);
            CloseBuyWeapon();
        }

        public void BuyWeaponGiftSuccess()
        {
            // Grants everything in the AD entry named by the item's GiftId: all listed weapons are
            // unlocked, the offered weapon is built and equipped, then listed roles, gold and
            // props are added before the offer closes.
            string giftID = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[mBuyWeaponItemMapID].GiftId;
            BeldeVia.Deploy.AD adGift = DataContainer<string, BeldeVia.Deploy.AD>.Instance[giftID];
            foreach (string weaponID in adGift.Weapons)
            {
                WeaponDataEntity weaponEntity = new WeaponDataEntity(weaponID);
                Singleton<GameDataManager>.Instance.UnLockWeapon(weaponID, 0, weaponEntity.HideAdd.ID, (int)weaponEntity.HideAdd.Number);
            }

            BeldeVia.Deploy.ITEM_MAP deployItemMap = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[mBuyWeaponItemMapID];
            WeaponDataEntity entity = new WeaponDataEntity(deployItemMap.BagItemResID, deployItemMap.GrowthInfo.Level, deployItemMap.GrowthInfo.SuperLevel, deployItemMap.GrowthInfo.Star);
            Singleton<UnitManager>.Instance.LocalPlayer.SwitchWeapon(entity.ResID);
            Singleton<UnitManager>.Instance.LocalPlayer.EquipWeapon.BuildEntity(entity);
            Singleton<GameDataManager>.Instance.EquipWeapon(entity.ResID);
            Singleton<GameDataManager>.Instance.SaveBestWeaponID(mBuyWeaponItemMapID);

            foreach (string roleID in adGift.Roles)
            {
                RoleDataEntity roleEntity = new RoleDataEntity(roleID);
                Singleton<GameDataManager>.Instance.UnLockRole(roleID, 0, roleEntity.HideAdd.ID, (int)roleEntity.HideAdd.Number);
            }
            Singleton<GameDataManager>.Instance.AddGold(adGift.Gold);
            foreach (BeldeVia.Deploy.ItemInitialInfo item in adGift.Items)
            {
                // Each gift item id is mapped through ITEM_MAP.Items to its bag resource id before
                // it is added as a prop.
                BeldeVia.Deploy.ITEM_MAP itemMap = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[item.ID];
                Singleton<GameDataManager>.Instance.AddPropByID(itemMap.BagItemResID, item.Number);
            }
            CloseBuyWeapon();
        }

        public void SetLevelTarget(string targetname, string targetvalue)
        {
            mLabel_TargetName.text = targetname;
            mLabel_TargetValue.text = targetvalue;
        }


        //返回值小于0表示道具不足，使用未成功
        private int UseStrategyProp(string name)
        {
            // Each prop case changes result from 0 only when the prop cannot be paid for: -1 for
            // health, -2 for bullets, -3 for bombs. A shortfall also opens the buy window on the
            // matching tab. The daily task counter is bumped whenever the final result is not
            // negative.
            int result = 0;

            switch (name)
            {
                case "Button_PropAddHp":
                    if (Singleton<GameDataManager>.Instance.CostProp(0))
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_BagBlood", 3);
                        Singleton<UnitManager>.Instance.LocalPlayer.AddBuff("476");
                        // Only the health label is refreshed, from the count after CostProp.
                        SetStrategyPropLabel(new UILabel[] { mLabelPropAddHp }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[0] });
                        Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", this.mButtonPropAddHp.gameObject, 1.5f);
                        Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", this.mCurHp.gameObject, 1.5f);
                        // Stops the button highlight if it is running, which also resets the
                        // button scale.
                        if (PropButtonHappenEffect("PropAddHp"))
                            ActivePropButtonEffect("PropAddHp", false);
                    }
                    else
                    {
                        result = -1;
                        Window<WndBuyStrategyProp>.Instance.Open(true);
                        Window<WndBuyStrategyProp>.Instance.SetWndInfo(0);
                    }
                    break;
                case "Button_PropAddBullet":
                    if (Singleton<GameDataManager>.Instance.CostProp(1))
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_BagBullet", 3);
                        // Refills ammo using the percent bag type with a value of 100.
                        Singleton<UnitManager>.Instance.LocalPlayer.AddBullet(BeldeVia.Deploy.BulletBagType.EBA_Percent, 100u);
                        SetStrategyPropLabel(new UILabel[] { mLabelPropAddBullet }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[1] });
                        Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", this.mButtonPropAddBullet.gameObject, 1.5f);
                        Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", this.mCurBullets.gameObject, 1.5f);
                        if (PropButtonHappenEffect("PropAddBullet"))
                            ActivePropButtonEffect("PropAddBullet", false);
                    }
                    else
                    {
                        result = -2;
                        Window<WndBuyStrategyProp>.Instance.Open(true);
                        Window<WndBuyStrategyProp>.Instance.SetWndInfo(1);
                    }
                    break;
                case "Button_PropBomb":
                    if (Singleton<GameDataManager>.Instance.CostProp(2))
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_BagKongXi", 3);
                        // A player whose CAttrib is non-null gets the GundamFullScreenBomb action;
                        // any other player gets the standard full-screen bomb action.
                        if (Singleton<UnitManager>.Instance.LocalPlayer.CAttrib != null)
                        {
                            Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.ChangeAction(ActionCommon.GundamFullScreenBomb);
                        }
                        else
                        {
                            Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.ChangeAction(ActionCommon.FullScreenBomb);
                        }
                        SetStrategyPropLabel(new UILabel[] { mLabelPropBomb }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[2] });
                        Singleton<UEffectManager>.Instance.PlayEffect("effect_fanpaishanguang", this.mButtonPropBomb.gameObject, 1.5f);
                        if (PropButtonHappenEffect("PropBomb"))
                            ActivePropButtonEffect("PropBomb", false);
                    }
                    else
                    {
                        result = -3;
                        Window<WndBuyStrategyProp>.Instance.Open(true);
                        Window<WndBuyStrategyProp>.Instance.SetWndInfo(2);
                    }
                    break;
            }

            if (result >= 0)
            {
                Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_UsePropTimes);
            }

            return result;
        }

        private void SetStrategyPropLabel(UILabel[] labels, uint[] nums)
        {
            // Labels and counts are paired by index, so nums must be at least as long as labels.
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].text = nums[i].ToString();
            }
        }

        public void SetStrategyPropLabel(string str)
        {
            // Keys that match no case leave every label unchanged.
            switch (str)
            {
                case "All":
                    SetStrategyPropLabel(new UILabel[] { mLabelPropAddHp, mLabelPropAddBullet, mLabelPropBomb }, Singleton<GameDataManager>.Instance.PlayerPropNums);
                    break;
                case "AddHp":
                    SetStrategyPropLabel(new UILabel[] { mLabelPropAddHp }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[0] });
                    break;
                case "AddBullet":
                    SetStrategyPropLabel(new UILabel[] { mLabelPropAddBullet }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[1] });
                    break;
                case "PropBomb":
                    SetStrategyPropLabel(new UILabel[] { mLabelPropBomb }, new uint[] { Singleton<GameDataManager>.Instance.PlayerPropNums[2] });
                    break;
            }
        }

        private void BuyWeapon()
        {
            string itempID = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[mBuyWeaponItemMapID].BagItemResID;
            BeldeVia.Deploy.WEAPON entity = DataContainer<string, BeldeVia.Deploy.WEAPON>.Instance[itempID];
            // The price is charged in gold or diamonds according to the weapon's unlock type, and
            // any other type does nothing. The diamond path also passes BuyWeapon itself as its
            // second callback, so CostDiamond can call this method again.
            if (entity.UnLockType == (uint)woUnLockType.coin)
            {
                Singleton<GameDataManager>.Instance.CostGold(entity.UnLockSpend, BuyWeaponSuccess,
        new string[] { entity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(entity) },
        new string[] { Localization.Get(entity.Name) }, new uint[] { 1 });
            }
            else if (entity.UnLockType == (uint)woUnLockType.diamond)
            {
                Singleton<GameDataManager>.Instance.CostDiamond(entity.UnLockSpend, BuyWeaponSuccess, BuyWeapon, new string[] { entity.Icon }, new string[] { WndLuckDraw.GetQualitySpriteName(entity) }, new string[] { Localization.Get(entity.Name) }, new uint[] { 1 });
            }
        }

        public void SetBossInfo(bool isborn, string bossname)
        {
            // While either banner is visible, a new boss announcement is ignored rather than
            // queued.
            if (mWidget_BossBorn.gameObject.activeInHierarchy || mWidget_BossDead.gameObject.activeInHierarchy)
            {
                return;
            }

            Singleton<UnitManager>.Instance.LocalPlayer.VictoryFeatures(false);
            if (isborn)
            {
                mWidget_BossBorn.gameObject.SetActive(true);
                mWidget_BossBorn.alpha = 1f;
                mLabel_BornBossName.text = bossname;
            }
            else
            {
                mWidget_BossDead.gameObject.SetActive(true);
                mWidget_BossDead.alpha = 1f;
                mLabel_DeadBossName.text = bossname;
            }
            // A one-shot 2 s timer hides both banners, which also lets the next announcement
            // through.
            Singleton<TimerManager>.Instance.AddTimer(2f, false, 0, delegate(object[] obj)
            {
                mWidget_BossBorn.gameObject.SetActive(false);
                mWidget_BossDead.gameObject.SetActive(false);
            });
        }

        public void ShieldingButton(params string[] names)
        {
            // Hides each named button, and names with no matching button are skipped.
            for (int i = 0; i < names.Length; i++)
            {
                UIButton btn = UButton(names[i]);
                if (btn != null)
                {
                    btn.gameObject.SetActive(false);
                }
            }            
        }

        public void ShieldingButtonParent(params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                UIButton btn = UButton(names[i]);
                if (btn != null)
                {
                    // Hides the button's parent, which takes sibling widgets under that parent
                    // with it.
                    btn.transform.parent.gameObject.SetActive(false);
                }
            } 
        }

        public bool PropButtonHappenEffect(string id)
        {
            TweenScale tween = null;
            switch (id)
            {
                case "PropAddHp":
                    tween = mTweenPropAddHp;
                    break;
                case "PropAddBullet":
                    tween = mTweenPropAddBullet;
                    break;
                case "PropBomb":
                    tween = mTweenPropBomb;
                    break;
            }

            // Ids with no matching case report false.
            if (null == tween)
                return false;
            return tween.enabled;
        }

        public void ActivePropButtonEffect(string id, bool active)
        {
            TweenScale tween = null;
            UIButton btn = null;
            switch (id)
            {
                case "PropAddHp":
                    tween = mTweenPropAddHp;
                    btn = mButtonPropAddHp;
                    break;
                case "PropAddBullet":
                    tween = mTweenPropAddBullet;
                    btn = mButtonPropAddBullet;
                    break;
                case "PropBomb":
                    tween = mTweenPropBomb;
                    btn = mButtonPropBomb;
                    break;
            }

            if (tween == null)
            {
                return;
            }

            if (active)
            {
                tween.enabled = true;
                tween.PlayForward();
            }
            else
            {
                // The tween is switched off partway through, so the scale is reset by hand to stop
                // the button staying shrunk or enlarged.
                tween.enabled = false;
                btn.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        public void RefreshAutoPresent()
        {
            // Both branches clear isPresentPressed. Auto mode hides the selector's window and
            // manual mode shows it again; the press-time path then handles input in auto mode.
            if (Singleton<GameDataManager>.Instance.AutoPresent)
            {
                if (mAttack_DirSelecte != null)
                {
                    mAttack_DirSelecte.WndObject.SetActive(false);
                    isPresentPressed = false;
                }
            }
            else
            {
                if (mAttack_DirSelecte != null)
                {
                    this.isPresentPressed = false;
                    mAttack_DirSelecte.WndObject.SetActive(true);
                }
            }
        }
    }
}
