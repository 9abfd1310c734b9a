using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// The account settings of a player type (PLAYER row) and its level for an amount of exp
    /// (PLAYER_GROWTH_LV rows of that type: the row of a level holds the cumulative exp to leave it).
    /// </summary>
    public class PlayerDataEntity
    {
        private string mType;
        private uint mExp;
        private PLAYER mBaseData;
        private List<PLAYER_GROWTH_LV> mLevels;

        public PlayerDataEntity(string type, uint exp)
        {
            mType = type;
            mExp = exp;
        }

        public PlayerDataEntity(string type, int exp)
            : this(type, (uint)System.Math.Max(0, exp))
        {
        }

        PLAYER _PLAYER
        {
            get
            {
                if (mBaseData == null)
                {
                    mBaseData = DataContainer<string, PLAYER>.Instance[mType] ?? new PLAYER();
                }
                return mBaseData;
            }
        }

        List<PLAYER_GROWTH_LV> Levels
        {
            get
            {
                if (mLevels == null)
                {
                    mLevels = DataRows.FindAll<PLAYER_GROWTH_LV>(r => r.Type == mType);
                    mLevels.Sort((a, b) => a.Level.CompareTo(b.Level));
                }
                return mLevels;
            }
        }

        /// <summary>
        /// 0-based level (shown + 1, the row's Level): the first row whose exp is not reached yet;
        /// the last row is the top level.
        /// </summary>
        public int CurrentLevel
        {
            get
            {
                for (int i = 0; i < Levels.Count; i++)
                {
                    if (mExp < Levels[i].Exp)
                    {
                        return i;
                    }
                }
                return MaxLevel;
            }
        }

        public int MaxLevel
        {
            get { return System.Math.Max(0, Levels.Count - 1); }
        }

        public uint CurrentExp
        {
            get { return mExp; }
        }

        /// <summary>Cumulative exp that ends the current level.</summary>
        public uint Exp
        {
            get { return Levels.Count > 0 ? Levels[CurrentLevel].Exp : mExp; }
        }

        /// <summary>Cumulative exp at which the current level starts.</summary>
        public uint CurrentLevelLeastExp
        {
            get { return CurrentLevel > 0 ? Levels[CurrentLevel - 1].Exp : 0; }
        }

        public List<ExtraExpInfo> SignGift { get { return _PLAYER.SignGift; } }
        public uint VideoReward { get { return _PLAYER.VideoReward; } }
        public uint ItemOriginalPrice { get { return _PLAYER.ItemOriginalPrice; } }
        public uint ItemPrice { get { return _PLAYER.ItemPrice; } }
        public uint OriginalPrice { get { return _PLAYER.OriginalPrice; } }
        public uint Price { get { return _PLAYER.Price; } }
        public List<ExtraExpInfo> BlueGift { get { return _PLAYER.BlueGift; } }
        public List<ExtraExpInfo> PurpleGift { get { return _PLAYER.PurpleGift; } }
        public List<uint> PlayerKills { get { return _PLAYER.PlayerKills; } }
        public List<string> ChapterName { get { return _PLAYER.ChapterName; } }
        public List<WeaponRecomInfo> WeaponRecom { get { return _PLAYER.WeaponRecom; } }
        public List<ExtraExpInfo> BuyGold { get { return _PLAYER.BuyGold; } }
        /// <summary>Passed levels needed for equipment of star rank 1..5.</summary>
        public List<string> UnlockEquip { get { return _PLAYER.UnlockEquip; } }
    }
}
