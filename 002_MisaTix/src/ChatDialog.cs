/*
 * Runs the chat window. After login it builds one ChatChannel for each standard chat type from the
 * player's social settings. It then routes every game event into each channel whose filter accepts
 * it and hands personal chat to the private channel manager. The menu buttons switch which channel
 * the scroll view shows, and the input line sends text to the current channel. Handlers are
 * attached in OnAwake and detached in OnUnRegisterEventHandlers.
 */
using System.Collections.Generic;
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Client.Settings;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public class ChatDialog : DialogBase
{
    public GameObject chatHelpRoot;
    public UIWidget chatClientRoot;
    public UIChatInput chatInput;
    public ChatScrollView view;
    public PrivateChatChannelManager privateChannels;
    public PlayerDirectory playerDirectory;

    public GameObject sideMenuRoot;
    public UIWidget chatViewRoot;
    public Transform prefParagraph;
    public Transform prefPrivateChannelTab;

    public int chatChannelMaxSize = 1000;
    public int chatChannelPruneSize = 100;

    /// <summary>
    /// Right anchor offset saved while the side menu is hidden, so showing the menu again restores
    /// it.
    /// </summary>
    int _chatRightAnchorDefault;

    /// <summary>
    /// Keyed by ChatType.ToString(), filled on login and looked up by the channel buttons.
    /// </summary>
    readonly Dictionary<string, ChatChannel> _commonChatChannels = new Dictionary<string, ChatChannel>();

    ChatChannel _currentChannel;
    public ChatChannel currentChannel
    {
        get
        {
            return _currentChannel;
        }

        // The value must not be null. The setter points the view at the channel's paragraphs and
        // puts the channel's address in the input's default text.
        set
        {
            _currentChannel = value;
            view.data = value.paragraphs;
            view.UpdateFontSize();
            chatInput.defaultText = value.channelAddress;
        }
    }

    bool _sideMenuVisible = true;

    public void OpenScaleDialogAsPopup()
    {
        var dialog = DialogManager.GetDialog<UnifiedScaleDialog>();
        
        dialog.ShowOnTop();
    }

    #region MAIN MENU BUTTONS
    public void OnToggleSideMenu()
    {
        if (_sideMenuVisible)
        {
            // The offset must be saved before it is overwritten with -6, or showing the menu again
            // would restore -6 instead of the layout's own value.
            _chatRightAnchorDefault = chatViewRoot.rightAnchor.absolute;

            sideMenuRoot.SetActive(false);
            chatViewRoot.rightAnchor.absolute = -6;
            chatViewRoot.UpdateAnchors();
            // InvalidateBounds follows UpdateAnchors, so the scroll view works from the resized
            // widget.
            view.InvalidateBounds();

            _sideMenuVisible = false;

            UICamera.selectedObject = null;
        }
        else
        {
            sideMenuRoot.SetActive(true);
            chatViewRoot.rightAnchor.absolute = _chatRightAnchorDefault;
            chatViewRoot.UpdateAnchors();
            view.InvalidateBounds();

            _sideMenuVisible = true;

            UICamera.selectedObject = null;
        }
}

    public void OnReplyButtonPressed()
    {
        var lastName = TibProxy.gameState.GetNextReply();
        // Nothing happens when the game state has no name to reply to.
        if (!string.IsNullOrEmpty(lastName))
        {
            chatInput.BeginMessageTo(lastName ?? "");
        }
    }

    /// <summary>
    /// Each channel button shows one common channel and a matching player list. Universe, Server,
    /// Market and Events all use the online players index.
    /// </summary>
    public void ShowUniverseChat()
    {
        ShowSession(ChatType.ServerEvents.ToString());
        playerDirectory.ShowOnlinePlayersIndex();
    }

    public void ShowServerChat()
    {
        ShowSession(ChatType.ServerWide.ToString());
        playerDirectory.ShowOnlinePlayersIndex();
    }

    public void ShowSectorChat()
    {
        ShowSession(ChatType.Sector.ToString());
        playerDirectory.ShowSectorIndex();
    }

    public void ShowCorpChat()
    {
        ShowSession(ChatType.Corp.ToString());
        playerDirectory.ShowCorpIndex();
    }

    public void ShowAllianceChat()
    {
        ShowSession(ChatType.Alliance.ToString());
        playerDirectory.ShowAllianceIndex();
    }

    public void ShowMarketChat()
    {
        ShowSession(ChatType.Market.ToString());
        playerDirectory.ShowOnlinePlayersIndex();
    }

    public void ShowEventsChat()
    {
        ShowSession(ChatType.Events.ToString());
        playerDirectory.ShowOnlinePlayersIndex();
    }
    #endregion

    #region Footer main methods
    [ContextMenu("ShowChatHelp")]
    public void ShowChatHelp()
    {
        chatClientRoot.alpha = 0;
        chatHelpRoot.SetActive(true);
    }

    [ContextMenu("HideChatHelp")]
    public void HideChatHelp()
    {
        chatHelpRoot.SetActive(false);
        chatClientRoot.alpha = 1;
    }

    public void BackgroundColliderOnClick()
    {
        // A background click first closes the help overlay, and it hides the dialog only when help
        // is already closed.
        if (chatHelpRoot.activeSelf)
        {
            HideChatHelp();
        }
        else
        {
            Hide();
        }
    }

    public void BeginMessageInput(string to)
    {
        // The name is wrapped as a slash command, so a name x becomes "/x ".
        chatInput.BeginMessageTo(@"/" + to + @" ");
    }

    public void BeginMessageInput()
    {
        chatInput.BeginMessageTo();
    }

    public void OnInputSubmit()
    {
        // Input is ignored when there is no game state, no text or no current channel. The field
        // is cleared only after a message was sent.
        if (TibProxy.gameState == null)
        {
            return;
        }

        var rawMessage = chatInput.value;
        if (rawMessage.Length == 0 || currentChannel == null)
        {
            return;
        }

        if (currentChannel.isPrivate)
        {
            TibProxy.gameState.DoPrivateChat(rawMessage,currentChannel.channelAddress);
        }
        else
        {
            // Text typed while the Events channel is shown goes out as Sector chat, and every
            // other common channel posts to its own type.
            TibProxy.gameState.DoChat(rawMessage, (currentChannel.chatType != ChatType.Events ? currentChannel.chatType : ChatType.Sector));
        }
        chatInput.value = string.Empty;
    }
    #endregion

    void ShowSession(string channelKey)
    {
        // Before login no channels exist, so these buttons leave the current channel unchanged.
        if (_commonChatChannels.ContainsKey(channelKey))
        {
            currentChannel = _commonChatChannels[channelKey];
        }
    }

    protected override void OnRegisterEventHandlers()
    {
    }

    protected override void OnUnRegisterEventHandlers()
    {
        this.LogD("ChatDialog - cleaning up registered events");

        // Each source is null-checked, so cleanup does not throw when the proxy or account manager
        // is already gone.
        if (TibProxy.Instance != null)
        {
            TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
            TibProxy.Instance.onGameEvent -= TibProxy_onGameEvent;
            TibProxy.Instance.onDisconnectEvent -= TibProxy_onDisconnectEvent;
        }

        if (TibProxy.accountManager != null)
        {
            TibProxy.accountManager.onSettingsUpdatedEvent -= TibProxy_AccountManager_onSettingsUpdatedEvent;
        }
    }

    protected override void OnShow()
    {
        UICamera.selectedObject = null;
        chatHelpRoot.SetActive(false);
        chatClientRoot.alpha = 1;
    }

    protected override void OnHide()
    {
        // A null value becomes an empty string, while typed text is kept while the dialog is
        // hidden.
        if (string.IsNullOrEmpty(chatInput.value))
        {
            chatInput.value = string.Empty;
        }
    }

    protected override void OnAwake()
    {
        // Removing each handler before adding it leaves one subscription even if this runs more
        // than once. TibProxy.Instance and accountManager must already exist here.
        TibProxy.Instance.onLoginSuccessEvent -= TibProxy_onLoginSuccessEvent;
        TibProxy.Instance.onLoginSuccessEvent += TibProxy_onLoginSuccessEvent;

        TibProxy.Instance.onGameEvent -= TibProxy_onGameEvent;
        TibProxy.Instance.onGameEvent += TibProxy_onGameEvent;

        TibProxy.Instance.onDisconnectEvent -= TibProxy_onDisconnectEvent;
        TibProxy.Instance.onDisconnectEvent += TibProxy_onDisconnectEvent;

        TibProxy.accountManager.onSettingsUpdatedEvent -= TibProxy_AccountManager_onSettingsUpdatedEvent;
        TibProxy.accountManager.onSettingsUpdatedEvent += TibProxy_AccountManager_onSettingsUpdatedEvent;
    }

    void TibProxy_AccountManager_onSettingsUpdatedEvent(object sender, SettingsUpdatedEventEventArgs e)
    {
    }

    void AddStandardChatChannel(ChatType type, int sortOrder, GameEventsFilter filter)
    {
        var key = type.ToString();

        // An existing key is left alone, so a second login neither replaces a channel nor loses
        // its history.
        if (!_commonChatChannels.ContainsKey(key))
        {
            var channel = new ChatChannel(type, key, sortOrder, prefParagraph, filter, view);

			if ( type == ChatType.Events )
			{
				// With an empty address, the input shows no default text while the Events channel
				// is current.
				channel.channelAddress = string.Empty;
			}

            channel.maxSize = chatChannelMaxSize;
            channel.pruneSize = chatChannelPruneSize;
            _commonChatChannels.Add(key, channel);
        }
    }

    void ProcessGameEvent(GameEventArgs e)
    {
        // One event can land in several channels when several filters accept it, and private or
        // unfiltered channels are skipped.
        foreach (var channel in _commonChatChannels.Values)
        {
            if (!channel.isPrivate && channel.filter != null && e.IsVisible(channel.filter))
            {
                channel.AddParagraph(e);
            }
        }

        // handle private chats separately
        var asChat = e as ChatEventArgs;
        // Only Personal chat goes to the private manager, and other chat types reach channels
        // through the filters above.
        if (e.EventType == GameEventType.Chat && asChat != null && asChat.Type == ChatType.Personal)
        {
            privateChannels.ProcessPrivateChatEvent(asChat);
        }
    }

    void TibProxy_onLoginSuccessEvent(object sender, LoginSuccessEventArgs e)
    {
        // The font size is read from settings before any channel is built.
        view.paragraphFontSize = TibProxy.mySettings.Social.chatFontSize;

        AddStandardChatChannel(
            ChatType.ServerEvents,
            1,
            TibProxy.mySettings.Social.UniverseChat);

        AddStandardChatChannel(
            ChatType.ServerWide,
            2,
            TibProxy.mySettings.Social.ServerChat);

        AddStandardChatChannel(
            ChatType.Sector,
            3,
            TibProxy.mySettings.Social.SectorChat);

        AddStandardChatChannel(
            ChatType.Corp,
            4,
            TibProxy.mySettings.Social.CorpChat);

        AddStandardChatChannel(
            ChatType.Alliance,
            5,
            TibProxy.mySettings.Social.AllianceChat);

        AddStandardChatChannel(
            ChatType.Market,
            6,
            TibProxy.mySettings.Social.MarketChat);

        AddStandardChatChannel(
            ChatType.Events,
            7,
            TibProxy.mySettings.Social.EventsChat);
    }

    void TibProxy_onDisconnectEvent(object sender, DisconnectEventArgs e)
    {
    }

    void TibProxy_onGameEvent(object sender, GameEventArgs e)
    {
        ProcessGameEvent(e);
        
        // Every common channel is pruned after every game event, even channels the event did not
        // reach.
        foreach (var channel in _commonChatChannels.Values)
        {
            channel.PruneHistory();
        }
    }
}
