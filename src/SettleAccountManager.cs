/*
 * Sends start-mission and mission-settlement requests to the game server and turns each reply into
 * a list of ItemMapCell that it hands to a callback supplied by the caller. Init must run first so
 * the two response handlers are registered, and Release removes them. Each request keeps its
 * callback in a single field, so a second request sent before the reply arrives replaces the first
 * callback. When a 3-second timeout expires, the stored callback is invoked with a null list
 * instead.
 */
using VALLANIA;
using static PackageTransceiver;
using System;
using System.Collections.Generic;

namespace BeldeVia
{
 
    public class SettleAccountManager : Singleton<SettleAccountManager>
    {
        /// <summary>
        /// Set by StartLevel and never reset in this class, so it keeps the most recent callback
        /// after its reply.
        /// </summary>
        Action<RETURN_CODE, List<ItemMapCell>> _startLevelCallback = null;
        /// <summary>
        /// Set by EndLevel and cleared by EndLevelRSP after it runs; the two uint arguments carry
        /// stars and score.
        /// </summary>
        Action<RETURN_CODE, List<ItemMapCell>, uint, uint> _endLevelCallback = null;
       
		public void Init()
		{
            // Until this runs, StartLevelRSP and EndLevelRSP are not registered for the server's
            // responses.
            GameServer.RegisterListener(MsgID.SC_MSG_START_MISSION_RSP, typeof(SC_PKG_START_MISSION_RSP), StartLevelRSP);
            GameServer.RegisterListener(MsgID.SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP, typeof(SC_PKG_MISSION_SETTLE_ACCOUNTS_RSP), EndLevelRSP);
        }

		public void Release()
		{
            GameServer.RemoveListener(MsgID.SC_MSG_START_MISSION_RSP, StartLevelRSP);
            GameServer.RemoveListener(MsgID.SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP, EndLevelRSP);
        }

        /// <summary>
        /// 开始关卡
        /// </summary>
        public void StartLevel(string levelID, Action<RETURN_CODE, List<ItemMapCell>> callback)
        {
            CS_PKG_START_MISSION_REQ reqMsg = new CS_PKG_START_MISSION_REQ();
            reqMsg.missionId = levelID;
            _startLevelCallback = callback;
            // Watches the response ID for 3.0 seconds; on expiry StartLevelTimeoutCallback
            // receives the code.
            MsgTimeout timeout = new MsgTimeout(MsgID.SC_MSG_START_MISSION_RSP, 3.0f, StartLevelTimeoutCallback, true);
            GameServer.Request(MsgID.CS_MSG_START_MISSION_REQ, reqMsg, timeout);
        }

        /// <summary>
		/// 请求开始关卡超时处理
        /// </summary>
        private void StartLevelTimeoutCallback(RETURN_CODE ret_code)
        {
            if (_startLevelCallback != null)
            {
                // A timeout yields a null list, while a server failure yields an empty list, so
                // callers must handle both.
                _startLevelCallback(ret_code, null);
            }
        }

