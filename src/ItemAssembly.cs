/*
 * Shows one page of an assembly window's item grid as a row of slot items and keeps the
 * WndAssembly singleton's "previous" selection pointing at an equipped item. The constructor
 * builds gridNum slots once, and only when a data list is given. Each slot shows the list entry at
 * startIndex * gridNum + slot index, or hides itself when that index is past the end. ResetItemBag
 * refills the same slots for another page without recreating them. Each ItemAssemblyGrid draws
 * quality, icon, star level, an equip mark and a fight-point marker, and on click hands itself and
 * its item to WndAssembly's details widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemAssembly : WindowItem
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy, so later changes to that list show up on the
        /// next ResetItemBag.
        /// </summary>
        private List<IBagItem> mDataSource;
        private int mGridNum;
        private List<ItemAssemblyGrid> mGrids = new List<ItemAssemblyGrid>();

        public ItemAssembly(WindowBase owner, GameObject parent, string rename,
            int gridNum, List<IBagItem> dataSource, int startIndex)
            :base(owner, parent, rename)
        {
            mDataSource = dataSource;
            mGridNum = gridNum;

            // With a null data source no slots are created, so mGrids stays empty and ResetItemBag
            // and OnDestroy have nothing to do.
            if (null != mDataSource)
            {
                for (int j = 0; j < gridNum; j++)
                {
                    // Slots are named "ItemAssemblyGrid0", "ItemAssemblyGrid1" and so on, in the
                    // same order as mGrids.
                    ItemAssemblyGrid iag = new ItemAssemblyGrid(this, WndObject, "ItemAssemblyGrid" + j);

                    SetItemAssemblyGrids(iag, startIndex, j);

                    mGrids.Add(iag);
                }
            }
        }

        public override string PrefabName
        {
            get { return "ItemAssembly"; }
        }

        private void SetItemAssemblyGrids(ItemAssemblyGrid iag, int startIndex, int gridIndex)
        {
            // startIndex counts pages, not items: with mGridNum 8, startIndex 2 and gridIndex 3
            // the entry read is 2 * 8 + 3 = 19.
            int dataIndex = startIndex * mGridNum + gridIndex;

            // Only the upper bound is checked. For example, with 20 entries and 8 slots, page 2
            // covers indexes 16 to 23, so slots 4 to 7 are hidden.
            bool isHasData = (dataIndex >= mDataSource.Count) ? false : true;

            if (isHasData)
            {
                IBagItem data = mDataSource[dataIndex];

                //判断这个物品的ID是不是等于当前身上穿的，默认显示穿的武器/王者
                bool isEquipped = data.BagID == Data.Global.Player.BagID ||
                                    data.BagID == Data.Global.PriWeapon.BagID || 
                                    data.BagID == Data.Global.SecWeapon.BagID ||
                                    (null != Data.Global.StrategicProp && data.BagID == Data.Global.StrategicProp.BagID);

                // The equip mark is decided here from the player's current role, both weapons and,
                // when one is set, the strategic prop. It is not taken from any stored selection.
                iag.InitGrid(data, true, isEquipped);

                //如果是默认穿的物品，那么给WndAssembly赋值默认穿的物品的背包ID
                if (isEquipped)
                {
                    // Every equipped slot overwrites these two values in slot order. If several
                    // equipped items share a page, the last one filled wins.
                    BeldeVia.Window<WndAssembly>.Instance.PreBagID = iag.BagID;
                    BeldeVia.Window<WndAssembly>.Instance.PreAGrid = iag;
                }
            }
            else
            {
                iag.InitGrid();
            }
        }


        public void ResetItemBag(int startIndex)
        {
            for (int i = 0; i < mGrids.Count; i++)
            {
                SetItemAssemblyGrids(mGrids[i], startIndex, i);
            }
        }


        protected override void OnDestroy()
        {
            for (int i = 0; i < mGrids.Count; i++)
            {
                mGrids[i].Destroy();
            }
            mGrids.Clear();
        }
    }

    /// <summary>
    /// A single slot: it caches the shown item's BagID and ResID and sets its sprites from the
    /// item's quality, icon and star level. It also compares the item's fight point with the item
    /// currently worn in the same role.
    /// </summary>
    public sealed class ItemAssemblyGrid : WindowItem
    {
        private IBagItem mBagItem;
        private DataType mGridType;

        private string mResID;
        private ulong mBagID;

        private UISprite mBackground;
        private UISprite mIcon;
        private UISprite mUp;

        private UISprite mSpriteEquip;
        private UISprite mSpriteStar;

        private GameObject mStarBg;

        public ItemAssemblyGrid(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mBackground = Sprite("Sprite_Quality");
            mIcon = Sprite("Sprite_Icon");
            mUp = Sprite("Sprite_Up");

            mSpriteEquip = Sprite("Sprite_Equip");
            mSpriteStar = Sprite("Sprite_Star");

            // The star sprite's parent is the frame toggled for strategic props, so hiding it
            // hides the star and its background together.
            mStarBg = mSpriteStar.transform.parent.gameObject;
        }

        public override string PrefabName
        {
            get { return "ItemAssemblyGrid"; }
        }


        public IBagItem BagItem
        {
            get { return mBagItem; }
        }
        

        public ulong BagID
        {
            get { return mBagID; }
        }

        /// <summary>
        /// Reads the visible state of the equip mark, so InitGrid, Equip and Disboard all change
        /// what this returns.
        /// </summary>
        public bool IsEquipped
        {
            get { return mSpriteEquip.gameObject.activeSelf; }
        }


        //初始化一个普通格子（isUp表示是否有增长变化）
        public void InitGrid(IBagItem data, bool isUp = true, bool isEquipped = false)
        {
            WndObject.SetActive(true);
            
            mBagItem = data;
            mGridType = data.ItemType;

            mBagID = data.BagID;
            mResID = data.ResID;

            // The quality enum's integer value is shifted by one, so a quality of 0 picks
            // "ui_zp_icon_1".
            mBackground.spriteName = "ui_zp_icon_" + ((int)data.Quality + 1).ToString();
            mSpriteEquip.gameObject.SetActive(isEquipped);

            mIcon.spriteName = data.BagIcon;

            // Strategic props have no star level. Their marker is compared only against the
            // equipped strategic prop, and it is forced to state 1 when none is equipped.
            if (data.ItemType == DataType.StrategicProp)
            {
                mStarBg.SetActive(false);

                StrategicPropDataEntity _data = data as StrategicPropDataEntity;
                if (Data.Global.StrategicProp == null)
                {
                    SetFightPointIcon(1);
                }
                else
                {
                    // If the item is not a StrategicPropDataEntity, the marker keeps whatever
                    // state the previous item in this slot left.
                    if(null!=_data)
                        SetFightPointIcon(CompareFightPoint(Data.Global.StrategicProp.FightPoint, 
                                                           _data.FightPoint));
                }
            }
            else
            {
                mStarBg.SetActive(true);
                // A primary weapon is compared with the equipped primary weapon, and a secondary
                // one with the equipped secondary weapon.
                if (data.ItemType == DataType.WeaponPri || data.ItemType == DataType.WeaponSec)
                {
                    WeaponDataEntity _data = data as WeaponDataEntity;
                    if (null != _data)
                    {
                        // The star sprite name is built from StarLevel, so level 3 gives
                        // "ui_zp_wq_xj_3". MakePixelPerfect then resizes the sprite to the new
                        // image.
                        mSpriteStar.spriteName = "ui_zp_wq_xj_" + _data.StarLevel;
                        mSpriteStar.MakePixelPerfect();
                        if (data.ItemType == DataType.WeaponPri)
                        {
                            SetFightPointIcon(CompareFightPoint(Data.Global.PriWeapon.FightPoint, 
                                                                _data.FightPoint));
                        }
                        else
                        {
                            SetFightPointIcon(CompareFightPoint(Data.Global.SecWeapon.FightPoint, 
                                                                _data.FightPoint));
                        }
                    }
                }
                else
                {
                    // Any item type other than strategic prop or weapon is treated as role data
                    // and compared with the player's current role.
                    RoleDataEntity _data = data as RoleDataEntity;

                    if (null != _data)
                    {
                        mSpriteStar.spriteName = "ui_zp_wq_xj_" + _data.StarLevel;
                        mSpriteStar.MakePixelPerfect();
                        SetFightPointIcon(CompareFightPoint(Data.Global.Player.FightPoint, 
                                                            _data.FightPoint));
                    }
                }
            }
        }

        /// <summary>
        /// An empty slot is hidden and its item cleared. The cached BagID and ResID keep their last
        /// values.
        /// </summary>
        public void InitGrid()
        {
            WndObject.SetActive(false);
            mBagItem = null;
        }


        public void Equip()
        {
            mSpriteEquip.gameObject.SetActive(true);
        }

        public void Disboard()
        {
            mSpriteEquip.gameObject.SetActive(false);
        }


        protected override void OnClicked(GameObject go)
        {
            Window<WndAssembly>.Instance.OpenDetailsWidget();
            Window<WndAssembly>.Instance.SetDetailsWidget(this, mBagItem);
        }


        /// <summary>
        /// Returns 0 when the points are equal, -1 when the candidate is stronger and 1 when the
        /// current one is stronger. For example, current 100 against item 120 gives -1.
        /// </summary>
        private int CompareFightPoint(uint curFightPoint, uint itemFightPoint)
        {
            if (curFightPoint == itemFightPoint)
            {
                return 0;
            }
            else if (curFightPoint < itemFightPoint)
            {
                return -1;
            }
            else //curFightPoint > itemFightPoint
            {
                return 1;
            }
        }

        /// <summary>
        /// State 0 hides the marker, while 1 and -1 show it with two different sprites. Any other
        /// value leaves the marker as it was.
        /// </summary>
        private void SetFightPointIcon(int n)
        {
            switch (n)
            {
                case 0:
                    mUp.gameObject.SetActive(false);
                    break;

                case 1:
                    mUp.gameObject.SetActive(true);
                    mUp.spriteName = "ui_zp_wq_zlx";
                    break;

                case -1:
                    mUp.gameObject.SetActive(true);
                    mUp.spriteName = "ui_zp_wq_zls";
                    break;
            }
        }
    }
}
