/*
 * Drives the level-up screen for a role or weapon. Show picks the item, sets the gold cost per
 * material and resets the panel. Up to four material items are then chosen, either through the
 * goods selection window or by FlashFill, and UpdateMaterialOrUptake stores them in mUptakeItems,
 * previews the resulting level and sets the buttons. Pressing the upgrade button disables it,
 * plays two effects in sequence and only then sends the request through BagManager. The gained
 * experience written to mLabelGetExp is read back when the success window opens. mLevelIsMaxMark,
 * set from the current level and its limit, blocks adding materials once the limit is reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndUpLevel : Window<WndUpLevel>
    {
        /// <summary>
        /// Selects which stat rows are shown: roles show only the HP row, weapons show the attack
        /// and ammo rows.
        /// </summary>
        private enum EMenuUpLevelType
        {
            EULT_Role,
            EULT_Weapon
        }

        public override string PrefabName { get { return "WndUpLevel"; } }

        public IBagItem UpLevelItem { get { return mUpLevelItem; } }

        /// <summary>
        /// Gold charged per material item, taken from the target item in Show; FlashFill multiplies
        /// it by the number of chosen materials.
        /// </summary>
        public uint UpLevelItemSpend { get { return mUpLevelItemSpend; } }

        /// <summary>
        /// Effects played on the filled material slots, kept so ClearEffect can destroy them before
        /// the slots are refilled or the window is shown for a new item.
        /// </summary>
        private List<UEffect> mEffects = new List<UEffect>();

        private EMenuUpLevelType mUpLevelType;

        private UISprite mSpriteIcon;
        private UILabel mLabelName;
        private UILabel mLevelPData;
        private UILabel mAttackPData;
        private UILabel mAmmoPData;
        private UILabel mHpPData;

        private UILabel mLevelBData;
        private UILabel mAttackBData;
        private UILabel mAmmoBData;
        private UILabel mHpBData;

        private UIProgressBar mExpBar;
        private UILabel mExpLabel;

        private UIButton mButtonSubmit;
        private BoxCollider mColliderSubmit;

        private UIButton mButtonAssembly;
        private BoxCollider mColliderAssembly;

        private UILabel mLabelGetExp;
        private UILabel mLabelSpend;

        private UIWidget mWidgetPrompt;

        private GameObject mLevel;
        private GameObject mAttack;
        private GameObject mAmmo;
        private GameObject mHp;

        private GameObject mUpLevelArrows;

        //Effect
        private GameObject mEffectDummy;

        /// <summary>
        /// Four material slots bound to Sprite_UptakeIcon#0 to #3 in OnOpen; they pair with the
        /// four Button_UptakeBg buttons and with the limit of four used by FlashFill and
        /// UpdateMaterialOrUptake.
        /// </summary>
        private UISprite[] mUptakeIcons = new UISprite[4];

        /// <summary>
        /// Item being levelled; set by Show and used by every preview, by the request and by the
        /// model viewer.
        /// </summary>
        private IBagItem mUpLevelItem;
        private uint mUpLevelItemSpend;

        /// <summary>
        /// Materials currently chosen, in slot order; replaced as a whole by UpdateMaterialOrUptake
        /// and cleared by InitDataShow and OnClose.
        /// </summary>
        private List<IBagItem> mUptakeItems = new List<IBagItem>();

        /// <summary>
        /// True once the current shown level has reached its limit; while set, slot clicks and
        /// quick fill show the prompt instead of adding materials.
        /// </summary>
        private bool mLevelIsMaxMark = false;

        /// <summary>
        /// Binds the widgets by their names in the prefab. The prompt starts hidden and appears
        /// only when materials are requested at the level limit.
        /// </summary>
        protected override bool OnOpen()
        {
            mSpriteIcon     = Sprite("Sprite_Icon");
            mLabelName      = Label("Label_Name");
            mLevelPData     = Label("Label_LevelPData");
            mAttackPData    = Label("Label_AttackPData");
            mAmmoPData      = Label("Label_AmmoPData");
            mHpPData        = Label("Label_HpPData");

            mLevelBData     = Label("Label_LevelBData");
            mAttackBData    = Label("Label_AttackBData");
            mAmmoBData      = Label("Label_AmmoBData");
            mHpBData        = Label("Label_HpBData");

            mExpBar         = Progressbar("ProgressBar_Exp");
            mExpLabel       = Label("Label_Exp");

            mLabelGetExp    = Label("Label_GetExp");
            mLabelSpend     = Label("Label_Spend");

            mButtonSubmit   = UButton("Button_Up");
            mColliderSubmit = Button("Button_Up");

            mButtonAssembly = UButton("Button_Assemble");
            mColliderAssembly = Button("Button_Assemble");

            mWidgetPrompt   = UWidget("Widget_Prompt");
            mWidgetPrompt.gameObject.SetActive(false);

            // Level, Attack, Ammo and Hp are the row containers whose visibility depends on
            // whether a role or a weapon is shown.
            mLevel          = Helper.Find(mWndObject.transform, "Level", false).gameObject;
            mAttack         = Helper.Find(mWndObject.transform, "Attack", false).gameObject;
            mAmmo           = Helper.Find(mWndObject.transform, "Ammo", false).gameObject;
            mHp             = Helper.Find(mWndObject.transform, "Hp", false).gameObject;

            mUpLevelArrows  = Helper.Find(mWndObject.transform, "Arrows", false).gameObject;

            // Anchor object on which the two upgrade effects are played.
            mEffectDummy    = Helper.Find(mWndObject.transform, "EffectDummys", true).gameObject;

            for (int i = 0; i < mUptakeIcons.Length; ++i)
            {
                mUptakeIcons[i] = Sprite("Sprite_UptakeIcon#" + i);
            }

            return true;
        }

        /// <summary>
        /// Drops the chosen materials so a later open starts with an empty selection.
        /// </summary>
        protected override bool OnClose()
        {
            mUptakeItems.Clear();

            return true;
        }

        /// <summary>
        /// Hides the 3D model together with the window, keyed by the window name; OnShow shows it
        /// again with the current item.
        /// </summary>
        protected override bool OnHide()
        {
            ModelViewer.Instance.Hide("WndUpLevel");

            return true;
        }

        protected override bool OnShow()
        {
            ModelViewer.Instance.Show("WndUpLevel", mUpLevelItem);

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);

            // Dispatch is by the clicked object's name; the four material slot buttons share one
            // case.
            switch(go.name)
            {
                case "Button_UptakeBg#0":
                case "Button_UptakeBg#1":
                case "Button_UptakeBg#2":
                case "Button_UptakeBg#3":
                    // Below the level limit a slot click opens the selection with the current
                    // list. At the limit the prompt is shown and the model hidden until
                    // Button_Prompt closes the prompt and shows the model again.
                    if (mLevelIsMaxMark == false)
                    {
                        OpenGoodsSelect(mUptakeItems);
                    }
                    else
                    {
                        mWidgetPrompt.gameObject.SetActive(true);
                        ModelViewer.Instance.Hide("WndUpLevel");
                    }
                    break;

                case "Button_Up":
                    // An empty selection does nothing. Disabling the button first keeps repeated
                    // clicks from starting another effect chain; the request is only sent from
                    // OnEffectHandler2 after both effects have played.
                    if(mUptakeItems.Count != 0)
                    {
                        ActiveSubmitButton(false);
                        Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_shengxingliudong", mEffectDummy, 1, this.OnEffectHandler1);
                    }
                    break;

                case "Button_Prompt":
                    mWidgetPrompt.gameObject.SetActive(false);
                    ModelViewer.Instance.Show("WndUpLevel", mUpLevelItem);
                    break;

                case "Button_Assemble":
                    if(mLevelIsMaxMark == false)
                    {
                        FlashFill();
                    }
                    else
                    {
                        mWidgetPrompt.gameObject.SetActive(true);
                        ModelViewer.Instance.Hide("WndUpLevel");
                    }
                    break;
            }
        }

        /// <summary>
        /// First effect finished: starts the second effect on the same anchor, whose callback sends
        /// the request.
        /// </summary>
        private void OnEffectHandler1(UEffect effect)
        {
            Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_shengxingkuangda", mEffectDummy, 1, this.OnEffectHandler2);
        }

        /// <summary>
        /// Second effect finished: sends the level-up request with the current selection.
        /// </summary>
        private void OnEffectHandler2(UEffect effect)
        {
            SubmitLevelUp(mUptakeItems);
        }

        /// <summary>
        /// Hands the current selection to the goods selection window, switches the menu to its
        /// state, and hides this window and its model. UpdateMaterialOrUptake is the entry that
        /// redisplays this window with a new list.
        /// </summary>
        private void OpenGoodsSelect(List<IBagItem> selectedItems)
        {
            Window<WndGoodsSelect>.Instance.InitWndGoodsSelect(selectedItems);
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_GoodsSel, false, null);
            Hide();

            ModelViewer.Instance.Hide("WndUpLevel");
        }

        /// <summary>
        /// Previews the result of the selected materials without changing the item. With no
        /// experience gained, the arrows and the preview column are hidden. Otherwise a temporary
        /// entity is built with the current experience plus the gain and the same super and star
        /// level, and its level, stats and experience bar are shown. For example, current
        /// experience 150 and a gain of 200 gives a preview built from 350.
        /// </summary>
        private void ShowSuccessfulData(uint gainExp)
        {
            if (gainExp == 0)
            {
                mUpLevelArrows.SetActive(false);
                HideItemDataShowAfterUpLv();
            }
            else
            {
                if (mUpLevelType == EMenuUpLevelType.EULT_Role)
                {
                    RoleDataEntity roleItem = mUpLevelItem as RoleDataEntity;
                    
                    RoleDataEntity newRoleData = new RoleDataEntity(roleItem.ResID, roleItem.CurrentExp + gainExp,
                                                                roleItem.CurrentSuperLevel, roleItem.CurrentStarLevel, true);

                    //Successful to show
                    SetItemDataShowAfterUpLv(mUpLevelType, newRoleData.CurrentShowLevel, newRoleData.CurrentOverflowShowLevel, newRoleData.CurrentShowLevelLimit, 0, 0, newRoleData.MaxHp);

                    //Exp info
                    SetUpLevelItemExp(newRoleData.CurrentExp, newRoleData.NextLevelExp, newRoleData.CurrentLevelLeastExp);
                }
                else
                {
                    WeaponDataEntity weaponItem = mUpLevelItem as WeaponDataEntity;

                    WeaponDataEntity newWeaponData = new WeaponDataEntity(weaponItem.ResID, weaponItem.CurrentExp + gainExp,
                                                                weaponItem.CurrentSuperLevel, weaponItem.CurrentStarLevel, true);
                    //Successful to show
                    SetItemDataShowAfterUpLv(mUpLevelType, newWeaponData.CurrentShowLevel, newWeaponData.CurrentOverflowShowLevel, newWeaponData.CurrentShowLevelLimit, newWeaponData.PhysicalAttack, newWeaponData.MaxMagazineNum, 0);

                    //Exp info
                    SetUpLevelItemExp(newWeaponData.CurrentExp, newWeaponData.NextLevelExp, newWeaponData.CurrentLevelLeastExp);
                }
            }
        }

        /// <summary>
        /// Receives the selection as its first argument. OnEffectHandler2 passes mUptakeItems,
        /// which as a List is not an object array, so it arrives wrapped as param[0].
        /// </summary>
        private void SubmitLevelUp(params object[] param)
        {
            List<IBagItem> uptakeItemList = param[0] as List<IBagItem>;

            // A non-negative return code counts as success and a negative one as failure.
            BagManager.Instance.PushUpLevelMsg(mUpLevelItem, uptakeItemList, delegate(VALLANIA.RETURN_CODE code, ulong itemBagID)
            {
                if (code >= 0)
                {
                    LevelUpSucceedOrFail(code, true);
                }
                else
                {
                    LevelUpSucceedOrFail(code, false);
                }
            });
        }

        /// <summary>
        /// On success, flags the assembly and bag windows, opens the success window and hides this
        /// window. On failure, shows the code's name in a message box, opening the box first if
        /// needed, and re-enables the submit button only when materials are still chosen.
        /// </summary>
        private void LevelUpSucceedOrFail(VALLANIA.RETURN_CODE code, bool succeed)
        {
            if (succeed == true)
            {
                Window<WndAssembly>.Instance.UpLvSucceedMark = true;
                Window<WndBag>.Instance.UpLvSucceedMark = true;

                WndUpSucceed.EUpSucceedType type = WndUpSucceed.EUpSucceedType.EUST_Level;
                // The gain is parsed from the text of mLabelGetExp, so that label must still hold
                // the number written by SetGainExpAndSpend. The last argument is true only for the
                // super-level success code.
                Window<WndUpSucceed>.Instance.InitUpSucceed(type, mUpLevelItem, (uint)System.Convert.ToInt32(mLabelGetExp.text),(code== VALLANIA.RETURN_CODE.CODE_SUPER_LVL_UP_SUCCESS) ? true:false);
                Hide();
            }
            else
            {
                if (Window<WndMsgBox>.Exist == false)
                {
                    Window<WndMsgBox>.Instance.Open();
                }

                Window<WndMsgBox>.Instance.SetMsg(code.ToString());

                ActiveSubmitButton(mUptakeItems.Count != 0);
                Window<WndMsgBox>.Instance.Show();
            }
        }

        #region Data Show
        /// <summary>
        /// Resets the panel for the item just set in Show: header, hidden preview column and
        /// material icons, zero gain and cost, and an empty selection. It then shows the current
        /// level, stats, experience bar and max-level mark for the role or weapon.
        /// </summary>
        private void InitDataShow()
        {
            //1.Up Level Item
            SetUpLevelItemIcon();
            mUpLevelArrows.SetActive(false);
            HideItemDataShowAfterUpLv();

            //2.Uptake Matetials
            HideUptakeItemIcons();

            //3.GainExp and Speed gold
            SetGainExpAndSpend(0, 0);

            mUptakeItems.Clear();

            if (mUpLevelType == EMenuUpLevelType.EULT_Role)
            {
                RoleDataEntity roleItem = mUpLevelItem as RoleDataEntity;

                SetItemDataShowBeforeUpLv(mUpLevelType, roleItem.CurrentShowLevel, roleItem.CurrentShowLevelLimit, 0, 0, roleItem.MaxHp);

                //Exp info
                SetUpLevelItemExp(roleItem.CurrentExp, roleItem.NextLevelExp, roleItem.CurrentLevelLeastExp);

                //The mark of level is max
                SetLevelIsMaxMark(roleItem.CurrentShowLevel, roleItem.CurrentShowLevelLimit);
            }
            else
            {
               WeaponDataEntity weaponItem = mUpLevelItem as WeaponDataEntity;

                SetItemDataShowBeforeUpLv(mUpLevelType, weaponItem.CurrentShowLevel, weaponItem.CurrentShowLevelLimit, weaponItem.PhysicalAttack, weaponItem.MaxMagazineNum, 0);

                //Exp info
                SetUpLevelItemExp(weaponItem.CurrentExp, weaponItem.NextLevelExp, weaponItem.CurrentLevelLeastExp);

                //The mark of level is max
                SetLevelIsMaxMark(weaponItem.CurrentShowLevel, weaponItem.CurrentShowLevelLimit);
            }
        }

        /// <summary>
        /// Sets the button component, its visual state and its collider together, so a disabled
        /// button both looks greyed out and stops receiving clicks.
        /// </summary>
        private void ActiveSubmitButton(bool active)
        {
            mButtonSubmit.enabled = active;
            mButtonSubmit.SetState(active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            mColliderSubmit.enabled = active;
        }

        /// <summary>
        /// Same three-part toggle for the quick-fill button.
        /// </summary>
        private void ActiveAssemblyButton(bool active)
        {
            mButtonAssembly.enabled = active;
            mButtonAssembly.SetState(active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            mColliderAssembly.enabled = active;
        }

        /// <summary>
        /// Sums SuperLevelGrowthChance over the chosen materials whose ResID equals the target's;
        /// other materials add nothing. For example, two matching materials with chances 5 and 10
        /// plus one different item give 15. Role or weapon data is picked per material by its
        /// ItemType.
        /// </summary>
        private uint GetIntensifyRate()
        {
            uint returnValue = 0;

            for(int i = 0; i < mUptakeItems.Count; ++i)
            {
                if(mUpLevelItem.ResID == mUptakeItems[i].ResID)
                {
                    if(mUptakeItems[i].ItemType == DataType.Player)
                    {
                        RoleDataEntity roleData = mUptakeItems[i] as RoleDataEntity;
                        returnValue += roleData.SuperLevelGrowthChance;
                    }
                    else
                    {
                        WeaponDataEntity weaponData = mUptakeItems[i] as WeaponDataEntity;
                        returnValue += weaponData.SuperLevelGrowthChance;
                    }
               }
            }

            return returnValue;
        }

        /// <summary>
        /// At or above the limit counts as max; for example, level 40 with limit 40 sets the mark.
        /// </summary>
        private void SetLevelIsMaxMark(uint curLevel, uint maxLevel)
        {
            mLevelIsMaxMark = (curLevel >= maxLevel) ? true : false;
        }

        /// <summary>
        /// Fills the free slots automatically. The target and the globally equipped player, primary
        /// weapon and secondary weapon are passed as exclusions, each added once, together with the
        /// current selection. The returned candidates are appended until four slots are used. Gain
        /// is the sum of each material's experience for the target's type, and cost is the per-item
        /// spend times the count. With one chosen material, five candidates and a spend of 100,
        /// three are added and the cost is 400.
        /// </summary>
        private void FlashFill()
        {
            List<IBagItem> filterItemList = new List<IBagItem>();
            filterItemList.Add(mUpLevelItem);
            if(BeldeVia.Data.Global.Player != mUpLevelItem)
            {
                filterItemList.Add(BeldeVia.Data.Global.Player);
            }
            if (BeldeVia.Data.Global.PriWeapon != mUpLevelItem)
            {
                filterItemList.Add(BeldeVia.Data.Global.PriWeapon);
            }
            if (BeldeVia.Data.Global.SecWeapon != mUpLevelItem)
            {
                filterItemList.Add(BeldeVia.Data.Global.SecWeapon);
            }

            List<IBagItem> flashItems = BagManager.Instance.GetFlashFillItems(mUpLevelItem.ItemType, filterItemList, mUptakeItems);

            List<IBagItem> newUptakeItem = new List<IBagItem>();
            newUptakeItem.AddRange(mUptakeItems);

            // Stops at whichever runs out first: the candidates or the free slots (4 minus the
            // chosen count).
            for (int i = 0; (i < flashItems.Count) && (i < (4 - mUptakeItems.Count)); ++i)
            {
                newUptakeItem.Add(flashItems[i]);
            }

            uint gainExp = 0;
            uint spend = 0;

            for (int i = 0; i < newUptakeItem.Count; ++i)
            {
                gainExp += newUptakeItem[i].GetExpOfProvide(mUpLevelItem.ItemType);
                spend += mUpLevelItemSpend;
            }

            UpdateMaterialOrUptake(newUptakeItem, gainExp, spend);
        }

        /// <summary>
        /// Plays an effect on the given object and returns it so the caller can track it for
        /// destruction.
        /// </summary>
        private UEffect PlayUIEffect(string effectStr, GameObject targetObj)
        {
            return Singleton<UEffectManager>.Instance.PlayEffect(effectStr, targetObj, false, true, null);
        }

        /// <summary>
        /// Destroys every tracked effect and empties the list, so refilling the slots does not
        /// stack effects.
        /// </summary>
        private void ClearEffect()
        {
            for (int i = 0; i < mEffects.Count; ++i)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mEffects[i]);
            }

            mEffects.Clear();
        }

        /// <summary>
        /// The header sprite is chosen by quality, offset by one: a quality value of 0 uses the
        /// sprite ending in 1.
        /// </summary>
        private void SetUpLevelItemIcon()
        {
            mSpriteIcon.spriteName = "ui_zp_name_" + ((int)mUpLevelItem.Quality + 1);
            mLabelName.text = mUpLevelItem.Name;     
        }

        /// <summary>
        /// Fills the current column, with the level as level/limit such as 12/40. Rows are switched
        /// by mUpLevelType: roles show only HP, weapons show attack and ammo. Callers pass 0 for
        /// the stats their type does not show.
        /// </summary>
        private void SetItemDataShowBeforeUpLv(EMenuUpLevelType upLvType, uint level, uint maxlevel, uint attack, uint ammo, uint hp)
        {
            mLevelPData.text = level.ToString() + "/" + maxlevel;
            mAttackPData.text = attack.ToString();
            mAmmoPData.text = ammo.ToString();
            mHpPData.text = hp.ToString();

            if (mUpLevelType == EMenuUpLevelType.EULT_Role)
            {
                mAttack.SetActive(false);
                mAmmo.SetActive(false);
                mHp.SetActive(true);
            }
            else
            {
                mAttack.SetActive(true);
                mAmmo.SetActive(true);
                mHp.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the preview column, used when nothing is selected or no experience would be
        /// gained.
        /// </summary>
        private void HideItemDataShowAfterUpLv()
        {
            mLevelBData.gameObject.SetActive(false);
            mAttackBData.gameObject.SetActive(false);
            mAmmoBData.gameObject.SetActive(false);
            mHpBData.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the preview column. A non-zero overflow level is added in parentheses, so level
        /// 40, overflow 3 and limit 40 shows 40(3)/40. All preview labels are made visible, and the
        /// row containers then decide which of them appear.
        /// </summary>
        private void SetItemDataShowAfterUpLv(EMenuUpLevelType upLvType, uint level, uint overLevel, uint maxLevel, uint attack, uint ammo, uint hp)
        {
            string overLevelString = overLevel == 0 ? string.Empty : "(" + overLevel + ")";

            mLevelBData.gameObject.SetActive(true);
            mLevelBData.text = level.ToString() + overLevelString + "/" + maxLevel;

            mAttackBData.gameObject.SetActive(true);
            mAttackBData.text = attack.ToString();
            
            mAmmoBData.gameObject.SetActive(true);
            mAmmoBData.text = ammo.ToString();

            mHpBData.gameObject.SetActive(true);
            mHpBData.text = hp.ToString();

            if (mUpLevelType == EMenuUpLevelType.EULT_Role)
            {
                mAttack.SetActive(false);
                mAmmo.SetActive(false);
                mHp.SetActive(true);
            }
            else
            {
                mAttack.SetActive(true);
                mAmmo.SetActive(true);
                mHp.SetActive(false);
            }
        }

        /// <summary>
        /// The label shows the experience still needed for the next level, and the bar shows
        /// progress within the current level measured from that level's minimum. For minimum 100,
        /// current 150 and next 300, the label shows 150 and the bar 50/200 = 0.25. When current is
        /// not below next, the label is blank and the bar full. Expects current not below the level
        /// minimum.
        /// </summary>
        private void SetUpLevelItemExp(uint curLevelExp, uint nextLevelExp, uint preLevelExp)
        {
            if(nextLevelExp > curLevelExp)
            {
                mExpLabel.text = (nextLevelExp - curLevelExp).ToString();
                mExpBar.value = (float)((float)(curLevelExp - preLevelExp) / (float)(nextLevelExp - preLevelExp));
            }
            else
            {
                mExpLabel.text = string.Empty;
                mExpBar.value = 1.0f;
            }
        }

        private void SetGainExpAndSpend(uint gainExp, uint spend)
        {
            mLabelGetExp.text = gainExp.ToString();
            mLabelSpend.text = spend.ToString();
        }

        private void HideUptakeItemIcons()
        {
            for(int i = 0; i < mUptakeIcons.Length; ++i)
            {
                mUptakeIcons[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows one icon per chosen material in slot order and hides the rest. The previous
        /// highlight effects are cleared first, then a new one is played on each filled slot.
        /// </summary>
        private void SetUptakeItemIcons()
        {
            ClearEffect();

            for (int i = 0; i < mUptakeIcons.Length; ++i)
            {
                if(i >= mUptakeItems.Count)
                {
                    mUptakeIcons[i].gameObject.SetActive(false);
                }
                else
                {
                    mUptakeIcons[i].gameObject.SetActive(true);
                    mUptakeIcons[i].spriteName = mUptakeItems[i].BagIcon;

                    UEffect effect = PlayUIEffect("fx_ui_shengxingkuang", mUptakeIcons[i].gameObject);
                    mEffects.Add(effect);
                }
            }
        }
        #endregion

        /// <summary>
        /// Entry point for a role or weapon. mUpLevelItem is assigned before the type check, so
        /// other item types return without showing the window but stay stored. The gold cost per
        /// material comes from the role or weapon growth value. Submit starts disabled because
        /// InitDataShow leaves the selection empty, while quick fill starts enabled.
        /// </summary>
        public void Show(IBagItem bagItem)
        {
            if (bagItem == null)
            {
                return;
            }

            mUpLevelItem = bagItem;

            if (mUpLevelItem.ItemType == DataType.Player)
            {
                mUpLevelType = EMenuUpLevelType.EULT_Role;

                RoleDataEntity roleData = mUpLevelItem as RoleDataEntity;
                mUpLevelItemSpend = roleData.Gold__ROLE_GROWTH_LV;
            }
            else if (mUpLevelItem.ItemType == DataType.WeaponPri || mUpLevelItem.ItemType == DataType.WeaponSec)
            {
                mUpLevelType = EMenuUpLevelType.EULT_Weapon;

                WeaponDataEntity weaponData = mUpLevelItem as WeaponDataEntity;
                mUpLevelItemSpend = weaponData.Gold__WEAPON_GROWTH_LV;
            }
            else
            {
                return;
            }

            ClearEffect();

            base.Show();

            InitDataShow();

            ActiveSubmitButton(false);
            ActiveAssemblyButton(true);

            ModelViewer.Instance.Show("WndUpLevel", bagItem);
        }

        /// <summary>
        /// Replaces the selection with a copy of the given items, then updates the icons, the gain
        /// and cost labels, the preview and the buttons. Submit is enabled only with at least one
        /// material, and quick fill is disabled once all four slots are full. Finally the window is
        /// shown again and the menu switched back to the level-up state.
        /// </summary>
        public void UpdateMaterialOrUptake(List<IBagItem> selectItems, uint gainExp, uint speedMoney)
        {
            mUptakeItems.Clear();

            for (int i = 0; i < selectItems.Count; ++i)
            {
                mUptakeItems.Add(selectItems[i]);
            }

            //Icon
            SetUptakeItemIcons();

            //GainExp and Spend
            SetGainExpAndSpend(gainExp, speedMoney);

            //1.Show
            ShowSuccessfulData(gainExp);

            //2.Submit button
            ActiveSubmitButton((mUptakeItems.Count == 0) ? false : true);

            //3.Assemble button
            ActiveAssemblyButton((mUptakeItems.Count == 4) ? false : true);

            Show();

            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_UpLevel, false, null);
        }
    }
}
