/*
 * Shows one row of the top-up screen. The constructor creates gridNum cells under this row and
 * maps each one, using the row index, to a slot in the shared goods list; cells that fall past the
 * end of the list are hidden. ResetItemGrid points the same cells at another row without creating
 * new ones. OnDestroy destroys the cells and drops the goods list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 充值界面，每行的物品展示
    /// </summary>
    public class ItemTopUp : WindowItem
    {
        private int mGridNum = 0;
        /// <summary>
        /// The cells this row owns, in column order; they are destroyed in OnDestroy.
        /// </summary>
        private List<ItemTopUpGrid> mGrids = new List<ItemTopUpGrid>();
        /// <summary>
        /// The full goods list shared by all rows, not just this row's items.
        /// </summary>
        private List<ShopItem> mGoods = new List<ShopItem>();
        /// <summary>
        /// 充值界面每一行的物品展示
        /// </summary>
        /// <param name="parent">父物体</param>
        /// <param name="rename">物体名字</param>
        /// <param name="gridNum">每行物体格子数</param>
        /// <param name="goods">内容数据</param>
        /// <param name="startIndex">当前行的起始索引</param>
        public ItemTopUp(WindowBase owner, GameObject parent, string rename, int gridNum, List<ShopItem> goods, int startIndex)
            : base(owner, parent, rename)
        {
            mGoods = goods;
            mGridNum = gridNum;
            // With a null goods list no cells are made, so a later ResetItemGrid changes nothing.
            if (mGoods != null)
            {
                for (int i = 0; i < mGridNum; i++)
                {
                    ItemTopUpGrid itg = new ItemTopUpGrid(this, this.WndObject, "ItemTopUpGrid" + i);
                    SetItemGrid(itg, startIndex, i);
                    mGrids.Add(itg);
                }
            }
        }

        public override string PrefabName
        {
            get { return "ItemTopUp"; }
        }

        /// <summary>
        /// 设置当前物体的数据
        /// </summary>
        private void SetItemGrid(ItemTopUpGrid itg,int startIndex, int gridIndex)
        {
            // startIndex is a row number, not an item index. For example, row 2 with 3 cells per
            // row and cell 1 gives 2*3+1 = 7.
            int index = startIndex * mGridNum + gridIndex;
            // With 8 goods, row 2 cell 2 gives index 8, which is not below Count, so that cell is
            // hidden.
            bool show = index >= mGoods.Count ? false : true;
            if (show)
            {
                itg.InitGrid(mGoods[index]);
            }
            else  //没有物体的时候让物体隐藏
            {
                itg.InitGrid(false);
            }
        }

        /// <summary>
        /// Reuses the existing cells for another row, so the row can scroll without creating
        /// objects.
        /// </summary>
        public void ResetItemGrid(int startIndex)
        {
            for (int i = 0; i < mGrids.Count; i++)
            {
                SetItemGrid(mGrids[i], startIndex, i);
            }
        }

        protected override void OnDestroy()
        {
            foreach (var grid in mGrids)
            {
                // Each cell is destroyed before the list is cleared, so none stay in the scene
                // after the row is gone.
                grid.Destroy();
            }
            mGrids.Clear();
            mGoods = null;
        }
    }
}
