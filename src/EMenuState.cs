namespace BeldeVia
{
    /// <summary>
    /// The screen WndMenu's bar stands over; it decides where the return button goes.
    /// </summary>
    public enum EMenuState
    {
        EMS_MainCity,
        EMS_Level,
        EMS_Bag,
        EMS_Assembly,
        EMS_UpLevel,
        EMS_UpStar,
        EMS_GoodsSel,
        EMS_Activity,
        EMS_ActivityDaily,
        EMS_ActivityWeekView,
        EMS_ActivityWeek,
        EMS_ActivityWeekRankingAward,
        EMS_ActivityWeekIntegral,
        EMS_ActivityWeekRanking,
        EMS_Shop,
        EMS_TopUp,
        EMS_Endless,
        EMS_Lottery,
    }
}
