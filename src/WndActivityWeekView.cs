/*
 * Acts as the entry hub for the weekly activity. Each of its four buttons hides this view, opens
 * one of the ranking, ranking award, points or start windows, and sets the main menu to that
 * window's menu state. Opening the ranking also asks the rank manager to refresh its list, passing
 * the ranking window's UpdateRank as the callback that builds the rows.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public sealed class WndActivityWeekView : Window<WndActivityWeekView>
    {
        private UILabel mLabelName;

        #region 构造与属性
        public WndActivityWeekView()
            : base()
        {

        }
        public override string PrefabName
        {
            get
            {
                return "WndActivityWeekView";
            }
        }
        #endregion

        protected override void OnDispose()
        {
            // Drops the label reference before base disposal; OnOpen fetches it again.
            mLabelName = null;
            base.OnDispose();
        }

        protected override bool OnOpen()
        {
            mLabelName = Label("Label_Name");
            return true;
        }

        protected override void OnClicked(UnityEngine.GameObject go)
        {
            switch (go.name)
            {
                case "Button_Rank":
                    OpenActivityRank();
                    break;
                case "Button_Reward":
                    OpenActivityWeakRankingAward();
                    break;
                case "Button_Points":
                    OpenActivityWeekIntegral();
                    break;
                case "Button_Start":
                    OpenActivityWeek();
                    break;
            }
        }

        public void OpenActivityWeek()
        {
            // Every opener keeps the same order: hide this view, open the target, then set the
            // matching menu state.
            Hide();
            Window<WndActivityWeek>.Instance.Open(true);
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_ActivityWeek, false, null);
        }

        public void OpenActivityWeakRankingAward()
        {
            Hide();
            Window<WndActivityWeekRankingAward>.Instance.Open(true);
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_ActivityWeekRankingAward, false, null);
        }
        public void OpenActivityWeekIntegral()
        {
            Hide();
            Window<WndActivityWeekIntegral>.Instance.Open(true);
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_ActivityWeekIntegral, false, null);
        }
        public void OpenActivityRank()
        {
            Hide();
            Window<WndActivityWeekRanking>.Instance.Open(true);
            // Runs after Open, so the ranking window is already open when the manager calls
            // UpdateRank back. The rows are built from the refreshed Players list, not at open
            // time.
            Singleton<WeeklyChallengeRankManager>.Instance.UpdateRankList(Window<WndActivityWeekRanking>.Instance.UpdateRank);
            Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_ActivityWeekRanking, false, null);
        }
    }

}
