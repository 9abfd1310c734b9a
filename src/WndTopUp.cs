/*
 * Shows recharge goods in a looping drag list with two goods per grid. Items are built when the
 * window is shown and destroyed on hide and close, and UpdateData tears down and rebuilds them
 * from Data.Global.Shop.RechargeGoods. A few ItemTopUp objects are reused, and BagItemDragChange
 * rebinds each one to a new grid as the list scrolls.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;


namespace BeldeVia
{
    public class WndTopUp : Window<WndTopUp>
    {
        private List<WindowItem> mTopupList = new List<WindowItem>();

        private UILoopDrag mTopupLoopDrag;

        /// <summary>
        /// Teardown comes before rebuilding; without it, mTopupList would collect a second set of
        /// items.
        /// </summary>
        public void UpdateData()
        {
            DestroyItemList();
            mTopupLoopDrag.Destroy();
            CreateItemsByData(2, Data.Global.Shop.RechargeGoods);
        }

        protected override bool OnOpen()
        {
            mTopupLoopDrag = LoopDrag("LoopDrag_Topup");
            return true;
        }

        protected override bool OnClose()
        {
            DestroyItemList();
            mTopupLoopDrag.Destroy();
            // Nulled after teardown, so UpdateData or OnHide would dereference null if called
            // after close.
            mTopupLoopDrag = null;
            return true;
        }

        protected override bool OnShow()
        {
            CreateItemsByData(2, Data.Global.Shop.RechargeGoods);

            return true;
        }

        protected override bool OnHide()
        {
            DestroyItemList();
            mTopupLoopDrag.Destroy();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Vip":
                    {
                        break;
                    }
            }

        }


        /// <summary>
        /// 销毁物品列表
        /// </summary>
        private void DestroyItemList()
        {
            foreach (var item in mTopupList)
            {
                item.Destroy();
            }
            mTopupList.Clear();
        }

        /// <summary>
        /// 物品拖拽变化事件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        /// <param name="dataIndex"></param>
        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            // Objects that are not ItemTopUp, including null, are ignored.
            ItemTopUp _item = item as ItemTopUp;
            if (_item == null)
            {
                return;
            }

            _item.ResetItemGrid(dataIndex);
        }

        /// <summary>
        /// 生成item
        /// </summary>
        /// <param name="gridNum">一个grid格子生成几个item</param>
        /// <param name="goods">数据</param>
        private void CreateItemsByData(int gridNum, List<ShopItem> goods)
        {
            // Rounds up to whole grids; for example, 5 goods with gridNum 2 gives 5/2 = 2 plus 1,
            // so 3 grids. gridNum must be positive.
            int _gridNum = goods.Count / gridNum + (goods.Count % gridNum == 0 ? 0 : 1);
            for (int i = 0; i < _gridNum; i++)
            {
                // At most mDisplayCount + 1 items are built; Init receives the full grid count and
                // the items are reused through BagItemDragChange.
                if (i >= mTopupLoopDrag.mDisplayCount + 1)
                    break;

                ItemTopUp item = new ItemTopUp(this, mTopupLoopDrag.gameObject, null, gridNum, goods, i);
                mTopupList.Add(item);
            }

            mTopupLoopDrag.Init(mTopupList, _gridNum);
            mTopupLoopDrag.onItemDragChange = BagItemDragChange;
        }

        public override string PrefabName
        {
            get { return "WndTopUp"; }
        }
    }
}
