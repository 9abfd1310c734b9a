using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// A scrolling list that shows many data rows with a few row items: the rows in view are
    /// reused for the data rows scrolled to, each named "&lt;name&gt;#&lt;data row&gt;".
    /// </summary>
    public class UILoopDrag : MonoBehaviour
    {
        public delegate void OnItemDragChange(GameObject parent, WindowItem item, int dataIndex);

        public delegate void OnItemDeleteChange(GameObject parent, WindowItem item, int deleteIndex, int dataIndex, bool realDel);

        /// <summary>
        /// Rows visible at once (set by the prefab); windows build one row more.
        /// </summary>
        public int mDisplayCount = 5;

        /// <summary>
        /// Height of one row, for laying the rows out.
        /// </summary>
        public float mCellHeight = 100f;

        public OnItemDragChange onItemDragChange;

        public OnItemDeleteChange onItemDeleteChange;

        [NonSerialized] List<WindowItem> mItems = new List<WindowItem>();
        [NonSerialized] int mDataCount;
        [NonSerialized] int mFirstIndex;

        /// <summary>
        /// Takes the row items (in data order from row 0) and the number of data rows.
        /// </summary>
        public void Init(List<WindowItem> items, int dataCount)
        {
            mItems = new List<WindowItem>(items);
            mDataCount = dataCount;
            mFirstIndex = 0;
            for (int i = 0; i < mItems.Count; ++i)
            {
                PlaceItem(mItems[i], i);
            }
        }

        /// <summary>
        /// Forgets the rows and data; the list is empty until the next Init.
        /// </summary>
        public void Destroy()
        {
            mItems.Clear();
            mDataCount = 0;
            mFirstIndex = 0;
        }

        /// <summary>
        /// Scrolls so that data row dataIndex is shown: rows leaving the view take the data rows
        /// coming in, and each one refilled is reported through onItemDragChange.
        /// </summary>
        public void ScrollTo(int dataIndex)
        {
            if (mItems.Count == 0 || dataIndex < 0 || dataIndex >= mDataCount)
            {
                Debug.LogWarning(name + ": no row " + dataIndex + " of " + mDataCount);
                return;
            }

            int first = mFirstIndex;
            if (dataIndex < first)
            {
                first = dataIndex;
            }
            else if (dataIndex >= first + mItems.Count)
            {
                first = dataIndex - mItems.Count + 1;
            }
            first = Mathf.Clamp(first, 0, Mathf.Max(0, mDataCount - mItems.Count));
            if (first == mFirstIndex)
            {
                return;
            }

            // Rows keep their data row when it stays in view; the others take the new ones.
            int count = mItems.Count;
            WindowItem[] rows = new WindowItem[count];
            List<WindowItem> free = new List<WindowItem>();
            for (int i = 0; i < count; ++i)
            {
                int row = mFirstIndex + i;
                if (row >= first && row < first + count)
                {
                    rows[row - first] = mItems[i];
                }
                else
                {
                    free.Add(mItems[i]);
                }
            }
            mFirstIndex = first;
            for (int i = 0; i < count; ++i)
            {
                bool refill = rows[i] == null;
                if (refill)
                {
                    rows[i] = free[0];
                    free.RemoveAt(0);
                }
                PlaceItem(rows[i], first + i);
                if (refill && onItemDragChange != null)
                {
                    onItemDragChange(gameObject, rows[i], first + i);
                }
            }
            mItems = new List<WindowItem>(rows);
        }

        /// <summary>
        /// One data row fewer. The row item given is removed when the rows now outnumber the
        /// data (realDel), else it is kept and the rows are renumbered to stay within the data.
        /// </summary>
        public void DeleteItem(WindowItem item)
        {
            int deleteIndex = mItems.IndexOf(item);
            if (deleteIndex < 0)
            {
                return;
            }
            int dataIndex = mFirstIndex + deleteIndex;
            mDataCount = Mathf.Max(0, mDataCount - 1);

            bool realDel = mItems.Count > mDataCount;
            if (realDel)
            {
                mItems.RemoveAt(deleteIndex);
            }
            mFirstIndex = Mathf.Clamp(mFirstIndex, 0, Mathf.Max(0, mDataCount - mItems.Count));
            for (int i = 0; i < mItems.Count; ++i)
            {
                PlaceItem(mItems[i], mFirstIndex + i);
            }

            if (onItemDeleteChange != null)
            {
                onItemDeleteChange(gameObject, item, deleteIndex, dataIndex, realDel);
            }
        }

        /// <summary>
        /// The data row a row item shows, read back from its object name; -1 if none.
        /// </summary>
        public static int GetItemSerialNum(string objectName)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                return -1;
            }
            int index;
            int mark = objectName.LastIndexOf('#');
            string number = mark >= 0 ? objectName.Substring(mark + 1) : objectName;
            return int.TryParse(number, out index) ? index : -1;
        }

        /// <summary>
        /// Names the row after its data row, moves it to its place and keeps the children in
        /// data order.
        /// </summary>
        void PlaceItem(WindowItem item, int dataIndex)
        {
            GameObject row = item.WndObject;
            if (row == null)
            {
                return;
            }
            string baseName = row.name;
            int mark = baseName.LastIndexOf('#');
            if (mark >= 0)
            {
                baseName = baseName.Substring(0, mark);
            }
            row.name = baseName + "#" + dataIndex;
            row.transform.localPosition = new Vector3(0f, -mCellHeight * dataIndex, 0f);
            row.transform.SetAsLastSibling();
        }
    }
}
