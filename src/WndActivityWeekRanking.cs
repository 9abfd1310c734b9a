/*
 * Shows the weekly challenge ranking as a recycled scrolling list. Rows are not made on open:
 * UpdateRank, handed over as the callback when the rank list is refreshed, destroys any old rows
 * and builds a fresh set from the rank manager's Players list. The loop drag reuses a small pool
 * of rows. It calls WeekRankingItemsDragChange with a data index to refill a row as that row
 * scrolls into view. Closing the window destroys the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BeldeVia
{
    public sealed class WndActivityWeekRanking : Window<WndActivityWeekRanking>
    {
        private UILabel mLabelRanking;
        private UILabel mLabelScore;
        private UILoopDrag mUILoopDragRanking;
        private List<WindowItem> mRankingItemLists = new List<WindowItem>();

        #region 构造与属性
        public WndActivityWeekRanking()
            : base()
        {

        }
        public override string PrefabName
        {
            get
            {
                return "WndActivityWeekRanking";
            }
        }

        protected override bool OnOpen()
        {
            mLabelRanking = Label("Label_RankingSelf");
            mLabelScore = Label("Label_ScoreSelf");
            mUILoopDragRanking = LoopDrag("LoopDrag_Ranking");
            mUILoopDragRanking.onItemDragChange = WeekRankingItemsDragChange;
            return true;
        }

        protected override bool OnClose()
        {
            DestroyWeekRankingItems();
            return true;
        }
        #endregion

        private void CreateWeekRankingItems(List<PlayerSnapshot> Players)
        {
            // One row more than the visible count gives the loop drag a spare to recycle. With
            // mDisplayCount 5 and 3 players, it makes 6 rows, and rows 3 to 5 hold a null player.
            for (int i = 0; i < mUILoopDragRanking.mDisplayCount + 1; i++)
            {
                ItemActivityWeakRanking item;
                if (i < Players.Count)
                {
                    item = new ItemActivityWeakRanking(this, mUILoopDragRanking.gameObject, null, Players[i]);
                }
                else
                {
                    item = new ItemActivityWeakRanking(this, mUILoopDragRanking.gameObject, null, null);
                }
                mRankingItemLists.Add(item);
            }
            // The total passed is the player count, not the row count, so scrolling spans every
            // player while only the pooled rows exist.
            mUILoopDragRanking.Init(mRankingItemLists, Players.Count);
        }

        private void DestroyWeekRankingItems()
        {
            foreach (var item in mRankingItemLists)
            {
                item.Destroy();
            }
            // Cleared after destroying so a later UpdateRank or reopen does not reuse destroyed
            // rows.
            mRankingItemLists.Clear();
        }

        void WeekRankingItemsDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemActivityWeakRanking tmpitem = item as ItemActivityWeakRanking;
            // Rows of any other type are ignored.
            if (tmpitem == null)
            {
                return;
            }
            // The data index comes from the count of this manager's list passed at creation, so it
            // stays in range.
            tmpitem.SetPlayerRankingInfo(Singleton<WeeklyChallengeRankManager>.Instance.Players[dataIndex]);
        }

        /// <summary>
        /// Builds rows only when called, not in OnOpen; a second call replaces the first set of rows.
        /// </summary>
        public void UpdateRank()
        {
            // Old rows go first so repeated refreshes never stack a second pool under the loop
            // drag.
            DestroyWeekRankingItems();
            CreateWeekRankingItems(Singleton<WeeklyChallengeRankManager>.Instance.Players);
        }
    }
}
