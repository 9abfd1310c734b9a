/*
 * Shows a ranking screen: the rank list is built on first show inside a widget found at open, and
 * the main window's award widget stays hidden while this window is shown.
 */
using UnityEngine;

namespace BeldeVia
{
	public class WndRank: Window<WndRank>
	{
		private UIWidget RankListNode;
		
		private ItemRankList itemRankList;
		
		public override string PrefabName
		{
			get
			{
				return "WndRank";
			}
		}

		protected override bool OnOpen()
		{
			RankListNode = UWidget("Widget_RankListNode");
			return true;
		}

		protected override bool OnShow()
		{
			// Created once and reused across later shows until OnClose destroys it.
			if (itemRankList == null)
			{
				itemRankList = new ItemRankList(this, RankListNode.gameObject, "ItemRankList");
			}
			Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
			return true;
		}
		
		protected override bool OnHide()
		{
			Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			// Clicks on anything but the return button are ignored.
			if (string.Compare(go.name, "Button_Return") ==0)
			{
				Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
				Hide();
			}
		}

		protected override bool OnClose()
		{
			if (itemRankList != null)
			{
				// Destroy is followed by clearing the field so the next show rebuilds it.
				itemRankList.Destroy();
				itemRankList = null;
			}
			return true;
		}
	}
}
