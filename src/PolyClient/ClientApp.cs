/*
 * Runs the client's session with the game server as a lazily created singleton. It owns the login,
 * player-data and shop components and drives them from Tick. It tracks network and server
 * reachability to decide whether web mode is on. Login runs in steps: an auth request, then a game
 * login, then a player-data fetch, ending in OnLoginResult or OnLoginFailed, which set the shared
 * isGameServerOK, bWebMode, netWorkState and isLogging flags. HttpGameRequest either records a
 * request in AccountBook or queues it in MsgList, and TickSendMsg posts queued requests one at a
 * time on PlayerData's coroutines, with EnsureFinishSendMsg as a timeout.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using Code;
using SimpleJson;
using LuaInterface;
using AGF;

namespace PolyClient
{
	public class ClientApp
	{
        private static ClientApp instance = null;
        private const string OK = "OK";
        private const string FAILED = "Failed";
        private const string EMPTY = "";

        List<Component> components;
        private string userId;
        private bool bLogin = false;
        private bool bWebMode = false;
        /// <summary>
        /// Pending login report for Tick: -1 means report failure, 1 means report success, 0 means
        /// nothing to report. It starts at -1, so the first Tick reports a failed login to any
        /// GameLogin present, then resets to 0.
        /// </summary>
        private int loginResult = -1;
        private string version;
		private string sessionId = null;
		private string gameRequestUrl = null;
        /// <summary>
        /// Sent as "seq" with each game request. Reset to 1 on every login and raised by one for
        /// each posted request.
        /// </summary>
        private int requestSeq = 0;
        private bool canHandlePackage = true;
        /// <summary>
        /// The last state given to NetWorkChanged. HttpGameRequest queues messages only while this
        /// is LOGINED.
        /// </summary>
        private NetWorkState netWorkState;
        /// <summary>
        /// isGameServerOK and isNetworkOK are kept by SetGameServerStatus and SetNetworkStatus,
        /// which turn web mode on when both are true. Either one going false turns web mode off.
        /// </summary>
        private bool isGameServerOK = false;
        private bool isNetworkOK = false;
        /// <summary>
        /// Guards mainFuncs, which RunFunc fills and Tick drains.
        /// </summary>
        private readonly object m_lockObject = new object();
        /// <summary>
        /// Seconds of accumulated Tick time between network checks and server probes.
        /// </summary>
        private float checkNetworkInterval = 10f;

        /// <summary>
        /// A game request waiting in MsgList with its callbacks until TickSendMsg posts it.
        /// </summary>
        private class CachedMsg
        {
            public int msgId;
            public JsonObject data;
            public System.Action<JsonObject> sucessFunc;
            public System.Action<string> failedFunc;

            public CachedMsg(int inMsgId, JsonObject inData, System.Action<JsonObject> inSucessFunc, System.Action<string> inFailedFunc)
            {
                msgId = inMsgId;
                data = inData;
                sucessFunc = inSucessFunc;
                failedFunc = inFailedFunc;
            }
        }

        /// <summary>
        /// One deferred call queued by RunFunc, with the argument it receives on the next Tick.
        /// </summary>
        private class FuncInfo
        {
            public object param;
            public System.Action<object> func;
        }

        /// <summary>
        /// Served from the front, one message per TickSendMsg and only while no request is in
        /// flight.
        /// </summary>
        private List<CachedMsg> MsgList;
        public event System.Action<NetWorkState> NetWorkStateChangedEvent;
        private List<FuncInfo> mainFuncs = null;
        /// <summary>
        /// Offset that GetClientUtcTime adds to the client's UTC time. It is refreshed from every
        /// game response that carries serverTime.
        /// </summary>
        private uint ServerClientDeltaTime;
        
        /// <summary>
        /// Components are registered in a fixed order: login, player data, shop. Tick,
        /// OnApplicationActive, OnApplicationQuit and OnConnected visit them in this order, and
        /// GetComponent searches them in this order. The app also keeps running in the background
        /// and is capped at 30 frames per second.
        /// </summary>
        private ClientApp()
        {
            Application.runInBackground = true;
            version = Application.version;
            components = new List<Component>();
            AddComponent<LoginComponent>();
            AddComponent<PlayerDataComponent>();
            AddComponent<ShopComponent>();
            MsgList = new List<CachedMsg>();
            mainFuncs = new List<FuncInfo>();
            Application.targetFrameRate = 30;
        }
        public void OnApplicationQuit(bool bFromDedicatedServerGame = false)
        {
            // Deactivation runs first, so components and AccountBook get
            // OnApplicationActive(false) before their quit calls.
            OnApplicationActive(false);
            foreach (var cmp in components)
            {
                cmp.OnApplicationQuit();
            }
            AccountBook.Instance.OnApplicationQuit();
        }

        public void OnApplicationActive(bool bActive)
        {
            foreach (var cmp in components)
            {
                cmp.OnApplicationActive(bActive);
            }
            AccountBook.Instance.OnApplicationActive(bActive);
            // PlayerData may not exist yet, so it is null-checked, unlike AccountBook.
            var data = PlayerData.GetInstance();
            if (data != null)
            {
                data.OnApplicationActive(bActive);
            }
        }

        private static bool hasCreated = false;
        /// <summary>
        /// Creates the instance on first access only; hasCreated keeps the constructor from running
        /// a second time.
        /// </summary>
        public static ClientApp Instance
        {
            get 
            {
                if (instance == null && !hasCreated)
                {
                    hasCreated = true;
                    instance = new ClientApp();
                }
                return instance;
            }
        }

        /// <summary>
        /// These three getters go straight to LoginComponent without a null check, so they throw if
        /// that component has been removed.
        /// </summary>
        public UnityWebRequest GetAuthRequest()
        {
            var cmp = GetComponent<LoginComponent>();
            return cmp.GetAuthRequest();
        }

        public UnityWebRequest GetLoginRequest()
        {
            var cmp = GetComponent<LoginComponent>();
            return cmp.GetLoginRequest();
        }

        public string GetCdnServerUrl()
        {
            var cmp = GetComponent<LoginComponent>();
            return cmp.GetCdnServerUrl();
        }

        /// <summary>
        /// Parses the auth response and hands it to LoginComponent, which gets the caller's
        /// callback. A parse failure or a throw from the component is logged, reported through
        /// AddDebugInfo and turned into OnLoginFailed followed by onLoginResult(false).
        /// </summary>
        public void OnAuthLogin(string result, System.Action<bool> onLoginResult)
        {
            try
            {
                // The cast throws when the top-level JSON is not an object, which sends control to
                // the catch block.
                JsonObject jsonResult = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(result);
                var cmp = GetComponent<LoginComponent>();
                cmp.OnAuthLogin(jsonResult, onLoginResult);
            }
            catch (System.Exception ex)
            {
                string str = string.Format("authlogin deserialize string:{0} get exception, ex:{1}, stack:{2}", result, ex.Message, ex.StackTrace);
                Debug.LogFormat(str);
                AddDebugInfo(str);
                // Login state is reset before the callback runs, so the caller already sees the
                // failed state.
                OnLoginFailed();
                if (onLoginResult != null)
                {
                    onLoginResult(false);
                }
            }
        }

        /// <summary>
        /// Parses the game-login response. If LoginComponent accepts it, the method stores the
        /// request URL and session, marks the session logged in and moves on to fetching player
        /// data. If LoginComponent rejects it, onLoginResult(false) is called. On an exception it
        /// fails as OnAuthLogin does.
        /// </summary>
        public void OnGameLogin(string result, System.Action<bool> onLoginResult)
        {
            try
            {
                JsonObject jsonResult = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(result);
                var cmp = GetComponent<LoginComponent>();
                if (cmp.OnGameLogin(jsonResult, onLoginResult))
                {
                    gameRequestUrl = cmp.GetRequestUrl();
                    var setting = Singleton<FW_SystemSetting>.Instance;
                    // The server URL and session id are also saved in FW_SystemSetting, next to
                    // the in-memory fields.
                    setting.SetLastServerUrl(gameRequestUrl);
                    if (jsonResult.ContainsKey("sessionId"))
                    {
                        sessionId = jsonResult["sessionId"].ToString();
                        setting.SetSessionID(sessionId);
                    }
                    // The new session's request numbering starts at 1.
                    requestSeq = 1;
                    NetWorkChanged(NetWorkState.LOGINED);
                    isGameServerOK = true;
                    // Web mode is switched on here without checking isNetworkOK. The next network
                    // check can switch it off again.
                    SetWebMode(true);
                    GameLogin gameLogin = GameLogin.GetGameLogin();
                    if (gameLogin != null)
                    {
                        gameLogin.SetLoginPhase(GameLogin.Phase.DataLogin);
                    }
                    var playerCmp = GetComponent<PlayerDataComponent>();
                    // onLoginResult is passed on, so on success the player-data fetch reports the
                    // final result, not this method.
                    playerCmp.GetPlayerData(onLoginResult);

                    Debug.Log("OnGameLogin, result=" + result);
                }
                else if (onLoginResult != null)
                {
                    onLoginResult(false);
                }
            }
            catch (System.Exception ex)
            {
                string str = string.Format("ongamelogin deserialize string:{0} get exception, ex:{1}, stack:{2}", result, ex.Message, ex.StackTrace);
                Debug.LogFormat(str);
                AddDebugInfo(str);
                OnLoginFailed();
                if (onLoginResult != null)
                {
                    onLoginResult(false);
                }
            }
        }

		/// <summary>
		/// Puts the client into the same logged-in state as OnGameLogin, but uses a user and
		/// session given by the caller and sends no request. It does not fetch player data.
		/// </summary>
		public void LocalLogin(string inUserId, string inSessionId)
		{
			SetUserID (inUserId);
			sessionId = inSessionId;
			requestSeq = 1;
			NetWorkChanged (NetWorkState.LOGINED);
			isGameServerOK = true;
			SetWebMode (true);
			var cmp = GetComponent<LoginComponent> ();
			if (cmp != null) 
			{
				// Only the URL depends on LoginComponent, so the session is still set up if the
				// component is missing.
				gameRequestUrl = cmp.GetRequestUrl ();
				var setting = Singleton<FW_SystemSetting>.Instance;
				setting.SetLastServerUrl(gameRequestUrl);
			}
		}

        /// <summary>
        /// Sets loginResult to -1 so that the next Tick reports the failure to GameLogin. It also
        /// clears isLogging so HttpAuthLogin may start again.
        /// </summary>
        public void OnLoginFailed()
        {
            Debug.Log("Login failed!");
            loginResult = -1;
            NetWorkChanged(NetWorkState.CLOSED);
            isGameServerOK = false;
            SetWebMode(false);
            isLogging = false;
        }

        /// <summary>
        /// Each frame, Tick reports any pending login result and runs the periodic network and
        /// server checks. It then ticks AccountBook and the patch info and drains RunFunc's queue.
        /// Only in web mode does it go on to tick the components and send the next queued request.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (loginResult != 0)
            {
                GameLogin gameLogin = GameLogin.GetGameLogin();
                if (gameLogin != null)
                {
                    gameLogin.OnLoginResult(loginResult > 0);
                }
                loginResult = 0;
            }

            // The accumulator resets to 0 instead of subtracting the interval, so overshoot is
            // dropped. At 30 fps, with about 0.033 s per frame, the check fires roughly every 300
            // frames.
            checkNetworkTime += deltaTime;
            if (checkNetworkTime >= checkNetworkInterval)
            {
                checkNetworkTime = 0f;
                CheckNetworkStatus();
                // The probe starts only while isGameServerOK is false. A success can start an
                // automatic re-login through SetGameServerStatus.
                TestServerUsablility();
            }

            // do other ticks
            AccountBook.Instance.Tick(deltaTime);
            LuaFramework.LocalPatchInfo.GetInstance().Tick(deltaTime);

            // exec main func
            // The list is emptied before the calls, so a call that throws is not run again and one
            // that queues another leaves it for the next Tick.
            lock (m_lockObject)
            {
                var funcs = mainFuncs.ToArray();
                mainFuncs.Clear();
                foreach (var info in funcs)
                {
                    if (info.func != null)
                    {
                        info.func(info.param);
                    }
                }
            }

            // Everything above runs even offline. Components and the send queue wait for web mode.
            if (!Instance.IsWebMode() )
            {
                return;
            }

            foreach (var cmp in components)
            {
                cmp.Tick(deltaTime);
            }

            TickSendMsg();
        }

        /// <summary>
        /// Duplicates of a type are not rejected. GetComponent and RemoveComponent only ever find
        /// the first one.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var cmp = new T();
            cmp.SetOwner(this);
            components.Add(cmp);
            return cmp;
        }

        /// <summary>
        /// Removes only the first match. The "as" test also matches subclasses of T.
        /// </summary>
        public void RemoveComponent<T>() where T : Component
        {
            T com = null;
            for (int i = 0; i < components.Count; i++)
            {
                com = components[i] as T;
                if (com != null)
                {
                    components.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first component that is a T, or null when none is.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            T com = null;
            foreach (var cmp in components)
            {
                com = cmp as T;
                if (com != null)
                {
                    break;
                }
            }
            return com;
        }

        public void SetUserID(string id)
        {
            userId = id;
        }

        public string GetUserID()
        {
            return userId;
        }

        public void OnConnected()
        {
            Debug.Log("Connected");

            foreach (var cmp in components)
            {
                cmp.RegisterServerRoutes();
            }

        }


        /// <summary>
        /// Passing true queues a success report for the next Tick. Passing false only clears the
        /// flag and reports nothing.
        /// </summary>
        public void SetLogin(bool value = true)
        {
            bLogin = value;
            if (value)
            {
                loginResult = 1;
            }
        }

        public bool HasLogin()
        {
            return bLogin;
        }

        public void SetFacebookUserID(string userID)
        {
            var cmp = GetComponent<LoginComponent>();
            if (cmp != null)
            {
                cmp.SetFacebookUserID(userID);
            }
        }

        public bool IsFacebookLogin()
        {
            var cmp = GetComponent<LoginComponent>();
            if (cmp != null)
            {
                return cmp.currentLoginType == Code.LoginType.LT_Facebook;
            }
            return false;
        }

        public void SetLoginParams(JsonObject args)
        {
            var cmp = GetComponent<LoginComponent>();
            if (cmp != null)
            {
                cmp.SetLoginParams(args);
            }
        }

        public void SetHandlePackage(bool value)
        {
            canHandlePackage = value;
        }

        public bool IsHandlePackage()
        {
            return canHandlePackage;
        }

        /// <summary>
        /// With bCheck, the network status is refreshed first. That can turn web mode off, or on if
        /// the server is already marked reachable.
        /// </summary>
        public bool IsWebMode(bool bCheck = false)
        {
            if (bCheck)
            {
                CheckNetworkStatus();
            }
            return bWebMode;
        }

        public void SetWebMode(bool value)
        {
            bWebMode = value;
        }

        /// <summary>
        /// The event is raised even when the state has not changed.
        /// </summary>
        public void NetWorkChanged(NetWorkState state)
        {
            netWorkState = state;
            if (NetWorkStateChangedEvent != null)
            {
                NetWorkStateChangedEvent(state);
            }
        }

        public string GetVersion()
        {
            return version;
        }

        /// <summary>
        /// Returns true when the request was accepted, whether recorded or queued, and false when a
        /// direct-send request cannot be queued. Callbacks run later from SendHttpGameRequest, and
        /// only for queued requests.
        /// </summary>
        public bool HttpGameRequest(int msgId, JsonObject data, System.Action<JsonObject> sucessFunc, System.Action<string> failedFunc = null)
        {
            CheckNetworkStatus();
            // Only login, get player data, enter and cat query go straight to the server. Every
            // other id, debug reports included, is handed to AccountBook.Record and gets no
            // callback here.
            if (!ShouldDirectSend(msgId))
            {
                AccountBook.Instance.Record(msgId, data);
                return true;
            }

		    // Direct-send requests are rejected, not queued, while offline or before login.
		    if (!IsWebMode() || netWorkState != NetWorkState.LOGINED )
		    {
			    return false;
		    }

            MsgList.Add(new CachedMsg(msgId, data, sucessFunc, failedFunc));
            return true;
        }

        private bool isWaitingMsg = false;
        private Coroutine waitingSendMsg = null;

        /// <summary>
        /// Posts at most one message per call, and only when the previous request has finished or
        /// its watchdog has expired.
        /// </summary>
        private void TickSendMsg()
        {
            if (MsgList.Count > 0 && !isWaitingMsg)
            {
                // The loop always takes index 0 and then breaks, so messages go out in the order
                // they were queued.
                for (int i = 0; i < MsgList.Count; )
                {
                    var cache = MsgList[i];
                    PlayerData data = PlayerData.GetInstance();
                    // Unity runs a started coroutine up to its first yield before StartCoroutine
                    // returns. So isWaitingMsg is already true here, unless the session check
                    // ended the coroutine at once.
                    data.StartCoroutine(SendHttpGameRequest(cache.msgId, cache.data, cache.sucessFunc, cache.failedFunc));
                    // Started after the request, so the watchdog handle is stored before the
                    // request can finish and cancel it.
                    waitingSendMsg = data.StartCoroutine(EnsureFinishSendMsg());
                    MsgList.RemoveAt(i);
                    break;
                }
            }
        }

        private bool ShouldDirectSend(int msgId)
        {
            return (msgId == (int)eMsgOperateType.OP_LOGIN || msgId == (int)eMsgOperateType.OP_GET_PLAYER_DATA || 
                msgId == (int)eMsgOperateType.OP_ENTER || msgId == (int)eMsgOperateType.OP_CAT_QUERY);
        }

        /// <summary>
        /// Posts one game request as a form and routes the reply. A transport or HTTP error marks
        /// the server down and calls failedFunc with the error text. A reply whose code is OK after
        /// HandleVersionCheck calls sucessFunc. Any other reply calls failedFunc with the raw text,
        /// or with an empty string when the reply has no code or is not a JSON object.
        /// </summary>
        private IEnumerator SendHttpGameRequest(int msgId, JsonObject data, System.Action<JsonObject> sucessFunc, System.Action<string> failedFunc)
        {
			// Without a session or URL, the request is failed right away and isWaitingMsg is not
			// set, so the queue can move on next Tick.
			if (sessionId == null || gameRequestUrl == null)
			{
                if (failedFunc != null)
                {
                    failedFunc(string.Empty);
                }
				yield break;
			}
            isWaitingMsg = true;
            WWWForm formData = new WWWForm();
            formData.AddField("sessionId", sessionId);
            formData.AddField("seq", requestSeq);
            formData.AddField("msgId", msgId);
            if (data != null)
            {
                formData.AddField("data", data.ToString());
            }

            formData.AddField("platform", GameUtil.GetPlatform());
            formData.AddField("version", GetVersion(), System.Text.Encoding.UTF8);
            UnityWebRequest www = UnityWebRequest.Post(gameRequestUrl, formData);
            www.timeout = UserData.DefaultTimeout;
			// Raised before the wait, so the next request gets a new number whether or not this
			// one succeeds.
			requestSeq++;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogWarning(www.error);
                // Marking the server down turns web mode off. Tick then stops sending until a
                // probe succeeds.
                SetGameServerStatus(false);
                if (failedFunc != null)
                {
                    failedFunc(www.error);
                }
            }
            else
            {
                string result = www.downloadHandler.text;
                Debug.Log(result);
                AGF.Logger.Instance.Log(result);
                try
                {
                    JsonObject jsonRet = null;
                    try
                    {
                        jsonRet = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(result);
                    }
                    catch (System.Exception ex)
                    {
                        string str = string.Format("clientapp deserialize string:{0} in http result get exception:{1}",result, ex.Message);
                        Debug.Log(str);
                        AGF.Logger.Instance.Log(str);
                        Instance.AddDebugInfo(str);
                    }
                    if (jsonRet != null)
                    {
                        if (jsonRet.ContainsKey("serverTime"))
                        {
                            uint serverTime = System.Convert.ToUInt32(jsonRet["serverTime"]);
                            // The uint arithmetic wraps in C#'s default unchecked context. With a
                            // server time of 1000 and a client time of 1010, the delta wraps to
                            // 2^32 - 10, and GetClientUtcTime's addition wraps back to 1000.
                            ServerClientDeltaTime = serverTime - (uint)(GameUtil.GetUtcTime());
                        }

                        if (jsonRet.ContainsKey("code"))
                        {
                            // Runs before the code is read, because HandleVersionCheck may rewrite
                            // it to Code.OK.
                            if (HandleVersionCheck(jsonRet, msgId, data))
                            {
                                int code = System.Convert.ToInt32(jsonRet["code"]);
                                if (code == Code.OK)
                                {
                                    if (sucessFunc != null)
                                    {
                                        sucessFunc(jsonRet);
                                    }
                                }
                                else
                                {
                                    if (failedFunc != null)
                                    {
                                        failedFunc(result);
                                    }
                                }
                            }
                        }
                        else if (failedFunc != null)
                        {
                            failedFunc(string.Empty);
                        }

                    }
                    else if (failedFunc != null)
                    {
                        failedFunc(string.Empty);
                    }                    
                }
                catch (System.Exception ex)
                {
                    string str = string.Format("clientapp get exception:{0}", ex.Message);
                    Debug.Log(str);
                    AGF.Logger.Instance.Log(str);
                    Instance.AddDebugInfo(str);
                }
                SetGameServerStatus(true);
            }
            www.Dispose();
            // Frees the queue for the next message and cancels the watchdog, which is no longer
            // needed.
            isWaitingMsg = false;
            if (waitingSendMsg != null)
            {
                PlayerData.GetInstance().StopCoroutine(waitingSendMsg);
                waitingSendMsg = null;
            }
       }

        /// <summary>
        /// Watchdog: if a request is still pending after DefaultTimeout seconds, the queue is freed
        /// so the next message can be sent.
        /// </summary>
        private IEnumerator EnsureFinishSendMsg()
        {
            yield return new WaitForSeconds(UserData.DefaultTimeout);
            isWaitingMsg = false;
            waitingSendMsg = null;
        }

        /// <summary>
        /// Keeps the update prompt to once per ClientApp lifetime.
        /// </summary>
        private bool bPopUpdate = true;
        /// <summary>
        /// Returns true on every path. Its real effect is to rewrite data["code"] or to take a side
        /// action, such as showing the update prompt or handling a kick.
        /// </summary>
        public bool HandleVersionCheck(JsonObject data, int msgId=0, JsonObject sendData = null)
        {
            int code = System.Convert.ToInt32(data["code"]);
            // Code 503 is rewritten to Code.OK, so the caller runs its success callback.
            if (code == 503)//force upgrade resource
            {
                data["code"] = Code.OK;
                return true;
            }
            if (code == Code.ToUpdate) //not support this version
            {
                if (bPopUpdate)
                {
                    bPopUpdate = false;
                    LuaFramework.Util.CallMethod("MessageBoxYesCtrl", "PopToUpdate", LangUtil.GetInstance().Localize("GameAppStoreUpdate"), "UITopCanvas");
                }
                 
                // The update prompt does not block the reply, which is also treated as success.
                data["code"] = Code.OK;
                return true;
            }
            else if (code == Code.Kick) //server kick clientapp
            {
                if (msgId > 0 && sendData != null)
                {
                    string str = string.Format("server kick, id:{0}, data:{1}", msgId, sendData.ToString());
                    AGF.Logger.Instance.Log(str);
                    Debug.Log(str);                    
                }
                Debug.Log("server kick, goto main level");
                PlayerData.GetInstance().LoadFromServer(data, true);
                PlayerData.GetInstance().SetChooseButton("StoryButton");                
                GameUtil_Level.GotoMainLevel(true);
                return true;
            }
            return true;
        }

        /// <summary>
        /// These forwarders go through PlayerDataComponent.GetInstance() rather than GetComponent.
        /// </summary>
        public void AddToPlayerOwnedJigsaw(int id, IEnumerable assembledID, bool bFinish)
        {
            PlayerDataComponent.GetInstance().AddToPlayerOwnedJigsaw(id, assembledID, bFinish);
        }

        public void CleanAssembledIDListByID(int inMeshID)
        {
            PlayerDataComponent.GetInstance().CleanAssembledIDListByID(inMeshID);
        }
		
		public void FinishJigsaw(int inID, int heartCount)
		{
			PlayerDataComponent.GetInstance ().FinishJigsaw (inID, heartCount);
		}


        public void UnlockArtbookGroup(int inGroupID, LuaFunction func)
        {
            PlayerDataComponent.GetInstance().UnlockArtbookGroup(inGroupID, func);
        }

        public void UnlockArtbook(int inID, LuaFunction func)
        {
            PlayerDataComponent.GetInstance().UnlockArtbook(inID, func);
        }

		public void EnterJigsaw(int itemId, int groupId)
		{
			PlayerDataComponent.GetInstance ().EnterJigsaw (itemId, groupId);
		}

        public void NewCollection(int iThemeId)
        {
            PlayerDataComponent.GetInstance().NewCollection(iThemeId);
        }

        public void ViewCollection(int iThemeId)
        {
            PlayerDataComponent.GetInstance().ViewCollection(iThemeId);
        }

		public void QueryCat()
		{
			PlayerDataComponent.GetInstance ().QueryCat ();
		}

        public void ClaimCatPiece(JsonObject data)
        {
            PlayerDataComponent.GetInstance().ClaimCatPiece(data);
        }
        

        /// <summary>
        /// Returns false without a call when no ShopComponent is registered.
        /// </summary>
        public bool BuyShopItem(int shopId, int type, System.Action<bool, JsonObject> func)
        {
            var cmp = GetComponent<ShopComponent>();
            if (cmp != null)
            {
                return cmp.BuyShopItem(shopId, type, func);
            }
            return false;
        }

		public void EnterSpirit()
		{
			PlayerDataComponent.GetInstance ().EnterSpirit ();
		}

		public void SpawnSpirit(int currentCount)
		{
			PlayerDataComponent.GetInstance ().SpawnSpirit (currentCount);
		}

		public void ClickSpirit(int count, uint remainCount, uint spawnTime)
		{
			PlayerDataComponent.GetInstance ().ClickSpirit (count, remainCount, spawnTime);
		}

        public void WatchAdvertisement(int id, int type, LuaFunction func)
        {
            PlayerDataComponent.GetInstance().WatchAdvertisement(id, type, func);
        }

        public void PreviewArtBookPiece(int id)
        {
            PlayerDataComponent.GetInstance().PreviewArtBookPiece(id);
        }
		private bool isInGame = false;

		public void SetInGame(bool value)
		{
			isInGame = value;
		}

		public bool GetInGame()
		{
			return isInGame;
		}

        public void GmCommand(int id)
        {
            PlayerDataComponent.GetInstance().GmCommand(id);
        }

        public void FinishTutorial()
        {
            PlayerDataComponent.GetInstance().FinishTutorial();
        }

        /// <summary>
        /// Queues a call for the next Tick. The lock lets callers add entries while Tick is
        /// draining the list under the same lock.
        /// </summary>
        public void RunFunc(object param, System.Action<object> func)
        {
            lock (m_lockObject)
            {
                FuncInfo info = new FuncInfo();
                info.param = param;
                info.func = func;
                mainFuncs.Add(info);
            }
        }

        /// <summary>
        /// False always turns web mode off. The status only changes when the value differs. When
        /// the server comes back and the network is up, web mode resumes directly, or a re-login
        /// starts if NeedLogin holds. Then isGameServerOK stays false until OnLoginResult sets it.
        /// </summary>
        public void SetGameServerStatus(bool value)
        {
            if (!value)
            {
                SetWebMode(false);
            }
            if (isGameServerOK == value)
            {
                return;
            }
            if (value)
            {
                if (isNetworkOK)
                {
                    if (NeedLogin())
                    {
                        PlayerData.GetInstance().StartCoroutine(HttpAuthLogin());
                    }
                    else
                    {
                        SetInGame(true);
                        isGameServerOK = true;
                        SetWebMode(true);
                    }
                }
                else
                {
                    // The network is down here, so web mode stays off until SetNetworkStatus(true)
                    // sees the server flag.
                    isGameServerOK = true;
                    if (isNetworkOK)
                    {
                        SetWebMode(true);
                    }
                }
            }
            else
            {
                isGameServerOK = false;
            }
        }


        /// <summary>
        /// False always turns web mode off. When the network returns, web mode is turned back on
        /// only if the server is already marked reachable.
        /// </summary>
        public void SetNetworkStatus(bool value)
        {
            if (!value)
            {
                SetWebMode(false);
            }

            if (isNetworkOK == value)
            {
                return;
            }
            
            if (value)
            {
                isNetworkOK = true;
                if(isGameServerOK)
                {
                    SetWebMode(true);
                }
            }
            else
            {
                isNetworkOK = false;
            }
        }

        private float checkNetworkTime = 0f;

        private void CheckNetworkStatus()
        {
            // The network test is delegated to LuaFramework.Util.NetAvailable.
            SetNetworkStatus(LuaFramework.Util.NetAvailable);
        }

        /// <summary>
        /// Probes only while the server is marked down. A reachable server needs no probe.
        /// </summary>
        private void TestServerUsablility()
        {
            PlayerData data = PlayerData.GetInstance();
            if (data != null && !isGameServerOK)
            {
                data.StartCoroutine(HttpServerUsablility());
            }

        }

        private IEnumerator HttpServerUsablility()
        {
            var cmp = GetComponent<LoginComponent>();
            UnityWebRequest www = cmp.GetServerUsablilityRequest();
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                SetGameServerStatus(false);
            }
            else
            {
                string result = www.downloadHandler.text;
                // Only a body equal to "OK", ignoring case, marks the server reachable. Any other
                // body leaves the status unchanged.
                if (string.Compare(result, OK, true) == 0)
                {
                    SetGameServerStatus(true);
                }
            }
            www.Dispose();
        }

        private string debugLoginMsg;
        private bool bDebugLogin = false;
        private float debugLoginTime = 0f;

        /// <summary>
        /// Login is needed while the session, the URL or the LOGINED state is missing.
        /// </summary>
        private bool NeedLogin()
        {
            return sessionId == null || gameRequestUrl == null || netWorkState != NetWorkState.LOGINED;
        }

        /// <summary>
        /// True from the start of an automatic re-login until OnLoginResult succeeds or
        /// OnLoginFailed runs. It keeps a second chain from starting.
        /// </summary>
        private bool isLogging = false;
        /// <summary>
        /// First step of the automatic re-login: the auth request, then OnAuthLogin, then
        /// OnAuthLoginResult, which starts HttpGameLogin on success.
        /// </summary>
        private IEnumerator HttpAuthLogin()
        {
            if (isLogging || !NeedLogin())
            {
                yield break;
            }
            else
            {
                isLogging = true;
                UnityWebRequest www = GetAuthRequest();
                www.timeout = UserData.DefaultTimeout;
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                    OnLoginFailed();
                }
                else
                {
                    OnAuthLogin(www.downloadHandler.text, OnAuthLoginResult);
                }
                www.Dispose();
            }
        }

        private void OnAuthLoginResult(bool bSuccess)
        {
            if (bSuccess)
            {
                PlayerData.GetInstance().StartCoroutine(HttpGameLogin());
            }
            else
            {
                OnLoginFailed();
            }
        }

        /// <summary>
        /// Second step: the game-login request. Its reply goes through OnGameLogin with
        /// OnLoginResult as the final callback.
        /// </summary>
        private IEnumerator HttpGameLogin()
        {
            UnityWebRequest www = Instance.GetLoginRequest();
            www.timeout = UserData.DefaultTimeout;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                OnLoginFailed();
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                OnGameLogin(www.downloadHandler.text, OnLoginResult);
            }
            www.Dispose();
        }

        /// <summary>
        /// Finishes a login started here or elsewhere. On success, web mode turns on only if the
        /// network is up, and isLogging is cleared.
        /// </summary>
        public void OnLoginResult(bool bSuccess)
        {
            if (bSuccess)
            {
                SetInGame(true);
                isGameServerOK = true;
                if (isNetworkOK)
                {
                    SetWebMode(true);
                }
                isLogging = false;
            }
            else
            {
                OnLoginFailed();
            }
        }

        public void SetFinishCatTutorial(int value)
        {
            PlayerDataComponent.GetInstance().SetFinishCatTutorial(value);
        }

        /// <summary>
        /// Appends the version string and sends the message as OP_DEBUG. That id is not a
        /// direct-send id, so it ends up in AccountBook.Record.
        /// </summary>
        public void AddDebugInfo(string msg)
        {
            JsonObject data = new JsonObject();
            msg = string.Format("{0},{1}", msg, PlayerData.GetInstance().GetVersionStr());
            data["msg"] = msg;
            HttpGameRequest((int)eMsgOperateType.OP_DEBUG, data, null);

        }

        /// <summary>
        /// Each entry carries the seconds since BeginDebugLogin. For example, a start at 5.0 s and
        /// a call at 7.5 s add "msg, 2.5" as a new line.
        /// </summary>
        public void DebugLogin(string msg)
        {
            float delta = Time.time - debugLoginTime;
            msg = string.Format("{0}, {1}", msg, delta);
            if (string.IsNullOrEmpty(debugLoginMsg))
            {
                debugLoginMsg = msg;
            }
            else
            {
                debugLoginMsg = string.Format("{0}\n{1}", debugLoginMsg, msg);
            }
        }

        /// <summary>
        /// Clears earlier entries and turns on collection. EndDebugLogin only acts after this has
        /// run.
        /// </summary>
        public void BeginDebugLogin()
        {
            debugLoginTime = Time.time;
            debugLoginMsg = null;
            bDebugLogin = true;
            DebugLogin("debuglogin start");
        }

        public void EndDebugLogin()
        {
            if (bDebugLogin)
            {
                bDebugLogin = false;
                DebugLogin("debuglogin end");
                float delta = Time.time - debugLoginTime;
                if (delta > 30f)
                {
                    //超过30秒，就向服务器报告
                    AddDebugInfo(debugLoginMsg);
                }
                Debug.Log("@@@EndDebugLogin:" + debugLoginMsg);
            }
        }

        /// <summary>
        /// Client UTC time shifted by the last server offset, so it follows the server's clock
        /// after the first reply that carries serverTime.
        /// </summary>
        public uint GetClientUtcTime()
        {
            return (uint)(GameUtil.GetUtcTime()) + ServerClientDeltaTime;
        }

        public void ClaimLoginBonus()
        {
            PlayerDataComponent.GetInstance().ClaimLoginBonus();
        }

        public void UpdateCallCatBackInfo(int iAction, int iBellId = -1)
        {
            PlayerDataComponent.GetInstance().UpdateCallCatBackInfo(iAction, iBellId);
        }

        public void UnlockFurniture(int id)
        {
            PlayerDataComponent.GetInstance().UnlockFurniture(id);
        }

        public void UpdateFurnitureInfo(List<int> index, List<int> ids)
        {            
            PlayerDataComponent.GetInstance().UpdateFurnitureInfo(index, ids);
        }

        public void ClaimSlotReward(int chestId, int rate)
        {
            PlayerDataComponent.GetInstance().ClaimSlotReward(chestId, rate);
        }
    }
}
