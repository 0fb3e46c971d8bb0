/*
 * Runs the login screen. Once server information has loaded, it sets up up to five server buttons,
 * restores the last used server, and lists that server's known characters as selectable cards.
 * Picking a card copies its saved account name, password and remember-password flag into the input
 * fields. The login button sends the selected server ID with the typed name and password to the
 * proxy. Each enable clears the card list and rebuilds the buttons through a coroutine; each
 * disable clears the list and the inputs. A successful login moves to the main game scene.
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
    public string eulaUrl;
    
    private ServerStatusInfo _selectedServerInfo = null;
    /// <summary>
    /// The card whose values were last copied into the inputs, or null. Kept by SetInputValues and
    /// only read for logging.
    /// </summary>
    private CharacterCell _selectedCell;
    /// <summary>
    /// False until the first InitializeServerButtons call finishes its button loop. It gates both
    /// selection handling and the character refresh in that method.
    /// </summary>
    private bool _isInitialized;
    
    /// <summary>
    /// Sends the field values as typed. Only a missing server selection is caught here, with a
    /// popup.
    /// </summary>
    public void OnLoginButtonClicked()
    {
        if (_selectedServerInfo == null)
        {
            const string TextMessage = "Must select a server!";
            PopupWindowEventArgs popupEvent = new PopupWindowEventArgs(null, TextMessage, true);
            TibProxy.Instance.Show(popupEvent);
            return;
        }
        TibProxy.Instance.Login(_selectedServerInfo.id, this.accountNameInput.value, this.accountPasswordInput.value);
    }

    public void OpenEula()
    {
        Application.OpenURL(eulaUrl);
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
        
        // Only a toggle turning on counts. The chosen server's characters replace the card list,
        // with each card calling OnCharacterSelectionChanged, and the ID is saved as LastServerID.
        if(_isInitialized && UIToggle.current != null && UIToggle.current.value)
        {
            ServerSelectButton button = UIToggle.current.GetComponent<ServerSelectButton>();
            _selectedServerInfo = button.serverInfo;
            this.LogI(string.Format("selected server ID: {0}", button.serverId));
            knownCharacters.ShowServerAccounts(button.serverId, OnCharacterSelectionChanged);
            TibProxy.accountManager.systemSettings.LastServerID = button.serverId;
        }
    }

    /// <summary>
    /// Runs from a card toggle's onChange, where NGUI sets UIToggle.current to that toggle.
    /// Deselection is ignored.
    /// </summary>
    public void OnCharacterSelectionChanged()
    { 
        if (UIToggle.current.value)
        {
            CharacterCell cell = UIToggle.current.GetComponent<CharacterCell>();
            SetInputValues(cell);
        }
    }

    /// <summary>
    /// A card fills the fields from its saved values. Null clears both fields and, when an account
    /// manager exists, falls back to the global remember-password setting.
    /// </summary>
    private void SetInputValues(CharacterCell selectedCell)
    {
        if (selectedCell != null)
        {
            accountNameInput.value = selectedCell.accountName;
            accountPasswordInput.value = selectedCell.accountPassword;
            // If this changes the switch's value, its onChange runs
            // OnRememberPasswordToggleChanged, which writes the value into the system settings.
            rememberPasswordSwitch.value = selectedCell.isPasswordSaved;
            Library.Log.D(this, "SetInputValues", String.Format("isPasswordSaved: {0}", selectedCell.isPasswordSaved));
        }
        else
        {
            accountNameInput.value = string.Empty;
            accountPasswordInput.value = string.Empty;
            if (TibProxy.accountManager != null)
            {
                rememberPasswordSwitch.value = TibProxy.accountManager.systemSettings.RememberPassword;
            }
        }

        _selectedCell = selectedCell;
    }


    protected void InitializeServerButtons()
    {
        Library.Log.D(this, "InitializeServerButtons", string.Format("LastServerId: {0}", TibProxy.accountManager.systemSettings.LastServerID));
        // A duplicate server ID in the status list would make ToDictionary throw.
        Dictionary<int, ServerStatusInfo> statusDict = ServerInfo.Instance.serverStatus.ToDictionary(k => (int)k.id, v => v);
        
        if (statusDict.ContainsKey(0))
        {
           EventDelegate.Add(server0.onToggleChanged, OnServerSelectionChanged);
           server0.Initialize(statusDict[0]);
           // On a re-enable, OnEnable has already cleared the list, so a button that is still
           // selected gets its characters shown again here. On the first call this step is
           // skipped.
           if (_isInitialized && server0.isSelected)
           {
               knownCharacters.ShowServerAccounts(server0.serverId, OnCharacterSelectionChanged);
           }
        }
        if (statusDict.ContainsKey(1))
        {
           EventDelegate.Add(server1.onToggleChanged, OnServerSelectionChanged);
           server1.Initialize(statusDict[1]);
           if (_isInitialized && server1.isSelected)
           {
               knownCharacters.ShowServerAccounts(server1.serverId, OnCharacterSelectionChanged);
           }
        }
        if (statusDict.ContainsKey(2))
        {
           EventDelegate.Add(server2.onToggleChanged, OnServerSelectionChanged);
           server2.Initialize(statusDict[2]);
           if (_isInitialized && server2.isSelected)
           {
               knownCharacters.ShowServerAccounts(server2.serverId, OnCharacterSelectionChanged);
           }
        }
        if (statusDict.ContainsKey(3))
        {
           EventDelegate.Add(server3.onToggleChanged, OnServerSelectionChanged);
           server3.Initialize(statusDict[3]);
           if (_isInitialized && server3.isSelected)
           {
               knownCharacters.ShowServerAccounts(server3.serverId, OnCharacterSelectionChanged);
           }
        }
        if (statusDict.ContainsKey(4))
        {
           EventDelegate.Add(server4.onToggleChanged, OnServerSelectionChanged);
           server4.Initialize(statusDict[4]);
           if (_isInitialized && server4.isSelected)
           {
               knownCharacters.ShowServerAccounts(server4.serverId, OnCharacterSelectionChanged);
           }
        }

        // Only the first call chooses a default: the button whose ID equals LastServerID is
        // selected, so 3 selects server3, and an ID outside 0 to 4 selects none. The flag is set
        // first so the resulting selection change is not ignored.
        if (!_isInitialized)
        {
            _isInitialized = true;

            if (TibProxy.accountManager.systemSettings.LastServerID == 0)
            {
                server0.isSelected = true;
            }

            if (TibProxy.accountManager.systemSettings.LastServerID == 1)
            {
                server1.isSelected = true;
            }
            if (TibProxy.accountManager.systemSettings.LastServerID == 2)
            {
                server2.isSelected = true;
            }
            if (TibProxy.accountManager.systemSettings.LastServerID == 3)
            {
                server3.isSelected = true;
            }
            if (TibProxy.accountManager.systemSettings.LastServerID == 4)
            {
                server4.isSelected = true;
            }
        }
        
    }

    private IEnumerator InitializeCoroutine()
    {
        // Polls once per frame until ServerInfo reports it has loaded, because the buttons need
        // its status list.
        while (!ServerInfo.Instance.isLoaded)
        {
            yield return 1;
        }

        InitializeServerButtons();
        
    }

    /// <summary>
    /// Hooked in Awake. Saves the switch value whenever an account manager exists; the rest only
    /// logs.
    /// </summary>
    private void OnRememberPasswordToggleChanged()
    {
        if (TibProxy.accountManager != null)
        {
            TibProxy.accountManager.systemSettings.RememberPassword = rememberPasswordSwitch.value;
        }

        if (null == _selectedCell)
        {
            Debug.Log("OnRememberPasswordToggleChanged - selected cell is null");
        }
        else
        {
            Debug.Log("OnRememberPasswordToggleChanged - selectedCell: " + _selectedCell.accountName);
        }
        Debug.Log("OnRememberPasswordToggleChanged - current value: " + rememberPasswordSwitch.value);
    }
    
    /// <summary>
    /// The list is cleared before the coroutine refills it. Removing the handler before adding it
    /// keeps one subscription across repeated enables.
    /// </summary>
    void OnEnable()
    {
        TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
        TibProxy.Instance.onLoginSuccessEvent += TibProxy_onLoginSuccessEvent;
        knownCharacters.ClearList();
        StartCoroutine(InitializeCoroutine());
        rememberPasswordSwitch.value = TibProxy.accountManager.systemSettings.RememberPassword;
    }

    void Awake()
    {
        EventDelegate.Add(rememberPasswordSwitch.onChange, OnRememberPasswordToggleChanged);
    }

    void OnDisable()
    {
        TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
        knownCharacters.ClearList();
        // Clears the typed name and password so they do not remain when the window is shown again.
        SetInputValues(null);
    }

    private void TibProxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
    {
        PreInstantiatedSingleton<SceneManager>.Instance.GotoMainGameScene();
    }
}


}
