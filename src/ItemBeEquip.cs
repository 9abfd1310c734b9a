/*
 * Shows one worn piece of equipment in a slot of the equipment window, and takes it off or
 * upgrades it. setBeEquipmentInfo must run first. It builds the item's own EquipmentDataEntity
 * with a count of 1, along with the slot number and star display, and every later action reads
 * these. Clicking the icon opens WndEquipDetail with TakeOffEquipment and UpgradeEquipment as its
 * two button actions. Both work on state held by the WndEquipment instance: CurEquiped (indexed by
 * star level and keyed by slot), StarEquipCountDic, the bag's EquipmentItems and the attribute and
 * fighting totals. They also use GameDataManager's stock and gold.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class ItemBeEquip : WindowItem
    {
        //device id
        private UILabel mEquipID;
        //level
        private UILabel mLevel;
        //eequipment icon
        private UISprite mIcon;
        //eequipment quality
        private UISprite mQuality;
        // star
        private UIGrid starGrid;
        //slot id
        private int mSlotNum;
        /// <summary>
        /// Copied from the entity in setBeEquipmentInfo and only read back through StarLevel;
        /// take-off and upgrade index CurEquiped by the entity's own StarLevel instead.
        /// </summary>
        private uint starLevel;


        //param:parents transform
        public ItemBeEquip(WindowBase Owner, GameObject parent, string rename)
            : base(Owner, parent, rename)
        {
            //UI points to space
            mEquipID = Label("Label_EquipID");
            mLevel = Label("Label_Level");
            mIcon = Sprite("Sprite_Icon");
            mQuality = Sprite("Sprite_Quality");
            starGrid = Grid("Grid_Star");
        }

        //item transitions
        public int SlotNum
        {
            get { return mSlotNum; }
            set { mSlotNum = value; }
        }
        public UISprite Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }
        public UILabel Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }
        public UILabel EquipID
        {
            get { return mEquipID; }
            set { mEquipID = value; }
        }

        public UISprite Quality
        {
            get { return mQuality; }
        }

        public uint StarLevel
        {
            get
            {
                return starLevel;
            }
        }

        /// <summary>
        /// This item's own entity, rebuilt with a count of 1 by each setBeEquipmentInfo call. Its
        /// ID, EquipLvID and StarLevel choose the detail panel data and the CurEquiped entry to
        /// change.
        /// </summary>
        private EquipmentDataEntity mEquipmentDataEntity;
        public EquipmentDataEntity MEquipmentDataEntity
        {
            get
            {
                return mEquipmentDataEntity;
            }
        }
        public override string PrefabName
        {
            get { return "ItemBeEquip"; }
        }
        //This item had been added to the sub-function, the construction of data items
        public void setBeEquipmentInfo(EquipmentDataEntity ed, int slot)
        {
            // A new entity is made from ID and EquipLvID instead of keeping ed. The upgrade
            // callback passes this field back in, which rebuilds it from its values after Upgrade.
            mEquipmentDataEntity = new EquipmentDataEntity(ed.ID, ed.EquipLvID, 1);

            mLevel.text = "Lv:" + ed.Level.ToString();
            mIcon.spriteName = ed.BagIcon;
            mSlotNum = slot;
            ShowStars(ed.StarLevel);
            starLevel = ed.StarLevel;
            mQuality.spriteName = GameDataManager.QualityIconStr[(int)mEquipmentDataEntity.QualityValue];
        }
        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Sprite_Icon":
                    // Clicks do nothing unless WndEquipDetail already exists. During teach step 16
                    // the panel opens only at the EQUIP_INCITY_END_OFFEQUIP secondary step, after
                    // the step-begin message is sent. At any other step it opens on every click.
                    if (Window<WndEquipDetail>.Exist)
                    {
                        //refresh the data pop-up pages
                        if (GameDataManager.Instance.TeachStep == 16)
                        {
                            if (GameDataManager.Instance.TeachSecondaryStep[16] == EquipStep.EQUIP_INCITY_END_OFFEQUIP)
                            {
                                //send to open pop-up messages
                                TeachManeger.Instance.SendStepBeginMsg(16);

                                Window<WndEquipDetail>.Instance.Show();
                                Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID,
                                                             Localization.Get("1350003"), Localization.Get("1350004"),
                                                             () => { TakeOffEquipment(); }, () => { UpgradeEquipment(); }, mWndObject.transform.position, new Vector2(86.0f, 78.0f));
                            }

                        }
                        else
                        {
                            Window<WndEquipDetail>.Instance.Show();
                            Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID,
                                                             Localization.Get("1350003"), Localization.Get("1350004"),
                                                             () => { TakeOffEquipment(); }, () => { UpgradeEquipment(); }, mWndObject.transform.position, new Vector2(86.0f, 78.0f));
                        }
                    }
                    break;
            }

        }
        //refresh equipment detail page
        private void UpdateEquipDetail()
        {
            // Hide then Show reopens the panel, and InitPanel loads it again from this item's
            // entity so it shows the entity as it now stands.
            Window<WndEquipDetail>.Instance.Hide();
            Window<WndEquipDetail>.Instance.Show();
            Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID,
                                                                 Localization.Get("1350003"), Localization.Get("1350004"),
                                                                 () => { TakeOffEquipment(); }, () => { UpgradeEquipment(); }, mWndObject.transform.position, new Vector2(86.0f, 78.0f));
        }
        //Off the equipment
        private void TakeOffEquipment()
        {
            // Stays true unless a bag item with the same ID and EquipLvID takes the returned unit;
            // true then means a new bag item must be created.
            bool isFound = true;
            // Finds this slot's entry among the worn pieces of the entity's star level, removes it
            // and saves CurEquiped. The loop ends right after Remove, so enumeration never goes on
            // over the changed collection.
            foreach (var e in Window<WndEquipment>.Instance.CurEquiped[(int)mEquipmentDataEntity.StarLevel])
            {
                if (e.Key == mSlotNum)
                {
                    Window<WndEquipment>.Instance.CurEquiped[(int)mEquipmentDataEntity.StarLevel].Remove(e);
                    //save the data 
                    Window<WndEquipment>.Instance.SaveCurEquiped(Window<WndEquipment>.Instance.CurEquiped);
                    break;
                }
            }
            // Frees the slot and lowers that star level's worn count, which is the count DoEquip
            // compares with 8.
            Window<WndEquipment>.Instance.setHasEquip((int)mEquipmentDataEntity.StarLevel, mSlotNum, false);
            Window<WndEquipment>.Instance.StarEquipCountDic[(int)mEquipmentDataEntity.StarLevel]--;

            //create equipment in package
            foreach (ItemEquipment iei in Window<WndEquipment>.Instance.EquipmentItems)
            {
                // A match needs both ID and EquipLvID, so the same piece at another level gets its
                // own bag entry. The count lives only in the label text, which is parsed, raised
                // by one and written back: "2" becomes "3".
                if (iei.Entity.ID == mEquipmentDataEntity.ID && iei.Entity.EquipLvID == mEquipmentDataEntity.EquipLvID)
                {
                    //has the same equipment in bag
                    int num = int.Parse(iei.Count.text) + 1;
                    iei.Count.text = num.ToString();
                    isFound = false;
                    break;
                }
            }
            //don't have the same equipment in bag
            if (isFound)
            {
                ItemEquipment ie = new ItemEquipment(this, Window<WndEquipment>.Instance.GridEquipment.gameObject, null);
                ie.setEquipmentInfo(mEquipmentDataEntity, 1);
                Window<WndEquipment>.Instance.EquipmentItems.Add(ie);
            }
            //update the page
            Window<WndEquipment>.Instance.SortEquipmentItem();
            // The bag list is sorted first, then the grid is laid out again so a new or updated
            // item takes its place.
            Window<WndEquipment>.Instance.GridEquipment.Reposition();

            //Update the value attribute
            Window<WndEquipment>.Instance.UpdataAttribute(mEquipmentDataEntity, false);
            //Update fighting
            Window<WndEquipment>.Instance.CreatePlayerInfo();
            GameDataManager.Instance.AddEquipment(mEquipmentDataEntity.ID, mEquipmentDataEntity.EquipLvID, 1);
            // Leaves the worn list, whose attack buffs the next show adds again.
            Window<WndEquipment>.Instance.BeEquipItems.Remove(this);
            // Destroy leads to OnDestroy, which removes the game object at once; this item must
            // not be used afterwards.
            Destroy();
        }
        //Upgrade equipment
        private void UpgradeEquipment()
        {
            // Only the CurEquiped entry for this slot is upgraded, and its top level is
            // LevelGrowthIndex + MaxLevel - 1. With LevelGrowthIndex 100 and MaxLevel 10 the top
            // is 109, so EquipLvID 108 may rise to 109, while 109 gets the max-level warning.
            foreach (var itr in Window<WndEquipment>.Instance.CurEquiped[(int)mEquipmentDataEntity.StarLevel])
            {
                if (itr.Key == mSlotNum)
                {
                    //determine whether the highest level is reached
                    if (itr.Value.EquipLvID < (itr.Value.LevelGrowthIndex + itr.Value.MaxLevel - 1))
                    {
                        //Local equipment data upgrade, for the corresponding equipment to upgrade fighting attributes
                        Equipment_Groth_Lv egl = DataContainer<uint, Equipment_Groth_Lv>.Instance[(uint)(itr.Value.EquipLvID + 1)];
                        // The price is the Gold of the Equipment_Groth_Lv row for the next level
                        // id, EquipLvID + 1. All effects of the upgrade sit in the callback given
                        // to CostGold.
                        GameDataManager.Instance.CostGold(egl.Gold,
                            () =>
                            {
                                // UpdataAttribute runs with false before Upgrade and with true
                                // after it, so the totals are adjusted at the old level and then
                                // at the new one. The false form is the same one used when the
                                // piece is taken off.
                                Window<WndEquipment>.Instance.UpdataAttribute(mEquipmentDataEntity, false);//Get current properties

                                // Upgrade local equipment to improve the data
                                mEquipmentDataEntity.Upgrade(1);
                                // The CurEquiped entry is upgraded apart from this item's entity,
                                // and the save writes CurEquiped, so both must rise by the same
                                // step.
                                Window<WndEquipment>.Instance.UpdataAttribute(mEquipmentDataEntity, true);
                                //Update fighting
                                Window<WndEquipment>.Instance.CreatePlayerInfo();
                                //Upgrade equipment in the bag to cover the display
                                itr.Value.Upgrade(1);
                                //update the display data items
                                setBeEquipmentInfo(mEquipmentDataEntity, mSlotNum);

                                //save the data
                                Window<WndEquipment>.Instance.SaveCurEquiped(Window<WndEquipment>.Instance.CurEquiped);

                                //update the player gold display
                                Window<WndMain>.Instance.SetPlayerGold();
                                // The success window is shown if it exists and opened otherwise;
                                // either way it is filled with the new BuffList and Level.
                                if (Window<WndEquipUpSuccess>.Exist)
                                {
                                    Window<WndEquipUpSuccess>.Instance.Show();
                                    Window<WndEquipUpSuccess>.Instance.SetShowInfo(mEquipmentDataEntity.BuffList, mEquipmentDataEntity.Level);
                                }
                                else
                                {
                                    Window<WndEquipUpSuccess>.Instance.Open(true);
                                    Window<WndEquipUpSuccess>.Instance.SetShowInfo(mEquipmentDataEntity.BuffList, mEquipmentDataEntity.Level);
                                }
                                GameDataManager.Instance.UnLockGoogleAchievement("9", 1);
                            }
                        );
                        UpdateEquipDetail();
                        break;
                    }
                    else
                    {
                        //The highest level of the hint to the player to upgrade equipment
                        Window<WndEquipment>.Instance.ShowWarning(Localization.Get("1120003"));
                    }
                }
            }

        }

        private void ShowStars(uint count)
        {
            // Stars are capped at 5, so a StarLevel of 7 lights the same five stars as 5. Child i
            // shows when i < count: a count of 3 lights children 0 to 2 and hides the rest. A
            // missing grid leaves the stars untouched.
            if (count > 5)
            {
                count = 5;
            }
            if (starGrid != null)
            {
                for (int i = 0; i != starGrid.GetChildList().Count; ++i)
                {
                    starGrid.GetChild(i).gameObject.SetActive(i < count ? true : false);
                }
            }
        }

        protected override void OnDestroy()
        {
            // DestroyImmediate removes the game object at once rather than at the end of the
            // frame, before the base cleanup runs.
            UnityEngine.Object.DestroyImmediate(mWndObject);
            base.OnDestroy();
        }
    }
}