		/// <summary>
		/// 开始关卡服务器返回数据
		/// </summary>
		private void StartLevelRSP(System.Object obj)
		{
            SC_PKG_START_MISSION_RSP rsp = obj as SC_PKG_START_MISSION_RSP;
            var rs = new List<ItemMapCell>();
            // Any code at or above SUCCESS counts as success; on failure a message is shown and
            // the start callback receives the code with an empty list.
            if (rsp.ret >= RETURN_CODE.SUCCESS)
            {
                rsp.bases.ForEach(itemBase =>
                {
                    // Money, weapon, prop and equipment entries build one cell with count 1 and
                    // add that same instance num times: num 3 gives three references to one
                    // object. Other types become a single cell carrying the count num.
                    var itemInfo = ItemMapHelper.BuildItemInfo(itemBase.itemMapId, 1);
                    if (itemInfo.type == DataType.Money || 
                        itemInfo.type == DataType.WeaponPri || 
                        itemInfo.type == DataType.WeaponSec || 
                        itemInfo.type == DataType.StrategicProp || 
                        itemInfo.type == DataType.Prop || 
                        itemInfo.type == DataType.Equipmnet)
                    {
                        for (int i = 0; i < itemBase.num; ++i)
                        {
                            rs.Add(itemInfo);
                        }
                    }
                    else
                    {
                        rs.Add(ItemMapHelper.BuildItemInfo(itemBase.itemMapId, itemBase.num));
                    }
                });
            }
            else if (rsp.ret == RETURN_CODE.ERR_UNLOCK_CHAPTER)
            {
                // The message box is opened only if it does not exist yet, then its text is set
                // and it is shown.
                if (!Window<WndMsgBox>.Exist)
                    Window<WndMsgBox>.Instance.Open(true);
                Window<WndMsgBox>.Instance.SetMsg("关卡未解锁!", false);
                Window<WndMsgBox>.Instance.Show();
            }
            
            else if (rsp.ret == RETURN_CODE.ERR_PLAYER_LEVEL_NOT_ENOUGH)
            {
                if (!Window<WndMsgBox>.Exist)
                    Window<WndMsgBox>.Instance.Open(true);
                Window<WndMsgBox>.Instance.SetMsg("玩家等级不够!", false);
                Window<WndMsgBox>.Instance.Show();
            }
            else
            {
                if (!Window<WndMsgBox>.Exist)
                    Window<WndMsgBox>.Instance.Open(true);
                // Any other failure code is shown by its enum name.
                Window<WndMsgBox>.Instance.SetMsg(rsp.ret.ToString(), false);
                Window<WndMsgBox>.Instance.Show();
            }
            // Reached on success and on every failure branch, so the caller always learns the
            // code.
            if (_startLevelCallback != null)
            {
                _startLevelCallback(rsp.ret, rs);
            }
        }

        /// <summary>
        /// 请求结算
        /// </summary>
        public void EndLevel(MISSION_REQ_CODE ret, uint score, uint time, uint waveNumber, 
            Action<RETURN_CODE, List<ItemMapCell>, uint, uint> callback)
        {
            CS_PKG_MISSION_SETTLE_ACCOUNTS_REQ reqMsg = new CS_PKG_MISSION_SETTLE_ACCOUNTS_REQ();
            reqMsg.code = ret;
            reqMsg.score = score;
            // Integer division by 1000 drops the remainder, so 61500 becomes 61.
            reqMsg.minSecs = time/1000;
            reqMsg.monsterWaves = waveNumber;
            _endLevelCallback = callback;
            MsgTimeout timeout = new MsgTimeout(MsgID.SC_MSG_MISSION_SETTLE_ACCOUNTS_RSP, 3.0f, EndLevelTimeoutCallback, true);
            GameServer.Request(MsgID.CS_MSG_MISSION_SETTLE_ACCOUNTS_REQ, reqMsg, timeout);
        }

        /// <summary>
        /// 请求 结算超时处理
        /// </summary>
        private void EndLevelTimeoutCallback(RETURN_CODE ret_code)
        {
            if (_endLevelCallback != null)
            {
                // A timeout passes a null list and zero stars and score, and it leaves the
                // callback set.
                _endLevelCallback(ret_code, null, 0, 0);
            }
        }

        /// <summary>
		/// 关卡结算服务器 返回数据
		/// </summary>
		private void EndLevelRSP(System.Object obj)
        {
            SC_PKG_MISSION_SETTLE_ACCOUNTS_RSP rsp = obj as SC_PKG_MISSION_SETTLE_ACCOUNTS_RSP;
            var rs = new List<ItemMapCell>();

            if (rsp.ret >= RETURN_CODE.SUCCESS)
            {
                rsp.bases.ForEach(itemBase =>
                {
                    // Unlike the start response, each entry becomes exactly one cell that carries
                    // its count.
                    rs.Add(ItemMapHelper.BuildItemInfo(itemBase.itemMapId, itemBase.num));
                });
            }
            
            // As for the start response, the callback runs on failure too, with an empty list and
            // the server's stars and score.
            if (_endLevelCallback != null)
            {
                _endLevelCallback(rsp.ret, rs, rsp.stars, rsp.score);
            }
            // Clearing the callback here means a later response with no new EndLevel call invokes
            // nothing.
            _endLevelCallback = null;

        }
    }
}
