namespace BeldeVia
{
    /// <summary>
    /// One leaderboard row; rank counts from 1.
    /// </summary>
    public class RankUserInfo
    {
        public string username;
        public int score;
        public int fight;
        public string iconindex;
        public int rank;
        public bool isSelf;
    }
}
