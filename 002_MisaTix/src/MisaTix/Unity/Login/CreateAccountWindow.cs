/*
 * Drives the account-creation screen. It fills up to five server buttons from the loaded server
 * status list, remembers which server the player picks, checks that the two password fields match,
 * and asks the proxy to create the account with the chosen hardcore flag. Server buttons are set
 * up in Start the first time. On each later re-enable they are set up again through a coroutine
 * after a one-frame wait. While enabled, the window listens for the proxy's login-success event,
 * shows it and switches to the main game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity.Login
{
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

    private bool _isHardcore = false;
    private ServerStatusInfo _selectedServerInfo = null;
    /// <summary>
    /// Set by InitializeServerButtons. Until then, OnServerSelectionChanged ignores toggle changes,
    /// including any raised while the buttons are being initialized.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// Set at the end of Start. Unity runs OnEnable before Start on first activation, so OnEnable
    /// reinitializes only on later re-enables.
    /// </summary>
    private bool _isStarted;

    public void OnHardcoreToggle()
    {
        _isHardcore = !_isHardcore;
    }

    /// <summary>
    /// A server must be chosen first; otherwise a popup is shown and nothing is sent. Once the
    /// password check passes, the second password field is sent, which equals the first at that
    /// point. The remember-password choice is written to the system settings before the request.
    /// </summary>
    public void OnCreateNewAccount()
    {
        if (_selectedServerInfo == null)
        {
            PopupWindowEventArgs popupEvent = new PopupWindowEventArgs(null, "Must select a server!", true);
            TibProxy.Instance.Show(popupEvent);
            return;
        }
        
        if (ValidatePasswordFields())
        {
            sbyte serverId = _selectedServerInfo.id;
            string accountName = this.accountNameInput.value;
            string password = this.passwordInput2.value;
            bool hardcore = hardcoreToggle.value;
            TibProxy.accountManager.systemSettings.RememberPassword = rememberPasswordToggle.value;
            TibProxy.Instance.CreateNewAccount(serverId, accountName, password, hardcore);
        }
    }

    public void OnServerSelectionChanged()
    {
        // OnServerSelectionChanged is called even when toggle state is turning OFF, ignore OFF state changes
        if (UIToggle.current != null)
        {
            this.LogI("OnServerSelectionChanged() - Processing: " + UIToggle.current.name);
        }
        else
        {
            this.LogI("OnServerSelectionChanged() - UIToggle.current is null");
        }
        
        // Only a toggle turning on, after initialization, changes the selection. The chosen server
        // ID is saved as LastServerID for the next visit.
        if(_isInitialized && UIToggle.current != null && UIToggle.current.value)
        {
            ServerSelectButton button = UIToggle.current.GetComponent<ServerSelectButton>();
            _selectedServerInfo = button.serverInfo;
            TibProxy.accountManager.systemSettings.LastServerID = button.serverId;
        }
    }
    
    /// <summary>
    /// Fails when either field is empty or the two differ. The comparison is ordinal and
    /// case-sensitive, so "Secret" and "secret" fail. On failure the second field is cleared and a
    /// popup is shown.
    /// </summary>
    public bool ValidatePasswordFields()
    {
        if (String.IsNullOrEmpty(this.passwordInput1.value) ||
            String.IsNullOrEmpty(this.passwordInput2.value) ||
            !(this.passwordInput1.value.Equals(this.passwordInput2.value)))
        {
            this.passwordInput2.value = string.Empty;
            PopupWindowEventArgs popupEvent = new PopupWindowEventArgs(TibProxy.gameState, "Password fields required and must match", true);
            TibProxy.Instance.Show(popupEvent);
            return false;
        }
        return true;

    }

    protected void InitializeServerButtons()
    {
        Library.Log.D(this, "InitializeServerButtons", string.Format("LastServerId: {0}", TibProxy.accountManager.systemSettings.LastServerID));
        // Keys the server status list by ID so buttons 0 to 4 can each be matched. A duplicate ID
        // in the list would make ToDictionary throw.
        Dictionary<int, ServerStatusInfo> statusDict = ServerInfo.Instance.serverStatus.ToDictionary(k => (int)k.id, v => v);
        
        // Each button is hooked to OnServerSelectionChanged and initialized only if the status
        // list has a server with its ID.
        if (statusDict.ContainsKey(0))
        {
           EventDelegate.Add(server0.onToggleChanged, OnServerSelectionChanged);
           server0.Initialize(statusDict[0]);
        }
        if (statusDict.ContainsKey(1))
        {
           EventDelegate.Add(server1.onToggleChanged, OnServerSelectionChanged);
           server1.Initialize(statusDict[1]);
        }
        if (statusDict.ContainsKey(2))
        {
           EventDelegate.Add(server2.onToggleChanged, OnServerSelectionChanged);
           server2.Initialize(statusDict[2]);
        }
        if (statusDict.ContainsKey(3))
        {
           EventDelegate.Add(server3.onToggleChanged, OnServerSelectionChanged);
           server3.Initialize(statusDict[3]);
        }
        if (statusDict.ContainsKey(4))
        {
           EventDelegate.Add(server4.onToggleChanged, OnServerSelectionChanged);
           server4.Initialize(statusDict[4]);
        }

        // Set before the default is chosen, so a selection change raised by that choice is
        // processed rather than ignored.
        _isInitialized = true;
       
        // Defaults to server 4 when it is open, otherwise server 3.
        if (server4.serverInfo.isOpen)
        {
            server4.isSelected = true;
        }
        else
        {
            server3.isSelected = true;
        }
    }

    void TibProxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
    {
        TibProxy.Instance.Show(e);
        PreInstantiatedSingleton<SceneManager>.Instance.GotoMainGameScene();
    }
    void Start()
    {
        
        InitializeServerButtons();
        rememberPasswordToggle.value = TibProxy.accountManager.systemSettings.RememberPassword;
        _isStarted = true;
    }

    private IEnumerator InitializeCoroutine()
    {
        // Yielding a plain value waits one frame before the buttons are rebuilt.
        yield return 1;
        InitializeServerButtons();
        
    }
    
    void OnEnable()
    {
        // Removing before adding keeps exactly one subscription however often the window is
        // enabled.
        TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
        TibProxy.Instance.onLoginSuccessEvent += TibProxy_onLoginSuccessEvent;
        if (_isStarted)
        {
            StartCoroutine(InitializeCoroutine());
            rememberPasswordToggle.value = TibProxy.accountManager.systemSettings.RememberPassword;
        }
        
    }

    void OnDisable()
    {
        TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
    }
}


}
