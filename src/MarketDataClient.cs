using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using MarketDataService.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CyleNia.MiscSupport;

namespace MarketDataService
{
    public sealed class MarketDataClient
    {
        const int APPLICATION_ID = 1;    // assigned - do not change - used for session/web client instance separation on the server
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);  // log4net construct
        ClientWebSocketWrapper _ws;                // web socket client connection
        Action<TradeQuote> _onTradeQuote;          // client delegate to send trade quotes
        Action<string> _onConnection;              // client delegate to send connection status
        Action<List<string>> _onSubscriptionsChanged; // client delegate to send new subscriptions
        Subscriptions _subscriptions;              // internal subscription management (tracks symbols subscriptions) (auto unsubscribe)
        BlockingCollection<string> _bcqSubscriptionRequests; // blocking collection
        readonly string _apiServer;                // base API route to broker data vendor REST API
        readonly string _authorizationServiceUri;  // logon authentication URI
        readonly string _marketDataSnapshotUri;    // market data snapshot request URI
        HttpClient _httpClient;                    // http client instance to system level http client
        readonly string _apiKey;                   // registered developer API key
        string _accessToken;                       // OAuth 2.0 access token
        readonly string _version;                  // assembly file version
        readonly int _throttleMS;                  // set initially by client constructor - then typically, set to 0 - trade quote messages are actually sent on the internal throttle poll frequency of the websocket to market data service
        readonly string _autoUnsubscribeSource;    // when a source exeeds the limit, keep removing the oldest symbol until down to retain count
        readonly int _autoUnsubscribeSourceRetain; // retain count
        int _userExceptions;                       // count up to MAX_USER_EXCEPTIONS then client will stop reporting
        int _messageCount;                         // total trade quote messages received
        bool _enableUI;                            // enable the out of the box client UX
        int _successfulReconnects;                 // number of times client reconnected to MDS (checking here if subscriptions are maintained)
        const int MAX_USER_EXCEPTIONS = 20;        // client constructor user exception settings
        DateTime _connectionMade;                  // timestamp current successful connection made to websocket
        DateTime _reconnectionMade;                // timestamp of last successful re-connection made to websocket
        DateTime _lastMessageReceived;             // timestamp of last trade quote message receive (used by client UX)
        bool _disconnected;                        // true if we had at least one MDS disconnect
        frmGUI _frmGUI;                            // optional client user interface (Windows Forms)
        bool _unauthorized;                        // false at start, true once the service refused market data access
        public string AccessToken => _accessToken;

        // a non-null web client instance is considered both created and successfully logged on
        public string Status
        {
            get
            {
                if (!Connected) // not connected
                {
                    if (!_unauthorized)
                        return "Disconnected";
                    else
                        return "Not Authorized";
                }
                else
                {
                    return "Connected";
                }
            }
        } // end Status

