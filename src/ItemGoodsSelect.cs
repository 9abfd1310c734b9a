/*
 * Shows one page of a multi-select goods grid for the WndGoodsSelect window. The constructor
 * builds gridNum slots and fills each from index startIndex * gridNum + slot index, hiding slots
 * past the list end; ResetItemBag refills them for another page. A slot is marked selected when
 * its BagID matches any entry in the caller's selected list, and it is then appended to the
 * window's SelectedGridItemList. Clicking a slot toggles it through the window's AddSelect or
 * ReduceSelect, chosen by whether the select icon is showing, and then shows the item's details.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemGoodsSelect : WindowItem
    {
        private List<IBagItem> mDataSource;
        private List<IBagItem> mSelectedItems;

        private int mGridNum;

        private List<ItemGoodsSelectGrid> mGrids = new List<ItemGoodsSelectGrid>();

        public ItemGoodsSelect(WindowBase owner, GameObject parent, string rename, 
            int gridNum, List<IBagItem> dataSource, int startIndex, List<IBagItem> selectedItems)
            : base(owner, parent, rename)
        {
            mDataSource = dataSource;
            mGridNum = gridNum;

            // Needs to be non-null whenever a page has data, because every filled slot loops over
            // its Count.
            mSelectedItems = selectedItems;

            if (null != mDataSource)
            {
                for (int j = 0; j < gridNum; j++)
                {

                    ItemGoodsSelectGrid ibg = new ItemGoodsSelectGrid(this, 
                        WndObject, "ItemGoodsSelectGrid" + j);

                    SetItemBagGrids(ibg, startIndex, j);

                    mGrids.Add(ibg);
                }
            }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemGoodsSelect";
            }
        }

        private void SetItemBagGrids(ItemGoodsSelectGrid ibg, int startIndex, int gridIndex)
        {
            // For example, startIndex 1 with 10 slots makes slot 4 read entry 14.
            int dataIndex = startIndex * mGridNum + gridIndex;

            bool isHasData = (dataIndex >= mDataSource.Count) ? false : true;

            if (isHasData)
            {
                IBagItem data = mDataSource[dataIndex];

                bool isSelect = false;

                // The loop does not stop at the first match, so each matching entry appends this
                // slot to SelectedGridItemList once more.
                for (int i = 0; i < mSelectedItems.Count; i++)
                {
                    if (data.BagID == mSelectedItems[i].BagID)
                    {
                        isSelect = true;
                        BeldeVia.Window<WndGoodsSelect>.Instance.SelectedGridItemList.Add(ibg);
                    }
                }

                // The selected flag only sets the icon. The selection list itself is owned by the
                // caller and the window.
                ibg.InitGrid(data, isSelect);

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
    /// A single selectable slot. The visible state of its select icon doubles as its selected flag.
    /// </summary>
    public sealed class ItemGoodsSelectGrid : WindowItem
    {
        private IBagItem mData;

        private UISprite mBackground;
        private UISprite mGoodsIcon;
        private UISprite mSelectIcon;
        private UISprite mGoodsUp;

        public ItemGoodsSelectGrid(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mGoodsIcon = Sprite("Sprite_Icon");
            mSelectIcon = Sprite("Sprite_Select");

            mBackground = Sprite("Sprite_Bg");

            mGoodsUp = Sprite("Sprite_Up");
        }

        public override string PrefabName
        {
            get { return "ItemGoodsSelectGrid"; }
        }

        /// <summary>
        /// Exposed so the window can flip the selection mark of a slot it holds.
        /// </summary>
        public UISprite SelectIcon
        {
            get 
            { 
                return mSelectIcon; 
            }
        }

        public void InitGrid(IBagItem data, bool isSelect)
        {
            WndObject.SetActive(true);

            mData = data;

            // As in the other grids, the sprite name is the quality's integer value plus one, so
            // quality 2 gives "ui_zp_icon_3".
            mBackground.spriteName = "ui_zp_icon_" + ((int)mData.Quality + 1).ToString();
            mGoodsIcon.spriteName = mData.BagIcon;

            if (isSelect)
            {
                mSelectIcon.gameObject.SetActive(true);
            }
            else
            {
                mSelectIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// An empty slot is only hidden. mData and the select icon keep the previous item's state.
        /// </summary>
        public void InitGrid()
        {
            WndObject.SetActive(false);
        }


        protected override void OnClicked(GameObject go)
        {
            // The icon's visible state decides the action, so the window must update the icon it
            // is given to keep the toggle consistent.
            if (mSelectIcon.gameObject.activeSelf)
            {
                Window<WndGoodsSelect>.Instance.ReduceSelect(mData, this, 
                    mSelectIcon.gameObject);
            }
            else
            {
                Window<WndGoodsSelect>.Instance.AddSelect(mData, this, 
                    mSelectIcon.gameObject);
            }


            // Details are shown for the clicked item whether it was being added or removed.
            Window<WndGoodsSelect>.Instance.SetDetailedInfo(mData);
        }
    }
}
