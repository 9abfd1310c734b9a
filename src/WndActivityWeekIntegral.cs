/*
 * Runs the weekly points window with a looping list of award rows. OnOpen creates one more row
 * item than the loop drag displays, then passes them and 20 to Init. The drag calls
 * IntegralAwardItemsDragChange as rows scroll, and OnClose destroys the items so the next open
 * starts from an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public sealed class WndActivityWeekIntegral : Window<WndActivityWeekIntegral>
	{
		private UILabel mLabelRanking;
		private UILoopDrag mUILoopDragIntegral;

		private List<WindowItem> mAwardItemLists = new List<WindowItem>();
		public WndActivityWeekIntegral()
		{

		}

		public override string PrefabName
		{
			get
			{
				return "WndActivityWeekIntegral";
			}
		}

		protected override bool OnOpen()
		{
			mLabelRanking = Label("Label_IntegralRanking");
			mUILoopDragIntegral = LoopDrag("LoopDrag_Integral");
			mUILoopDragIntegral.onItemDragChange = IntegralAwardItemsDragChange;
			CreateIntegralAwardItems();
			return true;
		}

		protected override bool OnClose()
		{
			DestroyIntegralAwardItems();
			return true;
		}

		private void CreateIntegralAwardItems()
		{
			for (int i = 0; i < mUILoopDragIntegral.mDisplayCount + 1; i++)
			{
				ItemActivityWeekIntegralAward item = new ItemActivityWeekIntegralAward(this, mUILoopDragIntegral.gameObject);
				mAwardItemLists.Add(item);
			}
			mUILoopDragIntegral.Init(mAwardItemLists, 20);
		}

		private void DestroyIntegralAwardItems()
		{
			foreach (WindowItem item in mAwardItemLists)
			{
				item.Destroy();
			}
			// The list is cleared after each item is destroyed, so a reopen never reuses destroyed
			// items.
			mAwardItemLists.Clear();
		}

		private void IntegralAwardItemsDragChange(GameObject parent, WindowItem item, int dataIndex)
		{
			ItemActivityWeekIntegralAward ageInfo = item as ItemActivityWeekIntegralAward;
			if (ageInfo == null) return;
		}
	}
}