        /// <summary>
        /// ctor - note, because user name is unknown, auto logon will also validate developer API key
        /// </summary>
        /// <param name="server">host name, optionally followed by "/MarketData" - no http or https</param>
        /// <param name="apiKey">Registered developer API key</param>
        MarketDataClient(string server, string apiKey, int throttleMS, bool enableUI)  // no public ctor
        {
            // prepare connection to the market data service
            server = server.Replace("wss://", ""); server = server.Replace("https://", ""); server = server.Replace("/MarketData", ""); server = server.Replace("/marketdata", "");
            _apiServer = server;
            _apiKey = apiKey;
            _throttleMS = throttleMS;
            _authorizationServiceUri = "https://" + _apiServer + "/Administration/logon";
            _marketDataSnapshotUri = "https://" + _apiServer + "/MarketData/snapshot?";
            _version = Version();
            _apiKey = apiKey;
            _accessToken = "";
            _autoUnsubscribeSource = "order-entry";        // auto remove source subscriptions
            _autoUnsubscribeSourceRetain = 2;              // auto remove source subscriptions retain count
            _subscriptions = new Subscriptions();                                  // client side symbols subscription mamangement
            _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) }; // http client object instance
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;     // http security protocol TLS12
            _enableUI = enableUI;
            _bcqSubscriptionRequests = new BlockingCollection<string>(new ConcurrentQueue<string>() );  // subscription thread safety, non-blocking
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectionManagerWorker));
        }

        // singleton instance - throws if not created (new Exception("Object not created."))
        public static MarketDataClient Instance
        {
            get
            {
                if (_instance == null)
                    throw new Exception("Object not created.");
                else
                    return _instance;
            }
        } // Instance

        public void AddCallbacks(Action<TradeQuote> onTradeQuote, Action<string> onConnection) { _onTradeQuote += onTradeQuote; _onConnection += onConnection; }
        public void RemoveCallbacks(Action<TradeQuote> onTradeQuote, Action<string> onConnection) { _onTradeQuote -= onTradeQuote; _onConnection -= onConnection; }

        // open GUI form to show client state and log - only if created as an instance - singleton incorporates dispose and re-create
        public void Show()
        {
            try
            {
                if (!EnableUI)
                    return;
                if ((_frmGUI != null) && (_frmGUI.Visible == true))
                    return;
                _frmGUI = new frmGUI();
                _frmGUI.Show();
            }
            catch (Exception) { }
        }

        public void OnSubscriptionsChangedAdd(Action<List<string>> onSubscriptionsChanged) { _onSubscriptionsChanged += onSubscriptionsChanged; }
        public void OnSubscriptionsChangedRemove(Action<List<string>> onSubscriptionsChanged) { _onSubscriptionsChanged -= onSubscriptionsChanged; }
        public void OnTradeQuoteAdd(Action<TradeQuote> onTradeQuote) { _onTradeQuote += onTradeQuote; }
        public void OnTradeQuoteRemove(Action<TradeQuote> onTradeQuote) { _onTradeQuote -= onTradeQuote; }

        /// <summary>
        /// Logon - requires the API Key and User Info to be validated, sets the _accessToken
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Only Brokers and Traders have access to Market Data Service</exception>
        /// <exception cref="InvalidCredentialsException">User credentials, give specific exception</exception>
        async Task<WebResult<TokenResponse>> Logon()  // throws UnauthorizedAccessException & InvalidCredentialsException
        {
            var request = new LogonRequest
            {
                applicationId = APPLICATION_ID,
                applicationVersion = _version,
                apiKey = _apiKey,
                userName = TIUserSession.UserName,
                password = TIUserSession.Password
            };
            WebResult<TokenResponse> result = await SendRequest<TokenResponse>(_authorizationServiceUri, HttpMethod.Post, 
                "application/json", JsonConvert.SerializeObject(request), addAuthHeaders: true);
            if (!result.IsSuccess)
            {
                if (result.StatusCode == HttpStatusCode.Forbidden)
                    throw new UnauthorizedAccessException("Not Authorized for Market Data");
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                    throw new InvalidCredentialsException("Invalid Credentials");
                else
                    throw new Exception("Connection Timeout");
            }
            _accessToken = result.Data.Token;
            TIUserSession.Token = _accessToken;
            TIUserSession.TokenDateTime = ServerFormats.Now; // mark start of 1-hour token
            return result;
        }

        // get market data snapshot **no subscription involved 
        public void GetSnapshot(string symbol, Action<TradeQuoteSnapshot> onSnapshot)
        {
            int retryCount = 0;
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        WebResult<IEnumerable<TradeQuoteSnapshot>> result = await SendRequest<IEnumerable<TradeQuoteSnapshot>>(_marketDataSnapshotUri + "symbols=" + symbol, HttpMethod.Get, "application/json");
                        if (result.StatusCode == HttpStatusCode.OK)
                        {
                            onSnapshot(result.Data.FirstOrDefault());  // pass back http JSON snapshot result
                            break;
                        }
                        else
                        {
                            if (retryCount > 0) // check access token spin control
                            {
                                onSnapshot(null);  // no snapshot to pass back
                                break;
                            }
                            await Logon();
                            retryCount++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(GetLogHeader("Exception", symbol), ex);
                    onSnapshot(null);  // no snapshot to pass back
                }
            });
        } // end GetSnapshot

        // subscribe to market data symbol for one or more existing subscriptions
        public bool SubscribeTradeQuote(string source, string symbol)
        {
            try
            {
                if (string.IsNullOrEmpty(symbol))
                    return false;  // no symbol to request
                if ( _subscriptions.Contains(source, symbol) )
                    return true;  // already subscribed
                return SubscribeTradeQuote(source, new List<string> { symbol });
            }
            catch (Exception ex)
            {
                log.Error(GetLogHeader("Exception", symbol), ex);
                return false;
            }
        } // end SubscribeTradeQuote single symbol

        // subscribe to market data symbols
        public bool SubscribeTradeQuote(string source, List<string> symbols)
        {
            try
            {
                if (symbols == null || symbols.Count == 0)
                    return false;  // no symbols to request

                // optimize client side - only unknown symbols requested or when source does not exist
                // AAPL iBKR, AAPL Bridge =>(AAPL) total AAPL is 1. When removed from iBKR, it persists if another source has it in play. ("Bridge")
                List<string> symbolsToRequest = GetCheckedSymbols(source, symbols);

                // rules for removing symbols that are falling by the wayside (deprecated symbols)
                if (source == _autoUnsubscribeSource)
                {      // due to client source param == application client name - the caller will provide it so process here
                    List<string> symbolsReduceOverTheLimit = _subscriptions.ReduceSymbolListForSource(source, _autoUnsubscribeSourceRetain);
                    if (symbolsReduceOverTheLimit.Count > 0)
                    {
                        UnSubscribeTradeQuote(_autoUnsubscribeSource, symbolsReduceOverTheLimit);
                    }
                }

                // optimized - only request new symbols
                if (symbolsToRequest.Count > 0)
                {  
                    _bcqSubscriptionRequests.Add(JsonConvert.SerializeObject(new MarketDataSubscription(MarketDataType.TradeQuotes, symbolsToRequest)));
                    Log("Subscription", source, symbolsToRequest);
                }
                // notify a total list on each subscription request - owner can act accordingly 
                _onSubscriptionsChanged?.Invoke(symbols);  // null conditional - no NullReferenceException if no subscription
                return true;
            }
            catch (NullReferenceException)
            {
                return false; // do not log - client has not subscribed - it's okay - there is a callback reference still hooked up
            }
            catch (Exception ex)
            {
                log.Error(GetLogHeader("Exception", null), ex);
                return false;
            }
        } // end SubscribeTradeQuote symbol list

        /// <summary>
        /// Unsubscribe source 
        /// Note: a source may remove a symbol, but it could still have subscribers/clients listening
        /// the websocket unsubscription command stops further data flow
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public bool UnsubscribeSource(string source)
        {
            try
            {
                List<string> reducedSource = _subscriptions.ReduceSource(source);
                _onSubscriptionsChanged?.Invoke(reducedSource);  // null conditional - no NullReferenceException if no subscription;
                if (reducedSource.Count == 0)
                    return true;               // no symbols to unsubscribe on the server
                _bcqSubscriptionRequests.Add(JsonConvert.SerializeObject(new MarketDataUnSubscription(MarketDataType.TradeQuotes, reducedSource)));
                Log("Unsubscription", source, reducedSource);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(GetLogHeader("Exception", source), ex);
                return false;
            }
        } // end Unsubscribe

        /// <summary>
        /// Unsubscribe symbols  
        /// </summary>
        /// <param name="source"></param>
        /// <param name="symbols"></param>
        /// <returns></returns>
        public bool UnSubscribeTradeQuote(string source, List<string> symbols)
        {
            try
            {
                if (symbols == null || symbols.Count == 0)
                    return false;  // bad params

                // intelligently auto handle unsubscribe
                List<string> symbolsToUnsubscribe = new List<string>();
                foreach (string symbol in symbols)
                {
                    if (string.IsNullOrEmpty(symbol))
                        continue;
                    if (_subscriptions.Reduce(source, symbol)) { symbolsToUnsubscribe.Add(symbol); }  // returns true if needed to send unsubscribe
                }

                if (symbolsToUnsubscribe.Count > 0)  // only if need to unsubscribe the server - not just unhook callback
                {    // AAPL, AAPL => will remove source, but not send unsubscribe request because AAPL is still active 
                    _bcqSubscriptionRequests.Add(JsonConvert.SerializeObject(new MarketDataUnSubscription(MarketDataType.TradeQuotes, symbolsToUnsubscribe)));
                    Log("Unsubscription", source, symbolsToUnsubscribe);
                }
                // notify a total list on each subscription request - owner can act accordingly 
                _onSubscriptionsChanged?.Invoke(symbols);  // null conditional - no NullReferenceException if no subscription
                return true;
            }
            catch (Exception ex)
            {
                log.Error(GetLogHeader("Exception", null), ex);
                return false;
            }
        } // end Unsubscribe symbols (list)


        // handle received websocket messages 
        void OnWebsocketMessage(string message, ClientWebSocketWrapper cwsw)
        {
            try
            {
                WebSocketMessageBase pm = TryDeserializeMessage(message);
                if (pm is ConnectionMsg)
                {
                    // not used
                }
                else if (pm is TradeQuoteMessage)
                {
                    TradeQuote tq = new TradeQuote((pm as TradeQuoteMessage).Data);
                    _subscriptions.Pump(tq.Symbol);
                    _onTradeQuote?.Invoke(tq); // null conditional - client may not be using this feature - do not process further
                }
                else if (pm is HeartbeatMessage)
                {
                    // not used
                }
                _messageCount++;
                _lastMessageReceived = DateTime.Now;
            }
            catch (Exception ex)
            {
                LogUserException(ex);
            }
        } // end OnWebsocketMessage

        WebSocketMessageBase TryDeserializeMessage(string message) // returns null on unknown message type
        {
            JObject jObject = JObject.Parse(message);
            if (jObject.TryGetValue("MessageType", out JToken mt))
            {
                if (mt.Type == JTokenType.Integer && Enum.IsDefined(typeof(WebSocketMessageType), mt.Value<int>()))
                {
                    switch ((WebSocketMessageType)mt.Value<int>())
                    {
                        case WebSocketMessageType.Heartbeat:
                            return jObject.ToObject<HeartbeatMessage>();
                        case WebSocketMessageType.TradeQuoteMessage:
                            return jObject.ToObject<TradeQuoteMessage>();
                        case WebSocketMessageType.Connected:
                            return jObject.ToObject<ConnectionMsg>();
                    }
                }
            }
            return null;
        } // end TryDeserializeMessage

  
        /// <summary>
        /// Log exception to log4net, stops after MAX_USER_EXCEPTIONS entries
        /// </summary>
        /// <param name="ex"></param>
        public void LogUserException(Exception ex)
        {
            try
            {
                if (_userExceptions >= MAX_USER_EXCEPTIONS)
                    return;
                log.Error(GetLogHeader(ex.Message), ex);
                _userExceptions++;
            }
            catch (Exception) { /* swallow here to prevent any loops - caller appender */ }
        } // end LogUserException

        /// <summary>
        /// Log benign occurrence to log4net, stops after MAX_USER_EXCEPTIONS entries
        /// </summary>
        /// <param name="message"></param>
        public void LogUserInfo(string message)
        {
            try
            {
                if (_userExceptions >= MAX_USER_EXCEPTIONS)
                    return;
                log.Info(GetLogHeader(message));
                _userExceptions++;
            }
            catch (Exception) { /* swallow here to prevent any loops - caller appender */ }
        } // end LogUserInfo

        public void LogUserWarning(string message)
        {
            try
            {
                if (_userExceptions >= MAX_USER_EXCEPTIONS)
                    return;
                log.Warn(GetLogHeader(message));
                _userExceptions++;
            }
            catch (Exception) { /* swallow here to prevent any loops - caller appender */ }
        } // end LogUserWarning

        // client internal symbols subscription list LOCAL CLIENT ONLY
        internal IReadOnlyCollection<Subscription> GetSymbolsSubscriptions() => _subscriptions.AllValues();

        async Task<WebResult<T>> SendRequest<T>(string url, HttpMethod method, string contentType = null, string data = null, bool addAuthHeaders = true)
        {
            WebResult<T> result = new WebResult<T>();
            try
            {
                HttpRequestMessage rm = new HttpRequestMessage(method, url);
                if (addAuthHeaders)
                {
                    rm.Headers.Add("Accept", "application/json");
                    rm.Headers.Add("Authorization", "Bearer " + _accessToken);
                }
                if (data != null)
                {
                    rm.Content = new StringContent(data, Encoding.UTF8, contentType);
                    rm.Content.Headers.ContentType.CharSet = null;          // the authorization service is sensitive to the content type charset
                }
                HttpResponseMessage hrm = await _httpClient.SendAsync(rm);
                if (hrm.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<WebResult<T>>(await hrm.Content.ReadAsStringAsync());
                    result.StatusCode = HttpStatusCode.OK;
                }
                else
                {
                    result.StatusCode = hrm.StatusCode;
                    result.Message = await hrm.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                LogUserException(ex);
                result.StatusCode = HttpStatusCode.InternalServerError;
            }
            return result;
        } // end SendRequest

        void Log(string action, string source, List<string> symbols)
        {
            string strSymbols = string.Join(",", symbols);
        }

        List<string> GetCheckedSymbols(string source, List<string> symbols)
        {
            List<string> symbolsToRequest = new List<string>();
            if (string.IsNullOrEmpty(source))
            { // weird case
                symbolsToRequest = symbols;
            }
            else
            {              // optimized - only request new symbols - do not attempt to subscribe to options/delayed data
                foreach (string symbol in symbols)
                {
                    if (!symbol.Contains("/") && _subscriptions.Add(source, symbol))
                    {
                        symbolsToRequest.Add(symbol);
                    }
                }
            }
            return symbolsToRequest;
        }

        // worker method - send queued subscription requests while the web socket it was started for (state) is the current one and connected
        async void SubscriptionWorker(object state)
        {
            while (state == _ws && _ws.Connected)
            {
                try
                {
                    string request;  // worker waits till something is queued to send (subscription/unsubscription)
                    if (_bcqSubscriptionRequests.TryTake(out request, 5000))
                    {  // worker packet sends - request can have a list of symbols
                        await _ws.SendMessageAsync(request);
                    }
                }
                catch (Exception ex)
                {
                    LogUserException(ex);
                }
            }
            log.Warn(GetLogHeader("Exiting Subscription Worker On Web Socket Disconnect"));
        } // end

        // worker method - mange web socket connection both logon, connect, state management
        async void ConnectionManagerWorker(object state)
        {
            while (true)
            {
                try
                {
                    if (!Connected)
                    {
                        if ((!TIUserSession.TokenDateTime.HasValue) || (ServerFormats.Now > TIUserSession.TokenDateTime.Value.AddHours(1)))
                        {
                            LogUserInfo("Logging On to Broker Web Services...");
                            await Logon();
                            LogUserInfo("Connecting to Market Data Service...");
                        }
                        _ws = ClientWebSocketWrapper.Create($"wss://{_apiServer}/MarketData/throttled-marketdata?applicationId={APPLICATION_ID}&apiKey={_apiKey}&userName={Uri.EscapeDataString(TIUserSession.UserName)}&throttleMS={_throttleMS}&access_token={_accessToken}");
                        _ws.OnMessage(OnWebsocketMessage);
                        _ws.OnDisconnect(OnWebsocketDisconnect);
                        await _ws.Connect();
                        _connectionMade = DateTime.Now;
                        LogUserInfo("Connected to Market Data Service");
                        ThreadPool.QueueUserWorkItem(new WaitCallback(SubscriptionWorker), _ws);
                        if (_disconnected)
                        {
                            SubscribeTradeQuote(string.Empty, _subscriptions.AllKeys());
                            _reconnectionMade = DateTime.Now;
                            _successfulReconnects++;
                        }
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    _unauthorized = true;
                    _onConnection?.Invoke("Unauthorized for Market Data");
                    LogUserException(ex);
                    break;  // exit - regardless of production state (consolish/gui)
                }
                catch (InvalidCredentialsException ex)
                {
                    LogUserException(ex);
                }
                catch (Exception ex)
                {
                    LogUserException(ex);
                }
                await Task.Delay(5000);
            }
        } // end

        // handler to receive web socket disconnect event from web socket library - at this time, no event code or message is available
        void OnWebsocketDisconnect(ClientWebSocketWrapper cwsw)
        {
            _disconnected = true;
            TIUserSession.TokenDateTime = null;  // clear token - web socket connection has ended everything - re-connect may be upon the caller even if transient network failure - reset safely
            LogUserWarning("Market Data Service Disconnected, Attempting Reconnect...");
        }

        // helper
        string GetLogHeader(string message, object data = null)
        {
            LogHeader lh = new LogHeader { userName = TIUserSession.UserName, version = _version, broker = "", sessionId = APPLICATION_ID.ToString(), location = "MDS", message = message, data = data };
            return JsonConvert.SerializeObject(lh);
        } // end GetLogHeader

        // helper
        string Version() => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

        public bool Connected => _ws != null ? _ws.Connected : false; // helper
        public int MessageCount => _messageCount; // helper
        public int SubscriptionCount => _subscriptions.Count; // helper
        public TimeSpan SinceLastMessage => DateTime.Now - _lastMessageReceived; // helper
        public DateTime ConnectionMadeWhen => _connectionMade; // helper
        public DateTime LastReconnectionMadeWhen => _reconnectionMade; // helper
        public bool EnableUI => _enableUI; // helper
        public int Reconnects => _successfulReconnects; // helper
        
        // create the singleton instance - throws if already created
        public static void Create(string server, string apiKey, int throttle, bool enableUI ) { if (_instance != null) throw new Exception("Object already created."); _instance = new MarketDataClient(server, apiKey, throttle, enableUI); }
        public static bool Created => _instance != null;
        static MarketDataClient _instance;  // NOTE: if needed, make user assigned parameter to not be singleton per instance 
    } // end class MarketDataClient
} // end Market Data Service
