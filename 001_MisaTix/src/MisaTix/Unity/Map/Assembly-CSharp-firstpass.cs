/*
 * Supports the map and login screens with Unity components. TestScriptExecutionOrder creates and
 * toggles a child object from context-menu commands, and TileSpriteInfo stores a sprite name and
 * layer while offering its parent atlas's sprite names to the inspector. The two login windows
 * subscribe to TibProxy's login-success event while enabled, wire five fixed server buttons to
 * ServerInfo status entries with ids 0 to 4, and save the chosen server and remember-password flag
 * in the account manager's system settings. LoginWindow fills KnownServerCharacters with the
 * chosen server's cards and copies a picked card into its inputs. MotdWindow holds the login
 * button disabled until its loads finish, and SelectableButton maps a toggle to sprite and label
 * looks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.UI;
using MisaTix.Unity.Map;

namespace MisaTix.Unity.Map
{
    /// <summary>
    /// Each context-menu command performs one lifecycle step on a single child object, so callbacks
    /// on an EchoScriptExecutionEvents component can be triggered one step at a time.
    /// </summary>
    public class TestScriptExecutionOrder : MonoBehaviour
    {
        /// <summary>
        /// Cloned by InstantiateFromPrefab; it must be assigned before that command is used.
        /// </summary>
        public Transform childPrefab;
        /// <summary>
        /// The one child under test; each Instantiate command overwrites this reference without
        /// destroying the previous child.
        /// </summary>
        private GameObject _child;
        private EchoScriptExecutionEvents _childComponent;
        
        [ContextMenu("Reset Test")]
        public void ResetTest()
        {
            // Destroy is deferred until the end of the frame and the reference is kept, but
            // Unity's overloaded equality makes the destroyed object compare equal to null
            // afterwards, so AddEchoComponent will then create a fresh empty child.
            _childComponent = null;
            if (_child)
                UnityEngine.Object.Destroy(_child);
        }
        
        [ContextMenu("Instantiate Prefab")]
        public void InstantiateFromPrefab()
        {
            var holder = this.gameObject;
            // Instantiate is given the Transform, so the clone comes back as an Object that is
            // cast back to Transform to reach its GameObject.
            _child = (UnityEngine.Object.Instantiate(childPrefab, Vector3.zero, Quaternion.identity) as Transform).gameObject;
            _child.name = "prefab child";
            var t = _child.transform;
            // Assigning parent keeps the world pose, so the local position, rotation and scale are
            // reset afterwards to sit exactly on the holder.
            t.parent = holder.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            // Parenting does not change layers, so the child copies the holder's layer explicitly.
            _child.layer = holder.layer;
        }
        
        [ContextMenu("Instantiate Empty")]
        public void InstantiateEmptyGameObject()
        {
            var holder = this.gameObject;
            // Same setup as InstantiateFromPrefab but with a bare GameObject, which carries
            // nothing besides its Transform until Add Component runs.
            _child = new GameObject("empty child");
            var t = _child.transform;
            t.parent = holder.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            _child.layer = holder.layer;
        }
        
        [ContextMenu("Add Component")]
        public void AddEchoComponent()
        {
            // Creates an empty child on demand, so Add Component also works as the first command.
            if (_child == null)
                InstantiateEmptyGameObject();
            // Each call adds another component to the same child and keeps only the newest one in
            // _childComponent.
            _childComponent = _child.AddComponent<EchoScriptExecutionEvents>();
        }
        
        [ContextMenu("Enable GameObject")]
        public void EnableGameObject() { _child.gameObject.SetActive(true); }
        [ContextMenu("Enable Component")]
        public void EnableComponent() { _childComponent.enabled = true; }
        [ContextMenu("Disable GameObject")]
        public void DisableGameObject() { _child.gameObject.SetActive(false); }
        [ContextMenu("Disable Component")]
        public void DisableComponent() { _childComponent.enabled = false; }
    }
}

namespace MisaTix.Unity.Map
{
    /// <summary>
    /// A sprite reference for a map tile: a name chosen from the parent's atlas plus a layer id,
    /// edited through AdvancedInspector.
    /// </summary>
    [Serializable]
    [AdvancedInspector.AdvancedInspector]
    public class TileSpriteInfo
    {
        /// <summary>
        /// The backing field is what Unity serializes; the spriteName property only exposes it to
        /// the inspector with a restricted choice list.
        /// </summary>
        [SerializeField]
        private string _spriteName;
        /// <summary>
        /// Restrict names ValidAtlasSprites, so the inspector offers the list that method returns.
        /// </summary>
        [AdvancedInspector.Restrict("ValidAtlasSprites")]
        [AdvancedInspector.Inspect (0)]
        public string spriteName { get { return _spriteName; } set { _spriteName = value; } }
        [AdvancedInspector.Inspect (1)]
        public int layerId;
        /// <summary>
        /// An auto-property, which Unity's serializer does not store, so after loading parent stays
        /// null until code assigns it again.
        /// </summary>
        public ITileInfoProvider parent { get; set; }
        
        /// <summary>
        /// Private so that instances come from Create, which sets parent at construction.
        /// </summary>
        private TileSpriteInfo(){}
        
        public static TileSpriteInfo Create(ITileInfoProvider parent) {
            return new TileSpriteInfo() { parent = parent };
        }
        
        /// <summary>
        /// With no parent or no atlas, returns a one-element list holding the current name so the
        /// inspector can still show it; otherwise lists every sprite name of the parent's atlas in
        /// atlas order.
        /// </summary>
        System.Collections.IList ValidAtlasSprites ()
        {
            if (parent == null || null == parent.mapAtlas)
                return new string[] { _spriteName };
            return parent.mapAtlas.spriteList.Select(o => o.name).ToList();
        }
    }
}

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// Account creation form: the player picks one of five server buttons, enters a name and the
    /// password twice, and submits through TibProxy.
    /// </summary>
    public class CreateAccountWindow : MonoBehaviour
    {
        public ServerSelectButton server0;
        public ServerSelectButton server1;
        public ServerSelectButton server2;
        public ServerSelectButton server3;
        public ServerSelectButton server4;
        
        public UIInput accountNameInput;
        public UIInput passwordInput1;
        public UIInput passwordInput2;
        
        public UIToggle rememberPasswordToggle;
        public UIToggle hardcoreToggle;
        
        private bool _isHardcore;
        /// <summary>
        /// Null until a server toggle turns on after initialization; OnCreateNewAccount refuses to
        /// submit while it is null.
        /// </summary>
        private ServerStatusInfo _selectedServerInfo;
        /// <summary>
        /// Guards OnServerSelectionChanged so toggle events raised before the buttons are wired are
        /// ignored.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Set at the end of Start; lets OnEnable tell the first enable, which Start handles, from
        /// a later re-enable.
        /// </summary>
        private bool _isStarted;
        
        #region UI Signals
        
        public void OnHardcoreToggle()
        {
            _isHardcore = !_isHardcore;
        }
        
        public void OnCreateNewAccount()
        {
            // Checked before password validation, so a missing server is reported even if the
            // passwords are also bad.
            if (_selectedServerInfo == null)
            {
                string msg = "Must select a server!";
                PopupWindowEventArgs pu = new PopupWindowEventArgs(null, msg, true);
                ((IUserInterface)TibProxy.Instance).Show(pu);
                return;
            }
            
            // ValidatePasswordFields shows its own popup on failure, so nothing more happens here
            // in that case.
            if (ValidatePasswordFields())
            {
                var serverId = _selectedServerInfo.id;
                var accountName = accountNameInput.value;
                // After validation both password fields hold the same text, so either one can be
                // sent.
                var accountPassword = passwordInput2.value;
                var isAccountHardcore = hardcoreToggle.value;
            
                // The remember-password choice is saved before the request is sent, whatever the
                // outcome of the account creation.
                TibProxy.accountManager.systemSettings.RememberPassword = rememberPasswordToggle.value;
                TibProxy.Instance.CreateNewAccount(serverId, accountName, accountPassword, isAccountHardcore);
            }
        }
        
        /// <summary>
        /// Hooked to each server button's onToggleChanged; reads UIToggle.current, which NGUI sets
        /// to the toggle raising the event.
        /// </summary>
        public void OnServerSelectionChanged()
        {
            if (UIToggle.current != null)
                this.LogI("OnServerSelectionChanged() - Processing: " + UIToggle.current.name);
            else
                this.LogI("OnServerSelectionChanged() - UIToggle.current is null");
            
            // Only a toggle turning on changes the selection; off events are logged and ignored.
            if (_isInitialized && UIToggle.current != null && UIToggle.current.value == true)
            {
                ServerSelectButton selectedServer = UIToggle.current.GetComponent<ServerSelectButton>();
                _selectedServerInfo = selectedServer.serverInfo;
                // LoginWindow reads this setting to preselect a server.
                TibProxy.accountManager.systemSettings.LastServerID = selectedServer.serverId;
            }
        }
        
        #endregion
        
        #region Helpers
        
        /// <summary>
        /// Fails when either field is empty or they differ, e.g. "abc" and "abd": the second field
        /// is cleared, a popup is shown and false is returned. The comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool ValidatePasswordFields()
        {
            if(string.IsNullOrEmpty(passwordInput1.value) ||
               string.IsNullOrEmpty(passwordInput2.value) ||
               !passwordInput1.value.Equals(passwordInput2.value))
            {
                passwordInput2.value = string.Empty;
                PopupWindowEventArgs pu = new PopupWindowEventArgs(TibProxy.gameState, "Password fields required and must match", true);
                ((IUserInterface)TibProxy.Instance).Show(pu);
                return false;
            }
            
            return true;
        }
        
        protected void InitializeServerButtons()
        {
            Log.D(this, "InitializeServerButtons", string.Format("LastServerId: {0}", TibProxy.accountManager.systemSettings.LastServerID));
            // ToDictionary throws if two status entries share an id; ids other than 0 to 4 have no
            // button and are ignored.
            var serverDict = ServerInfo.Instance.serverStatus.ToDictionary(k => k.id, v => v);
            if (serverDict.ContainsKey(0))
            {
                // Each button whose id is in the status list gets the selection handler and its
                // status entry; a button with a missing id stays uninitialized.
                EventDelegate.Add(this.server0.onToggleChanged, OnServerSelectionChanged);
                this.server0.Initialize(serverDict[0]);
            }
            
            if (serverDict.ContainsKey(1))
            {
                EventDelegate.Add(this.server1.onToggleChanged, OnServerSelectionChanged);
                this.server1.Initialize(serverDict[1]);
            }

            if (serverDict.ContainsKey(2))
            {
                EventDelegate.Add(this.server2.onToggleChanged, OnServerSelectionChanged);
                this.server2.Initialize(serverDict[2]);
            }

            if (serverDict.ContainsKey(3))
            {
                EventDelegate.Add(this.server3.onToggleChanged, OnServerSelectionChanged);
                this.server3.Initialize(serverDict[3]);
            }
            
            if (serverDict.ContainsKey(4))
            {
                EventDelegate.Add(this.server4.onToggleChanged, OnServerSelectionChanged);
                this.server4.Initialize(serverDict[4]);
            }
            
            // Set before the default selection below so any toggle event it raises passes the
            // guard in OnServerSelectionChanged.
            _isInitialized = true;

            // Default choice: server 4 when it reports open, otherwise server 3; LastServerID is
            // not consulted here.
            if (server4.serverInfo.isOpen)
            {
                server4.isSelected = true;
                return;
            }

            server3.isSelected = true;
        }
        #endregion
        
        #region Event Handlers
        /// <summary>
        /// Shows the login-success args through the user interface, then moves to the main game
        /// scene.
        /// </summary>
        void TibProxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
        {
            ((IUserInterface)TibProxy.Instance).Show(e);
            SceneManager.Instance.GotoMainGameScene();
        }
        #endregion Event Handlers
        
        #region MonoBehaviour
        
        /// <summary>
        /// Runs after the first OnEnable, where _isStarted is still false, so first-time button
        /// setup happens here.
        /// </summary>
        private void Start()
        {
            this.InitializeServerButtons();
            this.rememberPasswordToggle.value = TibProxy.accountManager.systemSettings.RememberPassword;
            this._isStarted = true;
        }
        
        /// <summary>
        /// Yielding a plain value waits one frame before rebuilding the server buttons on a
        /// re-enable.
        /// </summary>
        private IEnumerator InitializeCoroutine()
        {
            yield return 1;
            this.InitializeServerButtons();
        }
        
        void OnEnable()
        {
            #region TibProxy

            // Removing before adding keeps exactly one subscription when OnEnable runs repeatedly.
            TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
            TibProxy.Instance.onLoginSuccessEvent += TibProxy_onLoginSuccessEvent;
            
            // Skipped on the first enable because Start has not run yet and performs the same
            // setup itself.
            if (this._isStarted)
            {
                StartCoroutine(InitializeCoroutine());
                rememberPasswordToggle.value = TibProxy.accountManager.systemSettings.RememberPassword;
            }
            #endregion TibProxy
        }
        
        void OnDisable()
        {
            #region TibProxy
            
            // Unsubscribed while hidden so a login success does not trigger this window's scene
            // change.
            TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
            
            #endregion TibProxy
        }
        
        #endregion MonoBehaviour
    }
}

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// Lists the characters remembered for a server as pooled cards laid out by the sibling UIGrid
    /// inside a parent UIScrollView.
    /// </summary>
    [RequireComponent(typeof(PathologicalGames.SpawnPool))]
    [RequireComponent(typeof(UIGrid))]
    public class KnownServerCharacters : MonoBehaviour
    {
        public CharacterCell prefCharacterCard;
        /// <summary>
        /// Toggle group id given to every card, so selecting one card deselects the others.
        /// </summary>
        public int characterCardToggleGroup;
        
        private UIScrollView _scrollView;
        private UIGrid _grid;
        private PathologicalGames.SpawnPool _cardPool;
        private Transform _prefCardTrans;
        private Transform _gridTrans;
        private bool _isInitialized;

        /// <summary>
        /// Needs Initialize to have run, which Awake does. Recycles all current cards, spawns one
        /// per entry from the account manager under the grid, wires each card's toggle to the
        /// caller's callback, then lays out the grid.
        /// </summary>
        public void ShowServerAccounts(sbyte serverId, EventDelegate.Callback onCardSelectionChanged)
        {
            // The scroll view is reset both before and after the rebuild so the view starts at the
            // top of the new content.
            _scrollView.ResetPosition();
            _cardPool.DespawnAll();
            
            foreach (AccountCharacterTuple kvp in TibProxy.accountManager.KnownServerCharacters(serverId))
            {
                // Spawning under the grid transform makes the card a grid child; its position is
                // zeroed and the grid places it on Reposition.
                Transform cardTrans = _cardPool.Spawn(_prefCardTrans, _gridTrans);
                cardTrans.localPosition = Vector3.zero;
                CharacterCell cell = cardTrans.GetComponent<CharacterCell>();
                cell.toggleGroup = characterCardToggleGroup;
                
                // The card's toggle reports to the caller, for example
                // LoginWindow.OnCharacterSelectionChanged.
                EventDelegate.Add(cell.toggle.onChange, onCardSelectionChanged);
                
                cell.Initialize(kvp);
            }
            
            _grid.Reposition();
            _scrollView.ResetPosition();

        }
        
        /// <summary>
        /// Can be called before this component's Awake, for example from another window's OnEnable,
        /// so it initializes on demand first.
        /// </summary>
        public void ClearList()
        {
            if (!_isInitialized)
            {
                Initialize();
            }

            _scrollView.ResetPosition();
            _cardPool.DespawnAll();

            _grid.Reposition();
            _scrollView.ResetPosition();
            // repositionNow asks the grid to lay out again on its own next update as well.
            _grid.repositionNow = true;
        }
        
        void Awake()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Idempotent: caches the parent scroll view, the sibling grid and pool, and the prefab and
        /// grid transforms once.
        /// </summary>
        private void Initialize()
        {
            if (_isInitialized == false)
            {
                _scrollView = NGUITools.FindInParents<UIScrollView>(this.gameObject);
                _grid = GetComponent<UIGrid>();
                _cardPool = GetComponent<PathologicalGames.SpawnPool>();

                _prefCardTrans = prefCharacterCard.transform;
                _gridTrans = _grid.transform;

                _isInitialized = true;
            }
        }
    }
}

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// Login form: pick a server, optionally a remembered character card that fills in name and
    /// password, then log in through TibProxy.
    /// </summary>
    public class LoginWindow : MonoBehaviour
    {
        public KnownServerCharacters knownCharacters;

        public ServerSelectButton server0;
        public ServerSelectButton server1;
        public ServerSelectButton server2;
        public ServerSelectButton server3;
        public ServerSelectButton server4;
        
        public UIInput accountNameInput;
        public UIInput accountPasswordInput;

        public UIToggle rememberPasswordSwitch;
        /// <summary>
        /// Opened by OpenEula through Application.OpenURL.
        /// </summary>
        public string eulaUrl;

        private ServerStatusInfo _selectedServerInfo;
        /// <summary>
        /// Last card copied into the inputs, or null after SetInputValues(null); read only for
        /// logging.
        /// </summary>
        private CharacterCell _selectedCell;
        /// <summary>
        /// False until the first InitializeServerButtons call finishes wiring buttons; stays true
        /// across disable and enable.
        /// </summary>
        private bool _isInitialized;

        public void OnLoginButtonClicked()
        {
            if (_selectedServerInfo == null)
            {
                string msg = "Must select a server!";
                PopupWindowEventArgs pu = new PopupWindowEventArgs(null, msg, true);
                ((IUserInterface)TibProxy.Instance).Show(pu);
                return;
            }
            
            // The server id is narrowed to sbyte for the login call; the inputs are sent as
            // entered.
            TibProxy.Instance.Login((sbyte)_selectedServerInfo.id, accountNameInput.value, accountPasswordInput.value);
        }
        
        public void OpenEula()
        {
            Application.OpenURL(eulaUrl);
        }
        
        /// <summary>
        /// Same guard as in CreateAccountWindow, but a new selection also refills the character
        /// list for that server and saves it as LastServerID.
        /// </summary>
        public void OnServerSelectionChanged()
        {
            if (UIToggle.current != null)
                this.LogI("OnServerSelectionChanged() - Processing: " + UIToggle.current.name);
            else
                this.LogI("OnServerSelectionChanged() - UIToggle.current is null");
            
            if (_isInitialized && UIToggle.current != null && UIToggle.current.value == true)
            {
                ServerSelectButton selectedServer = UIToggle.current.GetComponent<ServerSelectButton>();
                _selectedServerInfo = selectedServer.serverInfo;
                this.LogI(string.Format("selected server ID: {0}", selectedServer.serverId));
                this.knownCharacters.ShowServerAccounts(selectedServer.serverId, OnCharacterSelectionChanged);
                TibProxy.accountManager.systemSettings.LastServerID = selectedServer.serverId;
            }
        }
        
        /// <summary>
        /// Only the card turning on is copied; UIToggle.current must be set, which holds while NGUI
        /// is raising a toggle event.
        /// </summary>
        public void OnCharacterSelectionChanged()
        {
            if (UIToggle.current.value == true)
            {
                CharacterCell cell = UIToggle.current.GetComponent<CharacterCell>();
                this.SetInputValues(cell);
            }
        }

        /// <summary>
        /// A card copies its saved name, password and saved-password flag into the form; null
        /// clears both inputs and restores the switch from system settings.
        /// </summary>
        private void SetInputValues(CharacterCell selectedCell)
        {
            if (selectedCell != null)
            {
                this.accountNameInput.value = selectedCell.accountName;
                this.accountPasswordInput.value = selectedCell.accountPassword;
                this.rememberPasswordSwitch.value = selectedCell.isPasswordSaved;
                Log.D(this, "SetInputValues", string.Format("isPasswordSaved: {0}", selectedCell.isPasswordSaved));
            }
            else
            {
                this.accountNameInput.value = string.Empty;
                this.accountPasswordInput.value = string.Empty;
                if (TibProxy.accountManager != null)
                    this.rememberPasswordSwitch.value = TibProxy.accountManager.systemSettings.RememberPassword;
            }
            
            _selectedCell = selectedCell;
        }
        
        /// <summary>
        /// Runs on every enable once ServerInfo is loaded. On the first run nothing is listed per
        /// button; on later runs the already selected button's list is redrawn, since OnEnable
        /// cleared it.
        /// </summary>
        protected void InitializeServerButtons()
        {
            Log.D(this, "InitializeServerButtons", string.Format("LastServerId: {0}", TibProxy.accountManager.systemSettings.LastServerID));
            var serverDict = ServerInfo.Instance.serverStatus.ToDictionary(k => k.id, v => v);
            if (serverDict.ContainsKey(0))
            {
                EventDelegate.Add(this.server0.onToggleChanged, OnServerSelectionChanged);
                this.server0.Initialize(serverDict[0]);
                // Only on re-initialization; the first run leaves listing to the selection made at
                // the end of this method.
                if (_isInitialized == true && server0.isSelected)
                    this.knownCharacters.ShowServerAccounts(server0.serverId, OnCharacterSelectionChanged);
                
            }
            
            if (serverDict.ContainsKey(1))
            {
                EventDelegate.Add(this.server1.onToggleChanged, OnServerSelectionChanged);
                this.server1.Initialize(serverDict[1]);
                if (_isInitialized == true && server1.isSelected)
                    this.knownCharacters.ShowServerAccounts(server1.serverId, OnCharacterSelectionChanged);
                
            }

            if (serverDict.ContainsKey(2))
            {
                EventDelegate.Add(this.server2.onToggleChanged, OnServerSelectionChanged);
                this.server2.Initialize(serverDict[2]);
                if (_isInitialized == true && server2.isSelected)
                    this.knownCharacters.ShowServerAccounts(server2.serverId, OnCharacterSelectionChanged);
                
            }

            if (serverDict.ContainsKey(3))
            {
                EventDelegate.Add(this.server3.onToggleChanged, OnServerSelectionChanged);
                this.server3.Initialize(serverDict[3]);
                if (_isInitialized == true && server3.isSelected)
                    this.knownCharacters.ShowServerAccounts(server3.serverId, OnCharacterSelectionChanged);
                
            }
            
            if (serverDict.ContainsKey(4))
            {
                EventDelegate.Add(this.server4.onToggleChanged, OnServerSelectionChanged);
                this.server4.Initialize(serverDict[4]);
                if (_isInitialized == true && server4.isSelected)
                    this.knownCharacters.ShowServerAccounts(server4.serverId, OnCharacterSelectionChanged);
            }
            
            // First run only: marking initialized before selecting lets any toggle event from
            // setting isSelected pass the guard in OnServerSelectionChanged and list that server's
            // characters. For example, LastServerID 2 selects server2; an id outside 0 to 4
            // selects nothing.
            if (_isInitialized == false)
            {
                _isInitialized = true;

                if (TibProxy.accountManager.systemSettings.LastServerID == (sbyte)0)
                    this.server0.isSelected = true;

                if (TibProxy.accountManager.systemSettings.LastServerID == (sbyte)1)
                    this.server1.isSelected = true;

                if (TibProxy.accountManager.systemSettings.LastServerID == (sbyte)2)
                    this.server2.isSelected = true;
                
                if (TibProxy.accountManager.systemSettings.LastServerID == (sbyte)3)
                    this.server3.isSelected = true;
                
                if (TibProxy.accountManager.systemSettings.LastServerID == (sbyte)4)
                    this.server4.isSelected = true;
            }
        }
        
        /// <summary>
        /// Polls once per frame until ServerInfo reports loaded, so button setup never reads an
        /// unloaded status list.
        /// </summary>
        private IEnumerator InitializeCoroutine()
        {
            while (!ServerInfo.Instance.isLoaded) {
                yield return 1;
            }
            this.InitializeServerButtons();
        }
        
        /// <summary>
        /// Registered in Awake; stores the switch value as the global remember-password setting.
        /// </summary>
        private void OnRememberPasswordToggleChanged()
        {
            if (TibProxy.accountManager != null)
            {
                TibProxy.accountManager.systemSettings.RememberPassword = rememberPasswordSwitch.value;
            }
            if (null == _selectedCell)
                Debug.Log("OnRememberPasswordToggleChanged - selected cell is null");
            else
                Debug.Log("OnRememberPasswordToggleChanged - selectedCell: " + _selectedCell.accountName);
            
            Debug.Log("OnRememberPasswordToggleChanged - current value: " + rememberPasswordSwitch.value);
        }
        
        void OnEnable()
        {
            #region TibProxy

            TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
            TibProxy.Instance.onLoginSuccessEvent += TibProxy_onLoginSuccessEvent;
            // Cleared first so no stale cards show while the coroutine waits for server info.
            this.knownCharacters.ClearList();
            
            StartCoroutine(InitializeCoroutine());
            this.rememberPasswordSwitch.value = TibProxy.accountManager.systemSettings.RememberPassword;

            #endregion TibProxy
        }

        /// <summary>
        /// Awake runs once per component, so this handler is added only once even though the window
        /// is enabled many times.
        /// </summary>
        void Awake()
        {
            EventDelegate.Add(this.rememberPasswordSwitch.onChange, OnRememberPasswordToggleChanged);
        }

        void OnDisable()
        {
            #region TibProxy
            
            TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
            this.knownCharacters.ClearList();
            // Hiding the window wipes typed credentials and the selected card.
            SetInputValues(null);
            #endregion TibProxy
        }

        #region Event Handlers
        void TibProxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
        {
            // Unlike CreateAccountWindow, goes straight to the main game scene without showing the
            // event.
            SceneManager.Instance.GotoMainGameScene();
        }
        #endregion Event Handlers
    }
}

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// Message-of-the-day screen that keeps the login button disabled until the MOTD text and
    /// server info are both loaded, and shows an error while either load reports one.
    /// </summary>
    public class MotdWindow : MonoBehaviour
    {
        public UITextList motdTextList;
        public UILabel clientVersionLabel;
        public SBUIButton loginButton;
        
        /// <summary>
        /// Set by LoadMotdFile on success, or directly in private server mode where no file is
        /// fetched.
        /// </summary>
        private bool _motdFileLoaded = false;
        /// <summary>
        /// Error from the last failed MOTD download; set to empty on success, so wwwError then
        /// depends on ServerInfo alone.
        /// </summary>
        private string _motdFileLoadError = null;
        /// <summary>
        /// Tells Update to show the MOTD once both loads finish; raised on enable, resume and
        /// error.
        /// </summary>
        private bool _checkFiles = false;
        /// <summary>
        /// Lines to display; set to null once shown, so a later display needs a new load.
        /// </summary>
        private string[] _motdText = null;
        /// <summary>
        /// Keeps the error text from being rewritten every frame while an error persists.
        /// </summary>
        private bool _showingError = false;
        
        #region Properties
        
        /// <summary>
        /// True only when both ServerInfo and the MOTD file have finished loading.
        /// </summary>
        bool filesLoaded
        {
            get { return ServerInfo.Instance.isLoaded && _motdFileLoaded; }
        }
        
        /// <summary>
        /// True while either load has reported a non-empty error.
        /// </summary>
        bool wwwError
        {
            get { return !string.IsNullOrEmpty(ServerInfo.Instance.loadError) || !string.IsNullOrEmpty(_motdFileLoadError); }
        }
        
        #endregion Properties
        
        #region UI Events

        public void OpenTutorial()
        {
            InlineWebBrowser.ShowFullScreen("https://game.example/tutorial.html");
        }

        public void OpenForums()
        {
            InlineWebBrowser.ShowFullScreen("https://game.example/forums.html");
        }

        public void OpenWiki()
        {
            InlineWebBrowser.ShowFullScreen("https://game.example/wiki.html");
        }

        #endregion UI Events
        
        #region MonoBehaviour
        
        /// <summary>
        /// Start follows the first OnEnable, so the button starts disabled until Update enables it.
        /// </summary>
        void Start()
        {
            this.loginButton.isEnabled = false;
        }
        
        void OnEnable()
        {
            this.clientVersionLabel.text = TibProxy.Instance.clientVersion;
            
            _motdFileLoaded = false;
            _checkFiles = true;

            this.motdTextList.Clear();
            
            // Private mode replaces the downloaded MOTD with a fixed two-line message and marks
            // the file loaded; server info is still fetched.
            if (TibProxy.UsePrivateServer) {
                this.motdTextList.Add("-=[ Private Server Mode ]=-");
                this.motdTextList.Add(string.Format("-=[ Connecting to {0}:{1} ]=-", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort));
                _motdText = new string[] {
                    "Private Server Mode",
                    string.Format("Server: {0}:{1}", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort)
                };
                _motdFileLoaded = true;
                StartCoroutine(ServerInfo.Instance.LoadFromWeb());
            }
            else {
                this.motdTextList.Add("-=[ Loading MOTD, Please wait. ]=-");
                this.motdTextList.Add("-=[ If this does not load please check your network connection ]=-");
                StartCoroutine(LoadMotdFile());
                StartCoroutine(ServerInfo.Instance.LoadFromWeb());
            }
        }
        
        void OnDisable()
        {
            // Only logs; no load state is reset here.
            Extensions.LogD(this, "Hiding Banner View");
        }
        
        /// <summary>
        /// Pausing resets the load flags and disables login; resuming restarts the same loads as
        /// OnEnable.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                this.loginButton.isEnabled = false;
                _motdFileLoaded = false;
                _checkFiles = true;
                _showingError = false;
            }
            
            if (isPaused == false)
            {
                this.motdTextList.Clear();
                
                if (TibProxy.UsePrivateServer) {
                    this.motdTextList.Add("-=[ Private Server Mode ]=-");
                    this.motdTextList.Add(string.Format("-=[ Connecting to {0}:{1} ]=-", TibProxy.PrivateServerIP, TibProxy.PrivateServerPort));
                    // _motdText is not set here; in private mode Update returns before reading it.
                    _motdFileLoaded = true;
                    StartCoroutine(ServerInfo.Instance.LoadFromWeb());
                }
                else {
                    this.motdTextList.Add("-=[ Loading MOTD, Please wait. ]=-");
                    this.motdTextList.Add("-=[ If this does not load please check your network connection ]=-");
                    StartCoroutine(LoadMotdFile());
                    StartCoroutine(ServerInfo.Instance.LoadFromWeb());
                }
            }
        }
        
        /// <summary>
        /// Per-frame gate: private mode always allows login; an error disables it and shows one
        /// error line; otherwise the MOTD is shown once both loads finish.
        /// </summary>
        void Update()
        {
            if (TibProxy.UsePrivateServer) {
                loginButton.isEnabled = true;
                return;
            }
            if (wwwError)
            {
                loginButton.isEnabled = false;
                if (!_showingError)
                {
                    motdTextList.Clear();
                    motdTextList.Add("-=[ Error loading Web files.  Please check your Internet connection. ]=-");
                    // Re-arms the display, so when a later retry succeeds and both loads complete,
                    // the MOTD replaces the error.
                    _checkFiles = true;
                    _showingError = true;
                }
            }
            else if (_checkFiles && filesLoaded)
            {
                _showingError = false;
                _checkFiles = false;
                motdTextList.Clear();
                for (int i = 0; i < _motdText.Length; i++)
                {
                    motdTextList.Add(_motdText[i]);
                }
                _motdText = null;
                loginButton.isEnabled = true;
            }
        }
        
        #endregion MonoBehaviour
        
        #region Coroutine
        
        /// <summary>
        /// Waits for the end of a frame, then requests the "motd" file and retries until it
        /// succeeds; each failure is stored so Update shows the error meanwhile.
        /// </summary>
        IEnumerator LoadMotdFile()
        {
            // to allow the Parent gameobject methods to process
            yield return new WaitForEndOfFrame();
            
            bool again = true;
            IWebFileLoadOperation request = WebFileManager.Instance.LoadFile("motd");
            
            while (again) {
                yield return request;

                if (!request.wwwLoadSuccess) {
                    _motdFileLoadError = request.wwwError;
                    request = WebFileManager.Instance.LoadFile("motd");
                }
                else {
                    _motdFileLoadError = string.Empty;
                    again = false;
                }
            }

            var fileText = request.fileText;
            // "\r\n" is listed first so Windows line ends split once, e.g. "a\r\nb\nc" gives three
            // lines; None keeps empty lines, so a trailing newline adds an empty last line.
            _motdText = fileText.Split( new string[] { "\r\n", "\n" }, StringSplitOptions.None );
            _motdFileLoaded = true;
        }
        
        #endregion Coroutine
    }
}

namespace MisaTix.Unity.Login
{
    /// <summary>
    /// Button look driven by a sibling UIToggle: toggle on means Selected, off means Normal, hover
    /// switches between Normal and Hover, and each state picks a sprite name and label color.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(UIToggle))]
    public class SelectableButton : MonoBehaviour
    {
        #region Enum
        public enum ButtonState { Normal = 0, Pressed = 1, Hover = 2, Selected = 3, Disabled = 4 };

        #endregion Enum

        #region Serialized Fields
        public UILabel buttonLabel;
        
        public Color fontColorNormal;
        public Color fontColorPressed;
        public Color fontColorHover;
        public Color fontColorSelected;
        public Color fontColorDisabled;
        
        [HideInInspector]
        public UISprite target;
        [HideInInspector]
        public string normalSprite;
        [HideInInspector]
        public string pressedSprite;
        [HideInInspector]
        public string hoverSprite;
        [HideInInspector]
        public string selectedSprite;
        [HideInInspector]
        public string disabledSprite;
        
        [HideInInspector]
        public List<EventDelegate> onSelected;
        [HideInInspector]
        public List<EventDelegate> onDeSelected;
        
        public ButtonState stateEcho; // Echo the state for Editor debugging
        #endregion Serialized Fields

        #region Fields
        private ButtonState _state;
        /// <summary>
        /// Raised by the state setter when the state actually changes; Update redraws while it is
        /// set.
        /// </summary>
        private bool _hasChanged = false;
        private UIWidget _widget;
        private UIToggle _toggle;
        #endregion Fields
        
        #region Properties
        /// <summary>
        /// Assigning the current value again does nothing, so redundant assignments cause no
        /// redraw.
        /// </summary>
        public ButtonState state {
            get {
                return this._state;
            }
            set {
                if (this._state != value) {
                    this._state = value;
                    // Echo state for debuggin in Editor
                    this.stateEcho = state;
                    this._hasChanged = true;
                }
            }
        }
        #endregion Properties

        #region Control State
        
        /// <summary>
        /// Picks the label color for the current state; a value outside the five states leaves the
        /// color unchanged.
        /// </summary>
        protected void UpdateLabelColor(UILabel label)
        {
            if (label == null) return;

            switch (this.state)
            {
                case ButtonState.Normal:
                    label.color = fontColorNormal;
                    break;
                case ButtonState.Hover:
                    label.color = fontColorHover;
                    break;
                case ButtonState.Pressed:
                    label.color = fontColorPressed;
                    break;
                case ButtonState.Selected:
                    label.color = fontColorSelected;
                    break;
                case ButtonState.Disabled:
                    label.color = fontColorDisabled;
                    break;
            }

            label.MakePixelPerfect();
        }

        /// <summary>
        /// Swaps the sprite name for the current state, then resizes the sprite to it with
        /// MakePixelPerfect.
        /// </summary>
        protected void UpdateSpriteColor(UISprite sprite)
        {
            if (sprite == null) return;

            switch (this.state)
            {
                case ButtonState.Normal:
                    sprite.spriteName = normalSprite;
                    break;
                case ButtonState.Hover:
                    sprite.spriteName = hoverSprite;
                    break;
                case ButtonState.Pressed:
                    sprite.spriteName = pressedSprite;
                    break;
                case ButtonState.Selected:
                    sprite.spriteName = selectedSprite;
                    break;
                case ButtonState.Disabled:
                    sprite.spriteName = disabledSprite;
                    break;
            }

            sprite.MakePixelPerfect();
        }

        /// <summary>
        /// Virtual so subclasses can restyle extra widgets; applies the sprite first, then the
        /// label.
        /// </summary>
        protected virtual void UpdateButton()
        {
            UpdateSpriteColor(target);
            UpdateLabelColor(buttonLabel);
        }
        #endregion Control State
        
        public void SetToggleTrue()
        {
            _toggle.value = true;
        }
        
        public void SetToggleFalse()
        {
            _toggle.value = false;
        }
        
        public void OnToggleChanged()
        {
            // Reads UIToggle.current, so it is meant to run from the toggle's onChange, registered
            // in Start. onSelected fires only when turning on and its list holds a valid delegate.
            state = UIToggle.current.value == true ? ButtonState.Selected : ButtonState.Normal;
            if (state == ButtonState.Selected && EventDelegate.IsValid(onSelected)) {
                EventDelegate.Execute(onSelected);
            }
        }
        
        #region Hook Events

        /// <summary>
        /// Selected and Disabled ignore hover so those looks stay until the toggle or enabled state
        /// changes.
        /// </summary>
        protected void OnHover(bool isOver)
        {
            if (state != ButtonState.Disabled && state != ButtonState.Selected)
            {
                state = isOver ? ButtonState.Hover : ButtonState.Normal;
            }
        }

        protected void OnPress(bool isDown)
        {
            if (state != ButtonState.Disabled)
            {
                switch (state)
                {
                    case ButtonState.Normal:
                        break;

                    case ButtonState.Selected:
                        break;
                }
                
            }
        }
        #endregion Hook Events

        #region MonoBehaviour
        void Awake()
        {
            // optionCanBeNone lets this toggle turn off even when it is the only one on in its
            // group, so a group can be left with no selection.
            _toggle = GetComponent<UIToggle>();
            _toggle.optionCanBeNone = true;
        }
        
        void Start()
        {
            // Added in Start, after Awake has cached _toggle.
            EventDelegate.Add(_toggle.onChange, OnToggleChanged);
        }
        
        void OnEnable()
        {
            // Visuals are redrawn immediately here because Update does not run while the component
            // is disabled.
            state = ButtonState.Normal;

            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = true;

            UpdateButton();
        }
        
        void OnDisable()
        {
            state = ButtonState.Disabled;

            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = true;

            UpdateButton();
            
            // Turning the toggle off when hidden means the button comes back unselected.
            _toggle.value = false;
        }
        
        void Update()
        {
            if (_hasChanged)
            {
                UpdateButton();
            }
        }
        #endregion MonoBehaviour
    }
}
