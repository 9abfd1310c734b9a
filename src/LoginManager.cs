/*
 * Runs a two-stage login. LoginDirServer connects to the directory server and sends the account
 * name and password; a successful reply fills the game-server list and the login bill (uin,
 * account name, token). LoginGameServer then connects to the chosen game server and sends that
 * bill, and a successful role-login reply loads account data and switches the state to online.
 * Both stages store the caller's callback in the shared _callback field, so a login started before
 * the previous one finishes takes over its callback. Init registers the reply listeners that both
 * stages depend on, Update pumps both transceivers, and Logout tears down connections, windows and
 * assets before returning the game to the login state.
 */
using System;
using System.Collections.Generic;
using VALLANIA;
using UnityEngine;

namespace BeldeVia
{
    public class LoginManager : Singleton<LoginManager>
    {
        //网络部分

        private State                            _currentState = State.offline; //当前登录状态

        /// <summary>
        /// Filled by InitServerInfos from each successful directory reply, and cleared at the start
        /// of every LoginDirServer call.
        /// </summary>
        private List<ServerInfo>                 _gameServers;         //游戏逻辑服务器列表
        private ServerInfo                       _currentGameServer;   //当前游戏服务器
        public  State                            CurrentState { get { return _currentState; } }
        public  GameServerBill                   LoginBill    { get; private set; } //登录凭证
        public  List<ServerInfo>                 GameServers {
            // Created lazily, so GameServers never returns null, even before any login.
            get { return _gameServers ?? (_gameServers = new List<ServerInfo>()); }
            private set { _gameServers = value; }
        }
        public  ServerInfo                       CurrentGameServer {
            get {
                // If SetGameServer was never called, the first listed server is picked and kept.
                // With an empty list the getter throws, so LoginGameServer and reconnection need a
                // successful directory login first.
                if (_currentGameServer == null)
                {
                    if (GameServers.Count == 0)
                    {
                        throw new Exception("no gameservers!");
                    }
                    _currentGameServer = GameServers[0];
                };
                return _currentGameServer;
            }
        }

        public bool IsConnect {
            // Reflects only the game-server connection; the directory-server connection is not
            // considered.
            get { return PackageTransceiver.GameServer.IsConnected; }
        }

        public void Init(){
            _currentState = State.offline;

            //监听登录目录服回复
            PackageTransceiver.DirServer.RegisterListener(MsgID.SC_MSG_ACCOUNT_LOGIN_RSP, typeof(SC_PKG_ACCOUNT_LOGIN_RSP), LoginDirServerRSP);
            // Registered on the game-server transceiver, so a logout notice sent by the server
            // triggers the full Logout teardown.
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_LOGOUT_NOTIFY, typeof(SC_PKG_LOGOUT_NOTIFY), ServerDisconnectRSP);
            PackageTransceiver.GameServer.RegisterListener(MsgID.SC_MSG_ROLE_LOGIN_RSP, typeof(SC_PKG_ROLE_LOGIN_RSP), LoginGameServerRSP);

            // LoginStateManger and SettleAccountManager are initialised here and released in
            // Release, so their lifetimes follow this manager's.
            Singleton<LoginStateManger>.Instance.Init();
            Singleton<SettleAccountManager>.Instance.Init();
        }

        public void Release(){
            _currentState = State.offline;

            // Each removal mirrors a registration in Init and passes the same handler method, so
            // the listeners match.
            PackageTransceiver.DirServer.RemoveListener(MsgID.SC_MSG_ACCOUNT_LOGIN_RSP, LoginDirServerRSP);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_LOGOUT_NOTIFY, ServerDisconnectRSP);
            PackageTransceiver.GameServer.RemoveListener(MsgID.SC_MSG_ROLE_LOGIN_RSP, LoginGameServerRSP);

