/*
 * Keeps the game-server session alive once LoginManager is online. Update, called from
 * LoginManager.Update, sends a ping every HeartbeatInterval while connected and otherwise offers
 * reconnection through a message box. A ping that times out also opens that box, and a ping reply
 * hides it and passes the reply's client_time to SystemTimeTrigger. Accepting the box starts
 * Reconnect, which retries the connection and then a reconnect request carrying the stored login
 * bill, sharing one attempt counter capped by ReconnectTotalTimes. The reply restores account
 * data; an error reply, cancelling or running out of attempts all end in LoginManager.Logout.
 */
using System;
using VALLANIA;
using UnityEngine;

namespace BeldeVia
{
    public class LoginStateManger : Singleton<LoginStateManger>
    {
        /// <summary>
        /// Counts both connection retries and reconnect-request retries; ReconnectBegin and
        /// ReconnectEnd reset it.
        /// </summary>
        private uint _reconnectTimes; //重连次数

        public uint ReconnectTotalTimes { get { return 3; } } //重连总次数

        public float  HeartbeatInterval { get { return 30f; } } //心跳时间
        private float _timeCount;

        private PackageTransceiver.MsgTimeout _heartbeatTimeout;

        public void Init() {
            // Starting at the interval makes the first connected Update send a ping at once
            // instead of waiting a full interval.
            _timeCount = HeartbeatInterval;
            // One timeout object is reused for every ping; Heartbeat resets its timer before each
            // send.
            _heartbeatTimeout = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_PING_RES, 2f, HeartbeatTimeout, false);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_PING_RES, typeof(PingRsp), HeartbeatRSP);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_RECONNECT_RSP, typeof (SC_PKG_RECONNECT_RSP), ReconnectRSP);

            Singleton<SystemTimeTrigger>.Instance.Init();
        }

        public void Release(){
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_RECONNECT_RSP, ReconnectRSP);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_PING_RES, HeartbeatRSP);

            Singleton<SystemTimeTrigger>.Instance.Release();
        }

        public void Update(float deltaTime){

            if (Singleton<LoginManager>.Instance.IsConnect)
            {
                _timeCount += deltaTime;
                if (_timeCount >= HeartbeatInterval) {
                    // Reset to zero rather than reduced by the interval, so any overshoot is
                    // dropped. Example: 29.9 + 0.2 = 30.1 sends a ping and the count restarts at
                    // 0.
                    _timeCount = 0;
                    Heartbeat();
                }

                Singleton<SystemTimeTrigger>.Instance.Update(deltaTime);
            }
            else
            {
                // While disconnected this branch runs every frame, so these flags are what stop
                // the box from being rebuilt each frame.
                if (!isShowReconnectWnd && !isReconnecting)
                {
                    DisconnectMsgBox();
                }
            }
        }

        //发起心跳包
        private void Heartbeat(){            
            var ping = new PingReq();
            // The UTC tick count is sent as client_time; HeartbeatRSP later passes the reply's
            // client_time to SystemTimeTrigger.
            ping.client_time = (ulong)DateTime.Now.ToUniversalTime().Ticks;       
            // Resetting the shared timer restarts the wait for this ping.
            _heartbeatTimeout.timer = 0;
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_PING_REQ, ping, _heartbeatTimeout);
        }
        //心跳包超时
        private void HeartbeatTimeout(RETURN_CODE ret_code) {           
            //gameserver断连
            if (!isShowReconnectWnd && !isReconnecting && Singleton<LoginManager>.Instance.CurrentState == LoginManager.State.online)
            {
                // Reacts only while online, so a timeout during login or after logout is ignored.
                DisconnectMsgBox();
            }
        }

        //与服务器断开连接
        private bool isShowReconnectWnd;
        /// <summary>
        /// The Ok and Cancel handlers are replaced each time, so only the latest pair is active.
        /// Both clear isShowReconnectWnd first so that a later disconnect can show the box again.
        /// </summary>
        void DisconnectMsgBox() {

            isShowReconnectWnd = true;

            if (!Window<WndMsgBox>.Exist)
            {
                Window<WndMsgBox>.Instance.Open();
            }
            Window<WndMsgBox>.Instance.SetMsg("你与服务器断开联系,是否重新连接?");
            // ReconnectBegin must run before Reconnect, so the counter starts at zero and
            // isReconnecting blocks further prompts.
            Window<WndMsgBox>.Instance.Ok = args => { isShowReconnectWnd = false; ReconnectBegin(); Reconnect(); };
            Window<WndMsgBox>.Instance.Cancel = args => { isShowReconnectWnd = false; ReconnectFailed(); };
            Window<WndMsgBox>.Instance.Show();
        }

        //接收心跳回复
        private void HeartbeatRSP(object obj) {
            var rs = obj as PingRsp;

            // A ping reply shows the link works, so an open reconnect prompt is hidden without
            // waiting for the user's answer.
            if (isShowReconnectWnd)
            {
                isShowReconnectWnd = false;
                if (Window<WndMsgBox>.Exist)
                {
                    Window<WndMsgBox>.Instance.Hide();
                }
            }

            Singleton<SystemTimeTrigger>.Instance.SetTicksByUniversalTime((long)rs.client_time);
        }

        //重连
        void Reconnect() {
            // Always reconnects to LoginManager's current game server, which throws if none is set
            // and the list is empty.
            PackageTransceiver.GameServer.Connect(LoginManager.Instance.CurrentGameServer.ip, LoginManager.Instance.CurrentGameServer.port, (ret) => {
                if (ret)
                {
                    // A successful connection also uses up an attempt. Example with the limit of
                    // 3: two failed connections (count 2) and a success (count 3) leave no request
                    // retries, so the first timeout calls ReconnectFailed.
                    _reconnectTimes++;
                    ReconnectREQ();
                    UnityEngine.Debug.Log("send reconnect req!");
                }
                else
                {
                    // With only failures, the count goes 0→1→2→3 across three retries and the
                    // fourth failed connection gives up, so there are at most four connection
                    // attempts.
                    if (_reconnectTimes < ReconnectTotalTimes)
                    {
                        _reconnectTimes++;
                        UnityEngine.Debug.Log("reconnect times:" + _reconnectTimes);
                        Reconnect();
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("disconnect! by reconnection.");
                        ReconnectFailed();
                    }
                }
            });
        }

        //发送重连协议
        void ReconnectREQ() {
            var reconn = new CS_PKG_RECONNECT_REQ();
            // Needs LoginBill from an earlier directory login; the reconnect sends the bill, not
            // the password.
            reconn.uin = Singleton<LoginManager>.Instance.LoginBill.uin;
            reconn.tokens = Singleton<LoginManager>.Instance.LoginBill.token;
            reconn.accountName = Singleton<LoginManager>.Instance.LoginBill.accountName;

            // Each request gets a new timeout object waiting for SC_MSG_RECONNECT_RSP with a value
            // of 5.
            var msgT = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_RECONNECT_RSP, 5f, ReconnectTimeout, false);
            PackageTransceiver.GameServer.Request(MsgID.CS_MSG_RECONNECT_REQ, reconn, msgT);
        }

        private void ReconnectTimeout(RETURN_CODE ret_code) { 
            //超过次数后重连信息
            if (_reconnectTimes < ReconnectTotalTimes)
            {
                _reconnectTimes++;
                ReconnectREQ();
            }
            else {
                 UnityEngine.Debug.Log("reconnect failed!");              
                ReconnectFailed();
            }
        }

        //回复服务器重连结果
        void ReconnectRSP(object obj) {
           
            var ret = obj as SC_PKG_RECONNECT_RSP;
            // ReconnectEnd runs before the result is checked, so the screensaver unlocks and the
            // counter resets on success and failure alike; on failure ReconnectFailed calls it
            // again before Logout.
            ReconnectEnd();              
            if (ret.ret >= 0)
            {
                AccountAssetHelper.SetData(ret.data);
                UnityEngine.Debug.Log("reconnect success!");
            }
            else {
                UnityEngine.Debug.Log("reconnect error:" + ret.ret);
                ReconnectFailed();
            }         
        }

        private bool isReconnecting;
        /// <summary>
        /// Zeroes the attempt counter and locks the screen behind the screensaver while the
        /// reconnect runs.
        /// </summary>
        private void ReconnectBegin(params object[] agr) {            
            _reconnectTimes = 0;
            isReconnecting = true;
            Window<WndScreensaver>.Instance.TurnOn();
            Window<WndScreensaver>.Instance.Lock();
        }
        private void ReconnectEnd() {
            _reconnectTimes = 0;
            isReconnecting = false;
            Window<WndScreensaver>.Instance.UnLock();
            Window<WndScreensaver>.Instance.TurnOff();
        }
        /// <summary>
        /// Every failure path (cancel, attempts used up, error reply) ends here and returns the
        /// game to login through LoginManager.Logout.
        /// </summary>
        private void ReconnectFailed() {

            ReconnectEnd(); 
            Singleton<LoginManager>.Instance.Logout();            
        }
    }
}
