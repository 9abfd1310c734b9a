/*
 * Shows the weekly ranking award list with the same recycled loop-drag layout as the ranking
 * window. Unlike that window, it builds its rows as soon as it opens rather than waiting for a
 * data callback. Closing destroys the rows, so each open starts from an empty list.
 */
using BeldeVia.Deploy;
using System.Collections.Generic;

namespace BeldeVia
{
    public sealed class WndActivityWeekRankingAward : Window<WndActivityWeekRankingAward>
    {
        private UILabel mLabelRanking;
        private UILoopDrag mUILoopDragRanking;
        private List<WindowItem> mAwardItemLists = new List<WindowItem>();

        #region 构造与属性
        public WndActivityWeekRankingAward()
            : base()
        {

        }
        public override string PrefabName
        {
            get
            {
                return "WndActivityWeekRankingAward";
            }
        }

        protected override bool OnOpen()
        {
            mLabelRanking = Label("Label_Ranking");
            mUILoopDragRanking = LoopDrag("LoopDrag_Ranking");
            mUILoopDragRanking.onItemDragChange = WeekRankingAwardItemsDragChange;
            CreateWeekRankingAwardItems();
            return true;
        }

        protected override bool OnClose()
        {
            DestroyWeekRankingAwardItems();
            return true;
        }
        #endregion

        private void CreateWeekRankingAwardItems()
        {
            // The visible count plus one row, as in the ranking window, gives the loop drag a
            // spare row to recycle.
            for (int i = 0; i < mUILoopDragRanking.mDisplayCount + 1; i++)
            {
                var item = new ItemActivityWeekRankingAward(this, mUILoopDragRanking.gameObject, null);
                mAwardItemLists.Add(item);
            }
            // The scroll length is a fixed 20 entries, not a count read from data.
            mUILoopDragRanking.Init(mAwardItemLists, 20);
        }

        private void DestroyWeekRankingAwardItems()
        {
            foreach (var item in mAwardItemLists)
            {
                item.Destroy();
            }
            // Cleared so the next OnOpen appends to an empty list rather than to destroyed rows.
            mAwardItemLists.Clear();
        }

        void WeekRankingAwardItemsDragChange(UnityEngine.GameObject parent, WindowItem item, int dataIndex)
        {
            ItemActivityWeekRankingAward tmpitem = item as ItemActivityWeekRankingAward;
            if (tmpitem == null)
            {
                return;
            }
        }
    }

}