            Singleton<LoginStateManger>.Instance.Release();
            Singleton<SettleAccountManager>.Instance.Release();
        }

        public void Update(float deltaTime)
        {
            // Both transceivers are pumped on every call regardless of login state, but heartbeat
            // and reconnect logic runs only after the role login has succeeded.
            PackageTransceiver.GameServer.Update(deltaTime);
            PackageTransceiver.DirServer.Update(deltaTime);

            if (CurrentState == State.online)
            {
                Singleton<LoginStateManger>.Instance.Update(deltaTime);                
            }
        }

        /// <summary>
        /// 登录账号(连接login服务器,获取账号内容)
        /// </summary>
        /// <param name="accountName"></param>
        /// <param name="callback"></param>
        public void LoginDirServer(string accountName,string password,Action<RETURN_CODE> callback) {
            // The callback is reused by _LoginDirServer, handed to the request's MsgTimeout, and
            // called by LoginDirServerRSP with the server's code.
            _callback = callback;
            // Cleared so that the list holds only the servers from this login's reply.
            GameServers.Clear();
            CurrentAccount = new AccountBill(accountName, password);

            // GAME_SERVER=host:port overrides the directory server named here.
            string[] server = (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "203.0.113.10:9298").Split(':');
            // The value must be host:port. A value without a colon makes server[1] throw, and a
            // non-numeric port makes int.Parse throw, both before any connection is attempted.
            // _LoginDirServer runs when the connection attempt finishes.
            ConnectServer(PackageTransceiver.DirServer, server[0], int.Parse(server[1]), _LoginDirServer);
        }
        private void _LoginDirServer(RETURN_CODE ret)
        {
            // Success is any code that compares >= 0. A failure code from ConnectServer goes
            // straight to the caller, and no request is sent.
            if (ret >= 0)
            {
                CS_PKG_ACCOUNT_LOGIN_REQ loginReq = new CS_PKG_ACCOUNT_LOGIN_REQ();
                loginReq.accountName = CurrentAccount.name;
                loginReq.password = CurrentAccount.password;

                // The request waits for SC_MSG_ACCOUNT_LOGIN_RSP with a timeout value of 2 and
                // also hands _callback to the timeout object.
                var msgT = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_ACCOUNT_LOGIN_RSP, 2f, _callback);
                PackageTransceiver.DirServer.Request(MsgID.CS_MSG_ACCOUNT_LOGIN_REQ, loginReq, msgT);
            }
            else
            {
                if (_callback != null) _callback(ret);
            }                          
        }
        /// <summary>
        /// Shared by both login stages, so whichever of LoginDirServer or LoginGameServer ran last
        /// owns it.
        /// </summary>
        private Action<RETURN_CODE> _callback; //登录回调方法
        /// <summary>
        /// Replaced on each LoginDirServer call; InitServerInfos copies its name into the login
        /// bill.
        /// </summary>
        public AccountBill CurrentAccount;//登录帐号
        //监听目录服回复
        private void LoginDirServerRSP(object obj) {

            // The bill and server list are rebuilt only on a non-negative code, but the caller is
            // told the server's code either way.
            var rsp = obj as SC_PKG_ACCOUNT_LOGIN_RSP;
            if (rsp.ret >= 0)
            {
                InitServerInfos(rsp);
            }

            if(_callback != null) _callback(rsp.ret);
        }

        /// <summary>
        /// 设置登录的服务器
        /// </summary>
        /// <param name="si"></param>
        public void SetGameServer(ServerInfo si) {
            // Overrides the default first-server choice made by CurrentGameServer. Passing null
            // makes the next read fall back to the first listed server.
            _currentGameServer = si;
        }

        /// <summary>
        /// 连接Game服务器并登录
        /// </summary>
        /// <param name="callback"></param>
        public void LoginGameServer(Action<RETURN_CODE> callback) {

            // With no bill the directory login never succeeded, so the given callback is called at
            // once and _callback is left untouched; callback must not be null here.
            if (LoginBill == null) {
                callback(RETURN_CODE.ERR_RECONN_ONLINE_TOKEN_INVALID);
                return;
            }

            _callback = callback;
            // Reading CurrentGameServer throws when no server was set and the list is empty.
            ConnectServer(PackageTransceiver.GameServer, CurrentGameServer.ip, CurrentGameServer.port,
            _LoginGameServer);
        }
        private void _LoginGameServer(RETURN_CODE ret){
            if (ret >= 0)
            {
                CS_PKG_ROLE_LOGIN_REQ loginGameServerReq = new CS_PKG_ROLE_LOGIN_REQ();
                // The game server receives the bill from the directory reply, not the password.
                loginGameServerReq.accountName = LoginBill.accountName;
                loginGameServerReq.tokens = LoginBill.token;
                loginGameServerReq.uin = LoginBill.uin;

                // Same pattern as the directory request: it waits for SC_MSG_ROLE_LOGIN_RSP with a
                // timeout value of 2 and reports to _callback.
                var msgT = new PackageTransceiver.MsgTimeout(MsgID.SC_MSG_ROLE_LOGIN_RSP, 2f, _callback);
                PackageTransceiver.GameServer.Request(MsgID.CS_MSG_ROLE_LOGIN_REQ, loginGameServerReq, msgT);
            }
            else
            {
                if (_callback != null) _callback(ret);
            }
        }

        //监听Game服务器回复
        private void LoginGameServerRSP(object obj) {

            var ret = obj as SC_PKG_ROLE_LOGIN_RSP;
            // On success the assets are initialised and then filled from the reply before the
            // state becomes online. Being online is what lets Update drive LoginStateManger's
            // heartbeat.
            if (ret.result >= 0)
            { 
                AccountAssetHelper.Init();
                AccountAssetHelper.SetData(ret.data);
                _currentState = State.online;
            }
            if (_callback != null) _callback(ret.result);
        }

        /// <summary>
        /// Turns the transceiver's bool result into a RETURN_CODE, so both login stages share one
        /// callback signature.
        /// </summary>
        private void ConnectServer(PackageTransceiver pt, string ip, int port,Action<RETURN_CODE> callback) {
            pt.Connect(ip, port, (ret) => {
                if (ret)
                { 
                    Debug.Log(ip + ":" + port + " connect success!");
                    if (callback != null) callback(RETURN_CODE.ERR_NONE);
                }
                else {         
                    Debug.Log(ip + ":" + port + " connect failed!");
                    if(callback != null) callback(RETURN_CODE.ERR_NETWORK_FAILECONNECT);
                }
            });
        }

        //登出服务器
        public void Logout() {

            //发送登出请求
            if (PackageTransceiver.GameServer.IsConnected)
            {
                // The logout request has no timeout handler and the connection is dropped right
                // after it, so no reply is awaited.
                CS_PKG_LOGOUT_REQ logoutReq = new CS_PKG_LOGOUT_REQ();
                PackageTransceiver.GameServer.Request(MsgID.CS_MSG_LOGOUT_REQ,logoutReq,null);
                PackageTransceiver.GameServer.Disconnect();
            }
            if (PackageTransceiver.DirServer.IsConnected)
            {
                CS_PKG_LOGOUT_REQ logoutReq = new CS_PKG_LOGOUT_REQ();
                PackageTransceiver.DirServer.Request(MsgID.CS_MSG_LOGOUT_REQ, logoutReq,null);
                PackageTransceiver.DirServer.Disconnect();
            }
            // Going offline stops LoginStateManger updates from the next Update call on.
            _currentState = State.offline;

            //关闭唤屏界面
            Window<WndScreensaver>.Instance.UnLock();
            // Undoes the TurnOn and Lock done by LoginStateManger.ReconnectBegin, in case the
            // logout happens during a reconnect.
            Window<WndScreensaver>.Instance.TurnOff();

            //销毁现有UI界面
            if (Window<WndActivity>.Exist)
                Window<WndActivity>.Instance.Close();
            // Each window is checked with Exist before Close, so only windows that exist are
            // touched.
            if (Window<WndActivityDaily>.Exist)
                Window<WndActivityDaily>.Instance.Close();
            if (Window<WndActivityWeek>.Exist)
                Window<WndActivityWeek>.Instance.Close();
            if (Window<WndActivityWeekView>.Exist)
                Window<WndActivityWeekView>.Instance.Close();
            if (Window<WndAssembly>.Exist)
                Window<WndAssembly>.Instance.Close();
            if (Window<WndBag>.Exist)
                Window<WndBag>.Instance.Close();
            if (Window<WndBossBlood>.Exist)
                Window<WndBossBlood>.Instance.Close();
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.Close();
            if (Window<WndGameEnd>.Exist)
                Window<WndGameEnd>.Instance.Close();
            if (Window<WndGoodsSelect>.Exist)
                Window<WndGoodsSelect>.Instance.Close();
            if (Window<WndLevel>.Exist)
                Window<WndLevel>.Instance.Close();
            if (Window<WndLoading>.Exist)
                Window<WndLoading>.Instance.Close();
            if (Window<WndLogin>.Exist)
                Window<WndLogin>.Instance.Close();
            if (Window<WndLogo>.Exist)
                Window<WndLogo>.Instance.Close();
            if (Window<WndMain>.Exist)
                Window<WndMain>.Instance.Close();
            if (Window<WndMenu>.Exist)
                Window<WndMenu>.Instance.Close();
            if (Window<WndMsgBox>.Exist)
                Window<WndMsgBox>.Instance.Close();
            if (Window<WndPause>.Exist)
                Window<WndPause>.Instance.Close();
            if (Window<WndReady>.Exist)
                Window<WndReady>.Instance.Close();
            if (Window<WndRevive>.Exist)
                Window<WndRevive>.Instance.Close();
            // The screensaver window is closed here as well, after being unlocked and turned off
            // above.
            if (Window<WndScreensaver>.Exist)
                Window<WndScreensaver>.Instance.Close();
            if (Window<WndSelectRole>.Exist)
                Window<WndSelectRole>.Instance.Close();
            if (Window<WndShop>.Exist)
                Window<WndShop>.Instance.Close();
            if (Window<WndTaskEnd>.Exist)
                Window<WndTaskEnd>.Instance.Close();
            if (Window<WndUpLevel>.Exist)
                Window<WndUpLevel>.Instance.Close();
            if (Window<WndUpStar>.Exist)
                Window<WndUpStar>.Instance.Close();
            if (Window<WndUpSucceed>.Exist)
                Window<WndUpSucceed>.Instance.Close();
            if (Window<WndWarning>.Exist)
                Window<WndWarning>.Instance.Close();
            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();


            //清理账号物资
            AccountAssetHelper.Release();

            // Only the game-server transceiver is released; the directory transceiver is
            // disconnected above but not released.
            PackageTransceiver.GameServer.Release();
            Singleton<AudioManager>.Instance.Destroy();

            //GC强制回收内存
            GC.Collect();

            //游戏状态机跳转
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Login);
        }

        private void ServerDisconnectRSP(object obj) {

            // A server-sent logout notice logs its pad field and then runs the same Logout as a
            // user-initiated one.
            var ret = obj as SC_PKG_LOGOUT_NOTIFY;
            UnityEngine.Debug.LogWarning("server disconnect! " + ret.pad);
            Logout(); 
        }

        //初始化数据
        private void InitServerInfos(SC_PKG_ACCOUNT_LOGIN_RSP rsp) {

            //初始化凭证
            LoginBill = new GameServerBill(rsp.uin, CurrentAccount.name, rsp.tokens);

            //服务器列表
            var enumator = rsp.zoneList.GetEnumerator();

            // Zones whose url fails ParseIPAddress are skipped (the error is logged there), so
            // GameServers can end up with fewer entries than zoneList, or none.
            string ip;
            int port;
            //格式 ws://ip:port/websocket?ws_type=ih
            while (enumator.MoveNext())
            {
                if (ParseIPAddress(enumator.Current.url, out ip, out port))
                { 
                    // Each entry keeps the zone's online count alongside its address.
                    GameServers.Add(new ServerInfo(ip, port, enumator.Current.onLineNum));  
                }
            }
        }

        /// <summary>
        /// Address of one game server and its online count, as sent in the directory reply.
        /// </summary>
        public class ServerInfo
        {
            public string ip;
            public int port;
            public uint onlineNumber;

            public ServerInfo(string _ip, int _port, uint _onlineNumber) {
                ip = _ip;
                port = _port;
                onlineNumber = _onlineNumber;
            }
        }

        //账户凭证
        public class GameServerBill
        {
            /// <summary>
            /// Built from the directory reply: uin and token come from the server, and the account
            /// name comes from CurrentAccount.
            /// </summary>
            public ulong uin;
            public string accountName;
            public string token;

            public GameServerBill(ulong _uin, string _accoutName, string _tokens) {
                uin = _uin;
                accountName = _accoutName;
                token = _tokens;
            }
        }

        /// <summary>
        /// Name and password as given to LoginDirServer, kept for the directory request.
        /// </summary>
        public class AccountBill{
            public string name;
            public string password;

            public AccountBill(string accountName, string password) {
                name = accountName;
                this.password = password;
            }
        }

        //解析域名
        private bool ParseIPAddress(string url,out string ip,out int port) {
            try
            {
                string tUrl = url;
                int startIndex = tUrl.IndexOf("://") + 3;
                // The search starts after the scheme, so the colon in "://" is skipped; in the
                // example the ip is "host".
                int endIndex = tUrl.IndexOf(":", startIndex);
                ip = tUrl.Substring(startIndex, endIndex - startIndex);
                int tmpStartIndex = endIndex + 1;
                // The port ends at the first '/' or '?' (8080 in the example). A url with neither
                // makes the index -1, Substring throws, and the catch below returns false.
                var tmpEndIndex = tUrl.IndexOfAny(new[] { '/', '?' }, tmpStartIndex);
                port = int.Parse(tUrl.Substring(tmpStartIndex, tmpEndIndex - tmpStartIndex));
                return true;
            }
            catch(Exception ex)
            {
                // Any parse error lands here: it is logged, the out values are set to empty and 0,
                // and false is returned.
                Debug.LogError("invalid url:" + url + "  " + ex);
                ip = string.Empty;
                port = 0;
                return false;
            }
        }

        /// <summary>
        /// The state is online only after a successful role login; everything else, including a
        /// live directory session, counts as offline.
        /// </summary>
        public enum State{
            online,
            offline,
        }
    }
}
