using System;
using System.Globalization;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Network;
using MisaTix.Unity.Login;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
    /// <summary>
    /// The game's link to the server, placed in the boot scene. It owns the game state, the saved
    /// settings and the connection: server messages are executed on the main thread in Update,
    /// the game state's requests are sent back, and every event the game state shows is raised
    /// as the matching C# event.
    /// </summary>
    public class TibProxy : PreInstantiatedSingleton<TibProxy>, IUserInterface, IConnection
    {
        public static bool UsePrivateServer;
        public static string PrivateServerIP = string.Empty;
        public static int PrivateServerPort;

        public static AccountManager accountManager;

        /// <summary>
        /// The settings of the account logging in or logged in (the game state's MySettings);
        /// null before the first login.
        /// </summary>
        public static AccountSettings mySettings;

        private static GameState _state;

        public DistributionType distribution;
        public bool isInDebugMode;
        public ClientLogLevel clientLogLevel = ClientLogLevel.INFO;

        private ServerConnection _connection;
        private bool _useDevServer;
        private string _accountName;
        private string _accountPassword;
        private LoginSuccessEventArgs _loginShown;

        public event EventHandler<GameEventArgs> onGameEvent;
        public event EventHandler<ChatEventArgs> onChatEvent;
        public event EventHandler<DisconnectEventArgs> onDisconnectEvent;
        public event EventHandler<LoginSuccessEventArgs> onLoginSuccessEvent;
        public event EventHandler<LocationChangedEventArgs> onLocationChangedEvent;
        public event EventHandler<ShowEntityDetailEventArgs> onShowEntityDetailEvent;
        public event EventHandler<InventoryChangedEventArgs> onInventoryChangedEvent;
        public event EventHandler<ResourcesChangedEventArgs> onResourcesChangedEvent;
        public event EventHandler<PlayerOnlineStatusChangedEventArgs> onPlayerOnlineStatusChangedEvent;
        public event EventHandler<PopupWindowEventArgs> onPopupWindowEvent;
        public event EventHandler<AcceptDeclineWindowEventArgs> onAcceptDeclineWindowsEvent;

        /// <summary>
        /// A new state for each connection, so a logged-off state stays as it was.
        /// </summary>
        public static IGameState gameState
        {
            get { return _state; }
        }

        public string clientVersion
        {
            get { return Application.version; }
        }

        public bool isSteamDistribution
        {
            get { return distribution == DistributionType.DesktopSteamIntegrated; }
        }

        /// <summary>
        /// The server of the latest login.
        /// </summary>
        public sbyte serverId { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            if (Instance != this)
            {
                return;
            }
            IUnityLogger logger = new ClientLogger();
            logger.clientLogLevel = clientLogLevel;
            ClientLog.Instance = logger;
            accountManager = new AccountManager(new SettingsFileManager());
            mySettings = null;
            NewGameState();
        }

        /// <summary>
        /// Login request: server id, account name, password.
        /// </summary>
        public void Login(sbyte server, string name, string password)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(server);
            payload.Write(name);
            payload.Write(password);
            Connect(server, name, password, Opcode.Login, payload);
        }

        /// <summary>
        /// New account request: server id, account name, password, hardcore. The server logs the
        /// new account in.
        /// </summary>
        public void CreateNewAccount(sbyte server, string name, string password, bool hardcore)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(server);
            payload.Write(name);
            payload.Write(password);
            payload.Write(hardcore);
            Connect(server, name, password, Opcode.CreateAccount, payload);
        }

        /// <summary>
        /// Closes the connection and starts a fresh game state; with notify, onDisconnectEvent is
        /// raised with the state that was connected.
        /// </summary>
        public void Disconnect(string reason, bool notify)
        {
            Log.I(this, "Disconnect", reason);
            GameState old = _state;
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
            if (old.IsLoggedIn)
            {
                accountManager.UpdateCharacter(serverId, _accountName, old);
            }
            NewGameState();
            if (notify)
            {
                Show(new DisconnectEventArgs(old));
            }
        }

        /// <summary>
        /// From the next login on, connects to the list's test server instead of the chosen one.
        /// </summary>
        public void SetUseDevServer(bool useDevServer)
        {
            _useDevServer = useDevServer;
        }

        public void Send(Opcode opcode, ByteBuffer payload)
        {
            if (_connection != null)
            {
                _connection.Send(opcode, payload);
            }
        }

        /// <summary>
        /// Raises the event that matches the args, then onGameEvent for all but the windows
        /// (popups and accept/decline questions, which may come without a state). A login success
        /// first remembers the account.
        /// </summary>
        public void Show(GameEventArgs e)
        {
            switch (e.EventType)
            {
                case GameEventType.Chat:
                    Raise(onChatEvent, (ChatEventArgs)e);
                    break;
                case GameEventType.Popup:
                    Raise(onPopupWindowEvent, (PopupWindowEventArgs)e);
                    return;
                case GameEventType.AcceptDecline:
                    Raise(onAcceptDeclineWindowsEvent, (AcceptDeclineWindowEventArgs)e);
                    return;
                case GameEventType.LoginSuccess:
                    // CreateAccountWindow hands the event back from its own handler: shown once.
                    if (e == _loginShown)
                    {
                        return;
                    }
                    _loginShown = (LoginSuccessEventArgs)e;
                    accountManager.OnLogin(serverId, _accountName, _accountPassword, _state);
                    Raise(onLoginSuccessEvent, _loginShown);
                    break;
                case GameEventType.Disconnect:
                    Raise(onDisconnectEvent, (DisconnectEventArgs)e);
                    break;
                case GameEventType.LocationChanged:
                    Raise(onLocationChangedEvent, (LocationChangedEventArgs)e);
                    break;
                case GameEventType.ShowEntityDetail:
                    Raise(onShowEntityDetailEvent, (ShowEntityDetailEventArgs)e);
                    break;
                case GameEventType.InventoryChanged:
                    Raise(onInventoryChangedEvent, (InventoryChangedEventArgs)e);
                    break;
                case GameEventType.ResourcesChanged:
                    Raise(onResourcesChangedEvent, (ResourcesChangedEventArgs)e);
                    break;
                case GameEventType.PlayerOnlineStatusChanged:
                    Raise(onPlayerOnlineStatusChangedEvent, (PlayerOnlineStatusChangedEventArgs)e);
                    break;
            }
            Raise(onGameEvent, e);
        }

        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Connect(sbyte server, string name, string password, Opcode opcode, ByteBuffer payload)
        {
            string host;
            int port;
            if (!TryGetAddress(server, out host, out port))
            {
                Show(new PopupWindowEventArgs(null, string.Format("No address known for server {0}", server), true));
                return;
            }
            if (_connection != null)
            {
                Disconnect("New login", _state.IsLoggedIn);
            }
            NewGameState();
            serverId = server;
            _accountName = name;
            _accountPassword = password;
            // The account's settings filter the events that arrive before the login completes.
            mySettings = accountManager.LoadAccountSettings(name);
            _state.MySettings = mySettings;
            Log.I(this, "Connect", string.Format("{0} to {1}:{2}", opcode, host, port));
            _connection = new ServerConnection(host, port);
            _connection.Send(opcode, payload);
        }

        private bool TryGetAddress(sbyte server, out string host, out int port)
        {
            if (UsePrivateServer)
            {
                host = PrivateServerIP;
                port = PrivateServerPort;
                return true;
            }
            string key = _useDevServer ? ServerInfo.DevServerKey : server.ToString(CultureInfo.InvariantCulture);
            return ServerInfo.Instance.TryGetAddress(key, out host, out port);
        }

        private void NewGameState()
        {
            _state = new GameState();
            _state.UI = this;
            _state.Connection = this;
        }

        /// <summary>
        /// Executes what the server sent. A connection that ends while logged in disconnects with
        /// notice; one that never connected says so in a popup.
        /// </summary>
        void Update()
        {
            ServerConnection connection = _connection;
            if (connection == null)
            {
                return;
            }
            bool closed = connection.isClosed;
            Command command;
            while (_connection == connection && connection.TryReceive(out command))
            {
                command.Execute(_state);
            }
            if (!closed || _connection != connection)
            {
                return;
            }
            if (_state.IsLoggedIn)
            {
                Disconnect(connection.closeReason, true);
                return;
            }
            _connection = null;
            Log.I(this, "Update", "Connection ended before login: " + connection.closeReason);
            if (!connection.wasConnected)
            {
                Show(new PopupWindowEventArgs(null, "Unable to connect to the server: " + connection.closeReason, true));
            }
        }

        void OnDestroy()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
        }
    }
}
