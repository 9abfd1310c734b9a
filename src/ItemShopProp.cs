/*
 * Builds mGridNum shop grids under this window item and fills them from a shared goods list, one
 * page at a time. A grid's index and the page start together pick its goods entry, and slots past
 * the end of the list are hidden. ResetItemGrid refills the same grids for another page without
 * recreating them, and OnDestroy destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class ItemShopProp : WindowItem
    {
        #region member
        private int mGridNum;
        private List<ItemShopPropGrid> mGrids = new List<ItemShopPropGrid>();
        /// <summary>
        /// The constructor replaces this list with the caller's goods list, so it refers to that
        /// list rather than a copy.
        /// </summary>
        private List<ShopItem> mIdList = new List<ShopItem>();
        #endregion

        #region property
        public override string PrefabName
        {
            get { return "ItemShopProp"; }
        }
        #endregion

        #region method
        public ItemShopProp(WindowBase owner, GameObject parent, string rename, int gridNum, List<ShopItem> goods, int startIndex)
            : base(owner, parent, rename)
        {
            mIdList = goods;
            mGridNum = gridNum;
            for (int index = 0; index < mGridNum; index++)
            {
                // Each grid gets a distinct name ending in its index.
                ItemShopPropGrid itg = new ItemShopPropGrid(this, WndObject, "ItemShopPropGrid" + index);
                SetItemGrid(itg, startIndex, index);
                mGrids.Add(itg);
            }
        }
        //item information
        private void SetItemGrid(ItemShopPropGrid itg, int startIndex, int gridIndex)
        {
            // startIndex counts pages of mGridNum goods. With 4 grids, startIndex 2 and gridIndex
            // 1 give index 9, and with only 9 goods that slot is hidden.
            int index = startIndex * mGridNum + gridIndex;
            bool show = index >= mIdList.Count ? false : true;
            if (show)
            {
                itg.InitGrid(mIdList[index]);
            }
            else
            {
                itg.InitGrid(false);
            }
        }
        //collection information inside the item item
        public void ResetItemGrid(int startIndex)
        {
            for (int index = 0; index < mGrids.Count; index++)
            {
                SetItemGrid(mGrids[index], startIndex, index);
            }
        }
        protected override void OnDestroy()
        {
            foreach (ItemShopPropGrid itg in mGrids)
            {
                itg.Destroy();
            }
            mGrids.Clear();
        }
        #endregion
    }
}
