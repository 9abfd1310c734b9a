/*
 * Shows a fixed list of role ids in a looping scroll view, three per row, and supports deleting
 * single entries. OnOpen copies mRoles into mDatas, creates only as many TestItem rows as the view
 * displays plus one, and tells UILoopDrag the total row count. The loop drag callbacks then rebind
 * rows as they scroll. DeleteGrid removes one entry and then either drops the last row or
 * refreshes every row in place.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public class TestWnd : Window<TestWnd>
	{
        UILoopDrag mLoopDrag = null;
		List<WindowItem> mItemList = new List<WindowItem>();
		static string[] mRoles = new string[]{ "1", "2", "3", "4", "5", "1", "3", "4", "1","1","2","1","3","1","3","1" };
		List<string> mDatas = new List<string>();

        public override string PrefabName
        {
            get
            {
                return "TestWnd";
            }
        }
        public UILoopDrag mloopdrag
        {
            get
            {
                return mLoopDrag;
            }
        }
		protected override bool OnOpen()
		{
			mDatas.Clear();
			for (int i = 0; i < mRoles.Length; ++i)
			{
				mDatas.Add(mRoles[i]);
			}
            mLoopDrag = LoopDrag("LoopDrag_bag");

			// The row count rounds up: 16 ids give 16/3 = 5 rows, plus 1 for the remainder, so 6
			// rows.
			int requestDitemCounts = mRoles.Length/3+(mRoles.Length%3==0?0:1) ;
			for (int i = 0; i < requestDitemCounts; ++i)
			{
				// Rows are recycled, so at most mDisplayCount + 1 items are built even when more
				// rows exist.
				if (i >= mLoopDrag.mDisplayCount + 1)
				{
					break;
				}
                TestItem drItem = new TestItem(this, mLoopDrag.gameObject, null, i, mDatas);
				mItemList.Add(drItem);
			}
			mLoopDrag.Init(mItemList,requestDitemCounts);
            mDeleteGridTimes = 0;
			return true;
		}
        protected override bool OnClose()
        {
            for (int i = 0; i < mItemList.Count; ++i)
            {
                mItemList[i].Destroy();
            }
            mItemList.Clear();
            return true;
        }

        protected override void OnLoopDragChanged(GameObject parent, WindowItem item, int dataIndex)
        {
            TestItem buildItem = item as TestItem;
            if (buildItem == null)
                return;
            buildItem.SetTestItem( mDatas, dataIndex);
        }

		protected override void OnLoopDragDeleteChanged(GameObject parent, WindowItem item, int deleteIndex, int dataIndex, bool realDel)
		{
			TestItem buildItem = item as TestItem;
			if (buildItem == null)
				return;
			if (realDel)
			{
				buildItem.Destroy();
			}

			ResetItems();
		}
        int mDeleteGridTimes = 0;
		public void DeleteGrid(int x, int y)
		{
                // The flat index comes from slot x in row y, so slot 1 of row 2 is 1 + 2*3 = 7.
                // Every entry after it moves forward by one.
                mDatas.RemoveAt(x + y * 3);

            // A count that is now a multiple of three means the last row has become empty, so one
            // item is removed from the loop drag; otherwise the rows are only rebound.
            if (mDatas.Count % 3 == 0)
            {
                mLoopDrag.DeleteItem(mItemList[mItemList.Count - 1]);
            }
            else
            {
                ResetItems();
            }
		}
        public void ResetItems()
        {
            for (int i = 0; i < mItemList.Count; ++i)
            {
                TestItem buildItem = mItemList[i] as TestItem;
                if (buildItem == null)
                    break;

                buildItem.SetTestItem(mDatas, UILoopDrag.GetItemSerialNum(mItemList[i].WndObject.name));
            }
        }
	}

}
