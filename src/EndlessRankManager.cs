/*
 * Keeps a client-side copy of the endless-mode leaderboard. UpdateRankList sends a rank request
 * for one page, and GetRankCallback, registered by Init, rebuilds the player list and the local
 * rank from the server reply. Self merges that rank with the current account data into one reused
 * row. A callback passed to UpdateRankList runs once after the next accepted reply and is then
 * dropped. Init has to run before replies can be handled, and Release removes the same listener.
 */
using BeldeVia;
using VALLANIA;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BeldeVia
{
    public class EndlessRankManager : Singleton<EndlessRankManager>
    {
        private List<PlayerSnapshot> players;
        /// <summary>
        /// Reused by Self on every read, so any caller holding this object sees later refreshes.
        /// </summary>
        private PlayerSnapshot _self = new PlayerSnapshot();

        private float refreshInterval = 600.0f;
        private float timeCount = 0.0f;
        private int pagesize = 50;
        /// <summary>
        /// Requests always ask for page zero with up to pagesize rows; neither value changes
        /// anywhere here.
        /// </summary>
        private int pageno = 0;
        private System.Action _update;

        #region property

        public List<PlayerSnapshot> Players
        {
            get
            {
                if (players == null)
                {
                    players = new List<PlayerSnapshot>();
                }
                // Every read re-sorts by score, highest first, so index order is leaderboard order.
                players.Sort();
                return players;
            }
        }

        public uint Rank { get; private set; }

        public PlayerSnapshot Self
        {
            get
            {
                _self.avatarIcon = AccountDataManager.Instance.Picture;
                _self.fightPoint = AccountDataManager.Instance.FightPoint;
                _self.level = AccountDataManager.Instance.Level;
                _self.name = AccountDataManager.Instance.Name;
                _self.ranking = Rank;
                _self.maxWave = AccountDataManager.Instance.EndlessWaves;
                _self.score = AccountDataManager.Instance.EndlessScore;
                return _self;
            }
        }

        #endregion

        public void Init()
        {
            // The weekly manager registers on this same response ID, so each callback filters by
            // the response type.
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_GET_RANK_RSP, typeof(SC_PKG_GET_RANK_RSP), GetRankCallback);
        }

        public void Release()
        {
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_GET_RANK_RSP, GetRankCallback);
        }

        public void UpdateRankList(System.Action update = null)
        {
            // Replaces any callback still pending from an earlier call. If the reply fails or
            // times out, it stays stored until the next call overwrites it.
            _update = update;
            timeCount = 0.0f;
            CS_PKG_GET_RANK_REQ req = new CS_PKG_GET_RANK_REQ();
            req.type = RANK_TYPE.RANK_TYPE_ENDLESS;
            req.pageno = pageno;
            req.pagesize = pagesize;
            req.size = 0;

            var msgTimeout = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_GET_RANK_RSP, 3.0f, Timeout, false, 0.5f);
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_GET_RANK_REQ, req, msgTimeout);
        }

        // 请求超时
        void Timeout(RETURN_CODE ret_code)
        {
            Debug.LogWarning("get endless rank list timeout!");
        }

        private void GetRankCallback(object obj)
        {
            SC_PKG_GET_RANK_RSP response = obj as SC_PKG_GET_RANK_RSP;
            // Only replies with a non-negative ret and a type of 0 are taken; anything else goes
            // to the warning below.
            if (response != null && response.ret >= 0 && response.type == 0)
            {
                Rank = response.rank;
                // Goes through Players rather than the field so the list exists before it is
                // cleared; every read here also re-sorts it.
                Players.Clear();
                foreach (var item in response.item)
                {
                    PlayerSnapshot info = new PlayerSnapshot();
                    info.avatarIcon = string.Empty;
                    info.name = item.name;
                    info.level = item.level;
                    info.fightPoint = item.fight;
                    info.score = item.score;
                    info.maxWave = item.monsterWaves;
                    // Ranking is the one-based position in response order, assigned before the
                    // add; for example the third entry gets 3.
                    info.ranking = (uint)Players.Count + 1;
                    Players.Add(info);
                }

                if(_update!=null)
                {
                    _update();
                    _update = null;
                }
            }
            else
            {
                Debug.LogWarning("get endless rank list rsp.ret:" + response.ret);
            }
        }
    }

    /// <summary>
    /// One leaderboard row; ordering compares score only, highest first, so rows with equal scores
    /// have no defined order after a sort.
    /// </summary>
    public class PlayerSnapshot : IComparable<PlayerSnapshot>
    {
        public string avatarIcon;
        public string name;
        public uint level;
        public uint fightPoint;
        public uint score;
        public uint maxWave;
        public uint ranking;

        /// <summary>
        /// The reversed comparison gives descending order. For a row scoring 5 against one scoring
        /// 9, it returns 9.CompareTo(5) = 1, so the row scoring 5 sorts after.
        /// </summary>
        public int CompareTo(PlayerSnapshot other)
        {
            return other.score.CompareTo(score);
        }
    }
}
