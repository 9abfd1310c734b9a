/*
 * Keeps a client-side copy of the weekly challenge leaderboard in the same way as the endless one.
 * UpdateRankList requests the first page, and GetRankCallback, registered by Init, rebuilds the
 * rows and the local rank. Self combines that rank with account data. Rows carry the weekly
 * challenge score and are sorted on it. A callback given to UpdateRankList runs once after the
 * next accepted reply.
 */
using BeldeVia;
using VALLANIA;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BeldeVia
{
    public class WeeklyChallengeRankManager : Singleton<WeeklyChallengeRankManager>
    {
        private List<PlayerSnapshot> players;
        private PlayerSnapshot _self = new PlayerSnapshot();

        private float timeCount = 0.0f;
        private float refreshInterval = 0.0f;

        int pagesize = 50;
        int pageno = 0;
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

                // Sorted by weekly score on every read, the highest first.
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
                // Score comes from the weekly challenge total, while maxWave still reads the
                // endless wave count.
                _self.score = AccountDataManager.Instance.WeeklyChallengeScore;
                return _self;
            }
        }
        #endregion

        public void Init()
        {
            // Shares this response ID with the endless manager; the type check in GetRankCallback
            // keeps the two lists apart.
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_GET_RANK_RSP, typeof(SC_PKG_GET_RANK_RSP), GetRankCallback);
        }

        public void Release()
        {
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_GET_RANK_RSP, GetRankCallback);
        }

        public void UpdateRankList(System.Action update = null)
        {
            // Overwrites any pending callback. After a timeout or a rejected reply, it stays
            // stored until the next call.
            _update = update;
            timeCount = 0.0f;

            CS_PKG_GET_RANK_REQ req = new CS_PKG_GET_RANK_REQ();
            req.type = RANK_TYPE.RANK_TYPE_WEEKLY;
            req.pageno = pageno;
            req.pagesize = pagesize;
            req.size = 0;

            var msgTimeout = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_GET_RANK_RSP, 3.0f, Timeout, false, 0.5f);
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_GET_RANK_REQ, req, msgTimeout);
        }

        // 请求超时
        void Timeout(RETURN_CODE ret_code)
        {
            // Only logs, so the list keeps its previous rows.
            Debug.LogWarning("get weekly rank list timeout!");
        }

        private void GetRankCallback(object obj)
        {
            SC_PKG_GET_RANK_RSP response = obj as SC_PKG_GET_RANK_RSP;
            // A reply of any other type lands in the else branch and is logged with its ret.
            if (response != null && response.ret >= 0 && response.type == RANK_TYPE.RANK_TYPE_WEEKLY)
            {
                Rank = response.rank;
                Players.Clear();
                foreach (DT_SHARE_DATA item in response.item)
                {
                    PlayerSnapshot info = new PlayerSnapshot();
                    info.avatarIcon = string.Empty;
                    info.name = item.name;
                    info.level = item.level;
                    info.fightPoint = item.fight;
                    // The sort in Players compares score only, so this field alone decides the row
                    // order.
                    info.score = item.weeklyChallengeScore;
                    info.maxWave = item.monsterWaves;
                    // One-based position in the order the server sent the entries.
                    info.ranking = (uint)Players.Count + 1;
                    Players.Add(info);
                }

                if (_update != null)
                {
                    _update();
                    // Cleared so the callback runs once per request.
                    _update = null;
                }
            }
            else
            {
                Debug.LogWarning("get weekly rank list rsp.ret:" + response.ret);
            }
        }
    }
}
