/*
 * Drives the star-upgrade screen for a role or weapon. Show records the item and its type and
 * calls UpdateDataShow. That method lists the materials required for the next star against the
 * amounts in the bag and enables the upgrade button only when every amount suffices and the star
 * limit is not reached. It then has SetDataShow fill a before column from the item and an after
 * column from a preview built one star higher. Clicking the button sends the request through
 * BagManager; success refreshes the panel, locks the button and shows the max label, while failure
 * shows the return code in a message box.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndUpStar : Window<WndUpStar>
    {
        /// <summary>
        /// Picks which stat rows are shown: roles show attack as Hit plus HP, weapons show physical
        /// attack plus magazine size.
        /// </summary>
        private enum EMenuUpStarType
        {
            EUST_Role,
            EUST_Weapon
        }

        /// <summary>
        /// Label shown after a successful upgrade and hidden again by Show.
        /// </summary>
        private UILabel mLabelLvMax;

        public override string PrefabName { get { return "WndUpStar"; } }

        private UISprite mBeforeQuality;
        private UISprite mBeforeStar;
        private UISprite mAfterQuality;
        private UISprite mAfterStar;

        private UILabel mBeforeName;
        private UILabel mAfterName;

        private UILabel mLevelBData;
        private UILabel mLevelAData;

        private UILabel mAttackBData;
        private UILabel mAttackAData;

        private UILabel mAmmoBData;
        private UILabel mAmmoAData;

        private UILabel mHpBData;
        private UILabel mHpAData;

        /// <summary>
        /// Four material slots, each an icon plus an owned/needed count, bound to
        /// Sprite_MaterialIcon#0 to #3 and Label_MaterialNum#0 to #3.
        /// </summary>
        private UISprite[] mMaterialIcons = new UISprite[4];
        private UILabel[] mMaterialNums = new UILabel[4];

        private UIButton mButtonAssemble;
        /// <summary>
        /// Collider of the upgrade button; disabling it along with the disabled state stops clicks,
        /// not just changes the look.
        /// </summary>
        private BoxCollider mColiderAssemble;

        /// <summary>
        /// Item being upgraded, set by Show and used by the request and by every refresh.
        /// </summary>
        private IBagItem mUpStarItem;
        private EMenuUpStarType mUpStarType;

        /// <summary>
        /// Binds widgets by their names in the prefab; the B labels form the before column and the
        /// A labels the after column.
        /// </summary>
        protected override bool OnOpen()
        {
            mLabelLvMax       = Label("Label_LvMax");

            mBeforeQuality    = Sprite("Sprite_BQuality");
            mBeforeStar       = Sprite("Sprite_BStar");
            mAfterQuality     = Sprite("Sprite_AQuality");
            mAfterStar        = Sprite("Sprite_AStar");

            mBeforeName       = Label("Label_BName");
            mAfterName        = Label("Label_AName");

            mLevelBData       = Label("Label_LevelBData");
            mLevelAData       = Label("Label_LevelAData");

            mAttackBData      = Label("Label_AttackBData");
            mAttackAData      = Label("Label_AttackAData");

            mAmmoBData        = Label("Label_AmmoBData");
            mAmmoAData        = Label("Label_AmmoAData");

            mHpBData          = Label("Label_HpBData");
            mHpAData          = Label("Label_HpAData");

            for (int i = 0; i < 4; ++i)
            {
                mMaterialIcons[i] = Sprite("Sprite_MaterialIcon#" + i.ToString());
                mMaterialNums[i]  = Label("Label_MaterialNum#" + i.ToString());
            }

            mButtonAssemble         = UButton("Button_Assemble");
            mColiderAssemble        = Button("Button_Assemble");

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Assemble":
                    // A non-negative return code is treated as success and a negative one as
                    // failure.
                    BagManager.Instance.PushUpStarLevelMsg(mUpStarItem, (code, itemBagID) =>
                    {
                        if (code >= 0)
                        {
                            StarUpSucceedOrFail(code, true);
                        }
                        else
                        {
                            StarUpSucceedOrFail(code, false);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Hides this window's model viewer entry along with the window.
        /// </summary>
        protected override bool OnHide()
        {
            ModelViewer.Instance.Hide("WndUpStar");

            return true;
        }

        /// <summary>
        /// Fills both columns for beforeItem. The star sprite name ends in the star level, so star
        /// 3 uses the sprite ending in 3, and MakePixelPerfect resizes it to the sprite's own size.
        /// Roles hide the ammo label and its parent row and show HP; weapons do the reverse, so
        /// each row's container follows its value.
        /// </summary>
        private void SetDataShow(IBagItem beforeItem)
        {
            if (mUpStarType == EMenuUpStarType.EUST_Role)
            {
                RoleDataEntity oldRoleData = beforeItem as RoleDataEntity;

                //Before
                mBeforeStar.spriteName = "ui_zp_wq_xj_" + oldRoleData.CurrentStarLevel;
                mBeforeStar.MakePixelPerfect();

                mBeforeQuality.spriteName = "ui_zp_name_" + ((int)oldRoleData.Quality + 1);
                mBeforeName.text = oldRoleData.Name;
                mLevelBData.text = oldRoleData.CurrentShowLevel.ToString();
                mAttackBData.text = oldRoleData.Hit.ToString();
                mAmmoBData.gameObject.SetActive(false);
                mAmmoBData.transform.parent.gameObject.SetActive(false);
                mHpBData.transform.parent.gameObject.SetActive(true);
                mHpBData.gameObject.SetActive(true);
                mHpBData.text = oldRoleData.MaxHp.ToString();

                // At the star limit there is no next star, so the after column is blanked with
                // single spaces while the same rows stay visible.
                if (oldRoleData.CurrentStarLevel == oldRoleData.CurrentStarLevelLimit)
                {
                    mAfterStar.spriteName = " ";
                    mAfterQuality.spriteName = " ";
                    mAfterName.text = " ";
                    mLevelAData.text = " ";
                    mAttackAData.text = " ";
                    mAmmoAData.gameObject.SetActive(false);
                    mAmmoAData.transform.parent.gameObject.SetActive(false);
                    mHpAData.transform.parent.gameObject.SetActive(true);
                    mHpAData.gameObject.SetActive(true);
                    mHpAData.text = " ";
                }
                else
                {
                    // Preview entity with the same ResID, experience and super level and one more
                    // star, used only for display.
                    RoleDataEntity newRoleData = new RoleDataEntity(oldRoleData.ResID, oldRoleData.CurrentExp, oldRoleData.CurrentSuperLevel, oldRoleData.CurrentStarLevel + 1, true);

                    //After
                    mAfterStar.spriteName = "ui_zp_wq_xj_" + newRoleData.CurrentStarLevel;
                    mAfterStar.MakePixelPerfect();

                    mAfterQuality.spriteName = "ui_zp_name_" + ((int)newRoleData.Quality + 1);
                    mAfterName.text = newRoleData.Name;
                    mLevelAData.text = newRoleData.CurrentShowLevel.ToString();
                    mAttackAData.text = newRoleData.Hit.ToString();
                    mAmmoAData.gameObject.SetActive(false);
                    mAmmoAData.transform.parent.gameObject.SetActive(false);
                    mHpAData.transform.parent.gameObject.SetActive(true);
                    mHpAData.gameObject.SetActive(true);
                    mHpAData.text = newRoleData.MaxHp.ToString();
                }
            }
            else
            {
                // The weapon branch mirrors the role one, with magazine size in place of HP.
                WeaponDataEntity oldWeaponData = beforeItem as WeaponDataEntity;

                //Before
                mBeforeStar.spriteName = "ui_zp_wq_xj_" + oldWeaponData.CurrentStarLevel;
                mBeforeStar.MakePixelPerfect();

                mBeforeQuality.spriteName = "ui_zp_name_" + ((int)oldWeaponData.Quality + 1);
                mBeforeName.text = oldWeaponData.Name;
                mLevelBData.text = oldWeaponData.CurrentShowLevel.ToString();
                mAttackBData.text = oldWeaponData.PhysicalAttack.ToString();
                mHpBData.gameObject.SetActive(false);
                mHpBData.transform.parent.gameObject.SetActive(false);
                mAmmoBData.transform.parent.gameObject.SetActive(true);
                mAmmoBData.gameObject.SetActive(true);
                mAmmoBData.text = oldWeaponData.MaxMagazineNum.ToString();
                if (oldWeaponData.CurrentStarLevel == oldWeaponData.CurrentStarLevelLimit)
                {
                    mAfterStar.spriteName = " ";
                    mAfterQuality.spriteName = " ";
                    mAfterName.text = " ";
                    mLevelAData.text = " ";
                    mAttackAData.text = " ";
                    mHpAData.gameObject.SetActive(false);
                    mHpAData.transform.parent.gameObject.SetActive(false);
                    mAmmoAData.transform.parent.gameObject.SetActive(true);
                    mAmmoAData.gameObject.SetActive(true);
                    mAmmoAData.text = " ";
                }
                else
                {
                    WeaponDataEntity newWeaponData = new WeaponDataEntity(oldWeaponData.ResID, oldWeaponData.CurrentExp, oldWeaponData.CurrentSuperLevel, oldWeaponData.CurrentStarLevel + 1, true);
                    mAfterStar.spriteName = "ui_zp_wq_xj_" + newWeaponData.CurrentStarLevel;
                    mAfterStar.MakePixelPerfect();

                    mAfterQuality.spriteName = "ui_zp_name_" + ((int)newWeaponData.Quality + 1);
                    mAfterName.text = newWeaponData.Name;
                    mLevelAData.text = newWeaponData.CurrentShowLevel.ToString();
                    mAttackAData.text = newWeaponData.PhysicalAttack.ToString();
                    mHpAData.gameObject.SetActive(false);
                    mHpAData.transform.parent.gameObject.SetActive(false);
                    mAmmoAData.transform.parent.gameObject.SetActive(true);
                    mAmmoAData.gameObject.SetActive(true);
                    mAmmoAData.text = newWeaponData.MaxMagazineNum.ToString();
                }
            }
        }

        /// <summary>
        /// Success refreshes the panel and then forces the button off, overriding the state
        /// UpdateDataShow just set. It also shows the max label and flags the assembly and bag
        /// windows. Failure opens the message box if needed and shows a fixed prefix followed by
        /// the return code.
        /// </summary>
        private void StarUpSucceedOrFail(VALLANIA.RETURN_CODE ret_code, bool succeed)
        {
            if (succeed)
            {
                UpdateDataShow();
                mButtonAssemble.SetState(UIButtonColor.State.Disabled, true);
                mColiderAssemble.enabled = false;
                mLabelLvMax.gameObject.SetActive(true);
                
                Window<WndAssembly>.Instance.UpStarSucceedMark = true;
                Window<WndBag>.Instance.UpStarSucceedMark = true;
            }
            else
            {
                if(!Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Open();
                }
                Window<WndMsgBox>.Instance.SetMsg("强化失败!" + ret_code);
                Window<WndMsgBox>.Instance.Show();
            }
        }

        /// <summary>
        /// Recomputes the material slots and whether the upgrade is possible. i counts filled slots
        /// across the role or weapon list. Each material's icon comes from the material table by
        /// ID, its count shows owned/needed such as 3/5, and any shortfall clears mark. Reaching
        /// the star limit also clears mark. Expects at most four materials, the number of slots.
        /// </summary>
        private void UpdateDataShow()
        {
            bool mark = true;
			
            int i = 0;
				
            //Materioal
			if (mUpStarType ==  EMenuUpStarType.EUST_Role)     
			{
                RoleDataEntity roleData = mUpStarItem as RoleDataEntity;
                if(roleData != null)
                {
                    for (int j = 0; j < roleData.MaterialsToNext.Count; ++j)
                    {
                        string keyString = roleData.MaterialsToNext[j].ID;
                        string iconString = DataContainer<string, Deploy.MATERIAL>.Instance[keyString].BagIcon;
                        uint materialNeedNum = roleData.MaterialsToNext[j].Number;
                        uint curMatrialNeedNum = Data.Global.Bag.GetNumber(DataType.Material, keyString);

                        mMaterialIcons[i].gameObject.SetActive(true);
                        mMaterialIcons[i].spriteName = iconString;
                        mMaterialNums[i].text = curMatrialNeedNum + "/" + materialNeedNum;

                        if(mark == true && curMatrialNeedNum < materialNeedNum)
                        {
                            mark = false;
                        }

                        ++i;
                    }

                    if(roleData.CurrentStarLevel == roleData.CurrentStarLevelLimit)
                    {
                        mark = false;
                    }
                }               
			}
            else
            {
                WeaponDataEntity weaponData = mUpStarItem as WeaponDataEntity;
                if(weaponData != null)
                {  
                    for (int k = 0; k < weaponData.MaterialToNext.Count; ++k)
                    {
                        string keyString = weaponData.MaterialToNext[k].ID;
                        string iconString = DataContainer<string, Deploy.MATERIAL>.Instance[keyString].BagIcon;
                        uint materialNeedNum = weaponData.MaterialToNext[k].Number;
                        uint curMatrialNeedNum = Data.Global.Bag.GetNumber(DataType.Material, keyString);

                        mMaterialIcons[i].gameObject.SetActive(true);
                        mMaterialIcons[i].spriteName = iconString;
                        mMaterialNums[i].text = curMatrialNeedNum + "/" + materialNeedNum;

                        if (mark == true && curMatrialNeedNum < materialNeedNum)
                        {
                            mark = false;
                        }

                        ++i;
                    }

                    if (weaponData.CurrentStarLevel == weaponData.CurrentStarLevelLimit)
                    {
                        mark = false;
                    }
                }
            }

            // Hides the icons of the slots after the last filled one; with two materials, slots 2
            // and 3 are hidden.
            for (int j = i; j < 4; ++j)
            {
                mMaterialIcons[j].gameObject.SetActive(false);
            }

            // The button's visual state and its collider both follow mark.
            if (!mark)
            {
                mButtonAssemble.SetState(UIButtonColor.State.Disabled, true);
                mColiderAssemble.enabled = false;
            }
            else
            {
                mButtonAssemble.SetState(UIButtonColor.State.Normal, true);
                mColiderAssemble.enabled = true;
            }

            // The columns are filled last, from the same item.
            SetDataShow(mUpStarItem);
        }

        /// <summary>
        /// Entry point. Items other than roles and weapons return without showing the window but
        /// stay stored in mUpStarItem. The model viewer receives the item twice, and the max label
        /// is hidden so a newly shown item starts without it.
        /// </summary>
        public void Show(IBagItem bagItem)
        {
            if (bagItem == null)
            {
                return;
            }

            mUpStarItem = bagItem;

            if (mUpStarItem.ItemType == DataType.Player)
            {
                mUpStarType = EMenuUpStarType.EUST_Role;
            }
			else if (mUpStarItem.ItemType == DataType.WeaponPri || mUpStarItem.ItemType == DataType.WeaponSec)
            {
                mUpStarType = EMenuUpStarType.EUST_Weapon;
            }
            else
            {
                return;
            }

            base.Show();

            UpdateDataShow();

            ModelViewer.Instance.Show("WndUpStar", bagItem, bagItem);

            mLabelLvMax.gameObject.SetActive(false);
        }
    }
}
