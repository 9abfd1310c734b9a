/*
 * Lists the game's top-level states, from login through main city to play.
 */
namespace BeldeVia
{
    public enum EGameStateType
    {
        EGST_Login,
        EGST_MainCity,
        EGST_Skip,
        EGST_Play,
        EGST_Teach,
        EGST_TryPlay,
    }
}
