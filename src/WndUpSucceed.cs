/*
 * Shows the result screen after an item is levelled up or starred up, comparing its stats before
 * and after. InitUpSucceed is the entry point. It accepts only roles and primary or secondary
 * weapons, records the item and the kind of upgrade, and fills the tip sprite, stat labels,
 * experience bar and star skill rows. It then hides the main menu and shows the window. The
 * setters read controls cached by OnOpen. Any click hides the window, restores the menu and
 * reopens the level or star screen for the same item.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia;

namespace BeldeVia
{
    public class WndUpSucceed : Window<WndUpSucceed>
    {
        public enum EUpSucceedType
        {
            EUST_Level,
            EUST_Star,
        }

        public enum EItemType
        {
            EIT_Role,
            EIT_Weapon,
        }

		// 窗口控件
		private UISprite mSpriteTips;

		private UILabel mLevelPData = null;

		private UILabel mAttackPData = null;
		private UILabel mAmmoPData = null;
		private UILabel mHpPData = null;
		private UILabel mSLevelPData = null;

		private UILabel mLevelBData = null;

		private UILabel mAttackBData = null;
		private UILabel mAmmoBData = null;
		private UILabel mHpBData = null;
		private UILabel mSLevelBData = null;

		private UITable mTableBaseData = null;

		private UIProgressBar mExpBar = null;
		private UnityEngine.GameObject mAttack = null;
		private UnityEngine.GameObject mAmmo = null;
		private UnityEngine.GameObject mHp = null;

        /// <summary>
        /// Five star skill slots; OnOpen and SetStarSkills use the same fixed count, matched to
        /// controls named with suffixes #0 to #4.
        /// </summary>
        private UILabel[] mStarSkillDescribes = new UILabel[5];
        private UnityEngine.GameObject[] mStarSkillObjects = new UnityEngine.GameObject[5];

		private UILabel mExpLabel = null;

        /// <summary>
        /// Set by InitUpSucceed and read later by SetTips and HideUpSucceed to pick the tip sprite
        /// and which upgrade screen to return to.
        /// </summary>
        EUpSucceedType mUpSucceedType;

        EItemType mItemType;

        /// <summary>
        /// The upgraded item, kept so HideUpSucceed can reopen the upgrade screen on it.
        /// </summary>
        IBagItem mUpItem;

        public override string PrefabName
		{
			get
			{
				return "WndUpSucceed";
			}
		}

		// 执行窗体打开后的操作
		protected override bool OnOpen()
		{
            // Caches each control by its name in the prefab; every setter below writes through
            // these fields.
            mSpriteTips = Sprite("Sprite_Tips");

            mLevelPData = Label("Label_LevelPData");
            mAttackPData = Label("Label_AttackPData");
            mAmmoPData = Label("Label_AmmoPData");
            mHpPData = Label("Label_HpPData");
            mSLevelPData = Label("Label_SLevelPData");

            mLevelBData = Label("Label_LevelBData");
            mAttackBData = Label("Label_AttackBData");
            mAmmoBData = Label("Label_AmmoBData");
            mHpBData = Label("Label_HpBData");
            mSLevelBData = Label("Label_SLevelBData");

            mTableBaseData = Table("Table_BaseData");

            mExpBar = Progressbar("ProgressBar_Exp");

            mExpLabel = Label("Label_Exp");

            mAttack = Helper.Find(mWndObject.transform, "Attack", false).gameObject;
            mAmmo = Helper.Find(mWndObject.transform, "Ammo", false).gameObject;
            mHp = Helper.Find(mWndObject.transform, "Hp", false).gameObject;

            for (int i = 0; i < 5; ++i)
            {
                mStarSkillDescribes[i] = Label("Label_Describe#" + i);
                mStarSkillObjects[i] = Helper.Find(mWndObject.transform, "StarSkill#" + i, false).gameObject;
            }

			return true;
		}

		protected override bool OnHide()
		{
            // Rows are switched off on hide so that SetItemDataShow re-enables only Hp for a role,
            // or Attack and Ammo for a weapon.
            mAttack.SetActive(false);
            mAmmo.SetActive(false);
            mHp.SetActive(false);

			return true;
		}

		protected override void OnClicked(UnityEngine.GameObject go)
		{
            HideUpSucceed();
		}

        void SetTips(bool intensify)
        {
            // An intensify result always uses the level-up sprite; otherwise a level upgrade uses
            // it and a star upgrade uses the other sprite.
            if (intensify)
            {
                mSpriteTips.spriteName = "ui_cz_sjcg";
                return;
            }

            if(EUpSucceedType.EUST_Level == mUpSucceedType)
            {
                mSpriteTips.spriteName = "ui_cz_sjcg";
            }
            else
            {
                mSpriteTips.spriteName = "ui_cz_yfcg";
            }
        }
       
        void SetItemDataShow(IBagItem Item, uint gainExp, bool intensify)
        {
            if (EItemType.EIT_Role == mItemType)
            {
                mHp.SetActive(true);

                RoleDataEntity Role = Item as RoleDataEntity;
                // A role has no attack or ammo, so zeros are passed; the weapon branch passes zero
                // hp instead.
                SetItemDataShowAfterUpLv(
                    Role.CurrentShowLevel,
                    Role.CurrentOverflowShowLevel,
                    Role.CurrentShowLevelLimit,
                    0,
                    0,
                    Role.MaxHp,
                    Role.CurrentSuperLevel
                    );

                // The before state is rebuilt as a fresh entity with the experience minus gainExp
                // and the same super and star levels, so the earlier level comes from that
                // entity's own calculation.
                RoleDataEntity RoleB = new RoleDataEntity(Role.ResID, Role.CurrentExp-gainExp, Role.CurrentSuperLevel, Role.CurrentStarLevel,true);
                SetItemDataShowBeforeUpLv(
                    RoleB.CurrentShowLevel,
                    RoleB.CurrentShowLevelLimit,
                    0,
                    0,
                    RoleB.MaxHp,
                    RoleB.CurrentSuperLevel
                    );

                SetNextLevelExp(Role.CurrentExp, Role.NextLevelExp, Role.CurrentLevelLeastExp);

                SetStarSkills(Role.StarLevel, intensify, Role.BuffInfoOfMaxStarLevel);
            }
            else
            {
                mAttack.SetActive(true);
                mAmmo.SetActive(true);
                
                WeaponDataEntity Weapon = Item as WeaponDataEntity;
                SetItemDataShowAfterUpLv(
                    Weapon.CurrentShowLevel,
                    Weapon.CurrentOverflowShowLevel,
                    Weapon.CurrentShowLevelLimit,
                    Weapon.PhysicalAttack,
                    Weapon.MaxMagazineNum,
                    0,
                    Weapon.CurrentSuperLevel
                    );

                WeaponDataEntity WeaponB = new WeaponDataEntity(Weapon.ResID, Weapon.CurrentExp - gainExp, Weapon.CurrentSuperLevel, Weapon.CurrentStarLevel,true);
                SetItemDataShowBeforeUpLv(
                    WeaponB.CurrentShowLevel,
                    WeaponB.CurrentShowLevelLimit,
                    WeaponB.PhysicalAttack,
                    WeaponB.MaxMagazineNum,
                    0,
                    WeaponB.CurrentSuperLevel
                    );

                SetNextLevelExp(Weapon.CurrentExp, Weapon.NextLevelExp, Weapon.CurrentLevelLeastExp);

                SetStarSkills(Weapon.StarLevel, intensify, Weapon.BuffInfoOfMaxStarLevel);
            }

            // Reposition runs after the rows were toggled so the table layout reflects the rows
            // just switched on.
            mTableBaseData.enabled = true;
            mTableBaseData.Reposition();
        }

        void SetItemDataShowBeforeUpLv(uint level, uint maxlevel, uint attack, uint ammo, uint hp, uint superLevel)
        {
            // Fills the P-named labels, which SetItemDataShow uses for the state before the
            // upgrade.
            mLevelPData.text = level.ToString() + "/" + maxlevel;
            mAttackPData.text = attack.ToString();
            mAmmoPData.text = ammo.ToString();
            mHpPData.text = hp.ToString();
            mSLevelPData.text = superLevel.ToString();
        }

        void SetItemDataShowAfterUpLv(uint level, uint overLevel, uint maxLevel, uint attack, uint ammo, uint hp, uint superLevel)
        {
            // An overflow level appears in brackets only when non-zero: level 20, overflow 3,
            // limit 20 shows 20(3)/20, and with overflow 0 it shows 20/20.
            string strOverLevel = (overLevel == 0)? string.Empty: "(" + overLevel + ")";
            mLevelBData.text = level.ToString()+ strOverLevel + "/" + maxLevel;
            mAttackBData.text = attack.ToString();
            mAmmoBData.text = ammo.ToString();
            mHpBData.text = hp.ToString();
            mSLevelBData.text = superLevel.ToString();
        }

        void SetNextLevelExp(uint curLevelExp, uint nextLevelExp, uint preLevelExp)
        {
            if (nextLevelExp > curLevelExp)
            {
                mExpLabel.text = (nextLevelExp - curLevelExp).ToString();
                // Example: level floor 100, current 150, next 300 shows 150 still needed and a bar
                // at (150-100)/(300-100) = 0.25; the float cast makes this a fractional division.
                mExpBar.value = (float)(curLevelExp - preLevelExp) / (nextLevelExp - preLevelExp);
            }
            else
            {
                // Once current experience has reached the next threshold, the label is cleared and
                // the bar shown full.
                mExpLabel.text = string.Empty;
                mExpBar.value = 1.0f;
            }
        }

        void SetStarSkills(uint curStarLv, bool intensify, List<string> buffList)
        {
            for (int index = 0; index < 5; ++index)
            {
                // Slots beyond the buff list are hidden, so a list of three leaves slots 3 and 4
                // off.
                if (index > buffList.Count - 1)
                {
                    mStarSkillObjects[index].SetActive(false);
                }
                else
                {
                    mStarSkillObjects[index].SetActive(true);
                    mStarSkillDescribes[index].text = buffList[index];
                    // A skill is green only when its 1-based slot is below the star level, e.g.
                    // star level 3 colours slots 1 and 2 green and slot 3 onward grey.
                    if ((index + 1) < curStarLv)
                    {
                        mStarSkillDescribes[index].color = new Color(0, 1, 0);
                    }
                    else
                    {
                        mStarSkillDescribes[index].color = new Color(0.5f, 0.5f, 0.5f);
                    }
                }
            }
        }

        void HideUpSucceed()
        {
            Hide();
            // Reverses the menu hiding done in InitUpSucceed.
            Window<WndMenu>.Instance.WndObject.SetActive(true);
            if (EUpSucceedType.EUST_Level == mUpSucceedType)
            {
                Window<WndUpLevel>.Instance.Show(mUpItem);
            }
            else
            {
                Window<WndUpStar>.Instance.Show(mUpItem);
            }
        }

        public void InitUpSucceed(EUpSucceedType usType, IBagItem Item, uint gainExp, bool intensify)
        {
            // Any item type other than role or the two weapon kinds returns at once, leaving the
            // window unshown and its previous state untouched.
            if (DataType.Role ==Item.ItemType)
            {
                mItemType = EItemType.EIT_Role;
            }
            else if (DataType.WeaponPri == Item.ItemType || DataType.WeaponSec == Item.ItemType)
            {
                mItemType = EItemType.EIT_Weapon;
            }
            else
            {
                return;
            }

            mUpItem = Item;
            mUpSucceedType = usType;
            // 设置tips显示
            SetTips(intensify);
            // 设置物品数据显示
            SetItemDataShow(mUpItem, gainExp, intensify);

            // The main menu stays hidden while this window is shown; HideUpSucceed turns it back
            // on.
            Window<WndMenu>.Instance.WndObject.SetActive(false);

            Show();
        }  
   }
}
