/*
 * Runs the activity hub window with buttons for the daily and weekly challenges. Either button
 * hides this window, opens the chosen one and updates the menu state. Closing the hub also closes
 * the daily, weekly and weekly view windows when they exist.
 */
using UnityEngine;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public sealed class WndActivity : Window<WndActivity>
	{
		private UILabel mLabelDaily;
		private UILabel mLabelWeek;

		public WndActivity()
		{

		}

		public override string PrefabName
		{
			get
			{
				return "WndActivity";
			}
		}


		protected override void OnDispose()
		{
			// OnOpen finds both labels again, so dropping them here leaves no stale references.
			mLabelDaily = null;
			mLabelWeek = null;
			base.OnDispose();
		}

		protected override bool OnOpen()
		{
			mLabelDaily = Label("Label_Daily");
			mLabelWeek = Label("Label_Week");
			return true;
		}

		protected override bool OnClose()
		{
			if (Window<WndActivityDaily>.Exist)
			{
				Window<WndActivityDaily>.Instance.Close();
			}
			if (Window<WndActivityWeek>.Exist)
			{
				Window<WndActivityWeek>.Instance.Close();
			}
			if (Window<WndActivityWeekView>.Exist)
			{
				Window<WndActivityWeekView>.Instance.Close();
			}
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Button_Daily":
				OpenActivityDaily();
				break;
			case "Button_Week":
				OpenActivityWeekView();
				break;
			}
		}

		public void OpenActivityDaily()
		{
			Hide();
			Window<WndActivityDaily>.Instance.Open(true);
			Window<WndMenu>.Instance.SetMenuState (EMenuState.EMS_ActivityDaily, false);
		}
		public void OpenActivityWeekView()
		{
			Hide();
			Window<WndActivityWeekView>.Instance.Open(true);
			Window<WndMenu>.Instance.SetMenuState (EMenuState.EMS_ActivityWeekView, false);
		}

	}
}
