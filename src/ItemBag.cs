/*
 * Shows one page of the bag window's item grid and keeps WndBag's current selection, BagItemData,
 * filled in. Slots are built once in the constructor and refilled per page by ResetItemBag. The
 * entry shown is found at startIndex * gridNum + slot index, and slots past the end of the list
 * are hidden. A filled slot gets a new-item mark from Data.Global.Bag.IsNewItem and an equip mark
 * when it matches the player's role or either weapon. Clicking a slot sends its item to
 * WndBag.SetDetailsWidget unless it is already the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemBag : WindowItem
    {
        private List<IBagItem> mDataSource;
        private int mGridNum;
        private List<ItemBagGrid> mGrids = new List<ItemBagGrid>();

        public ItemBag(WindowBase owner, GameObject parent, string rename, 
            int gridNum, List<IBagItem> dataSource, int startIndex)
            :base(owner, parent, rename)
        {
            mDataSource = dataSource;
            mGridNum = gridNum;

            if (null != mDataSource)
            {
                for (int j = 0; j < gridNum; j++)
                {
                    ItemBagGrid ibg = new ItemBagGrid(this, WndObject, "ItemBagGrid" + j);

                    // Each fill may set BagItemData to an equipped item, which is why the fallback
                    // below comes only after the loop.
                    SetItemBagGrids(ibg, startIndex, j);

                    mGrids.Add(ibg);
                }

                // This runs after every slot is filled, so an equipped item on this page takes
                // precedence. Otherwise the selection becomes the first entry of the whole list,
                // whatever page startIndex points to.
                if (null == Window<WndBag>.Instance.BagItemData)
                {
                    Window<WndBag>.Instance.BagItemData = dataSource[0];
                }
            }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemBag";
            }
        }

        private void SetItemBagGrids(ItemBagGrid ibg, int startIndex, int gridIndex)
        {
            // startIndex is a page number: page 1 of 6 slots starts at entry 6.
            int dataIndex = startIndex * mGridNum + gridIndex;

            bool isHasData = (dataIndex >= mDataSource.Count) ? false : true;

            if (isHasData)
            {
                IBagItem data = mDataSource[dataIndex];

                // Unlike ItemAssembly, the strategic prop is not checked here, so it never gets an
                // equip mark in the bag.
                bool isEquipped = data.BagID == Data.Global.Player.BagID ||
                                    data.BagID == Data.Global.PriWeapon.BagID ||
                                    data.BagID == Data.Global.SecWeapon.BagID;

                bool isNew = Data.Global.Bag.IsNewItem(data);

                ibg.InitGrid(data, isNew, isEquipped);

                // Only the first equipped item seen while nothing is selected is taken. Later
                // equipped slots and later refills leave an existing selection alone.
                if (isEquipped && null == Window<WndBag>.Instance.BagItemData)
                {
                    BeldeVia.Window<WndBag>.Instance.BagItemData = data;
                }
            }
            else
            {
                ibg.InitGrid();
            }
        }


        public void ResetItemBag(int startIndex)
        {
            for (int i = 0; i < mGrids.Count; i++)
            {
                SetItemBagGrids(mGrids[i], startIndex, i);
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
    /// A single bag slot. It shows quality, icon, a new mark and an equip mark, and remembers its
    /// item for clicks.
    /// </summary>
    public sealed class ItemBagGrid : WindowItem
    {
        private IBagItem mData;

        private DataType mGridType;

        //直接赋值，作为客户端临时data使用
        private string mResID;
        private ulong mBagID;

        //icon
        private UISprite mBackground;
        private UISprite mIcon;
        private UISprite mNewMark;

        //equip
        private UISprite mSpriteEquip;

        public ItemBagGrid(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mBackground = Sprite("Sprite_Bg");
            mIcon = Sprite("Sprite_Icon");
            mNewMark = Sprite("Sprite_New");
            mSpriteEquip = Sprite("Sprite_Equip");
        }

        public override string PrefabName
        {
            get { return "ItemBagGrid"; }
        }


        public void InitGrid(IBagItem data, bool isNew = false, bool isEquipped = false)
        {
            WndObject.SetActive(true);

            mData = data;

            mGridType = data.ItemType;

            mBagID = data.BagID;
            mResID = data.ResID;

            mBackground.spriteName = "ui_zp_icon_" + ((int)data.Quality + 1).ToString();
            mNewMark.gameObject.SetActive(isNew);
            mSpriteEquip.gameObject.SetActive(isEquipped);

            mIcon.spriteName = data.BagIcon;
        }

        public void InitGrid()
        {
            WndObject.SetActive(false);

            mData = null;
        }


        /// <summary>
        /// Empty slots ignore clicks. This relies on BagItemData being set, which ItemBag's
        /// constructor ensures whenever it builds slots from data.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            if (null == mData)
            {
                return;
            }

            // Clicking the item that is already selected does nothing, so the details widget is
            // only rebuilt on a change.
            if (mData.BagID != BeldeVia.Window<WndBag>.Instance.BagItemData.BagID)
            {
                BeldeVia.Window<WndBag>.Instance.SetDetailsWidget(mData);
            }
        }
    }
}
