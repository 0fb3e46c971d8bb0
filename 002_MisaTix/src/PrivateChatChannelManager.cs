using System;
using System.Collections.Generic;
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Client.Events;

/// <summary>
/// The private chat channels of the chat dialog: one channel per correspondent, created by the
/// first private line to or from them, each with a tab in tabGrid. A tab shows its channel; its
/// close button drops the channel and returns to the channel shown before. It sits under the
/// ChatDialog whose view, paragraph and tab prefabs it uses.
/// </summary>
public class PrivateChatChannelManager : MonoBehaviour
{
    public UIGrid tabGrid;

    private ChatDialog _chatDialog;

    private readonly Dictionary<string, ChatChannel> _channels = new Dictionary<string, ChatChannel>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, PrivateChatChannelCell> _tabs = new Dictionary<string, PrivateChatChannelCell>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The common channel that was shown when a private tab was opened.
    /// </summary>
    private ChatChannel _returnChannel;

    /// <summary>
    /// Files a private line under the other party: the receiver for the player's own lines, else
    /// the sender.
    /// </summary>
    public void ProcessPrivateChatEvent(ChatEventArgs e)
    {
        if (!_chatDialog)
        {
            _chatDialog = NGUITools.FindInParents<ChatDialog>(transform);
        }

        bool mine = e.State != null && e.State.MyPlayer != null && e.State.MyPlayer.Name == e.Sender;
        string other = mine ? e.Receiver : e.Sender;
        if (string.IsNullOrEmpty(other))
        {
            return;
        }

        ChatChannel channel;
        if (!_channels.TryGetValue(other, out channel))
        {
            channel = new ChatChannel(ChatType.Personal, other, other, 100 + _channels.Count, _chatDialog.prefParagraph, null, _chatDialog.view);
            channel.maxSize = _chatDialog.chatChannelMaxSize;
            channel.pruneSize = _chatDialog.chatChannelPruneSize;
            _channels.Add(other, channel);
            AddTab(other, channel);
        }

        channel.AddParagraph(e);
        channel.PruneHistory();
    }

    private void AddTab(string name, ChatChannel channel)
    {
        GameObject parent = tabGrid ? tabGrid.gameObject : gameObject;
        GameObject tabObject = NGUITools.AddChild(parent, _chatDialog.prefPrivateChannelTab.gameObject);
        tabObject.name = name;

        PrivateChatChannelCell tab = tabObject.GetComponent<PrivateChatChannelCell>();
        tab.label.text = name;
        EventDelegate.Add(tab.onClick, () => ShowChannel(channel));
        EventDelegate.Add(tab.onCloseClicked, () => CloseChannel(name));
        _tabs.Add(name, tab);

        if (tabGrid)
        {
            tabGrid.Reposition();
        }
    }

    private void ShowChannel(ChatChannel channel)
    {
        if (_chatDialog.currentChannel != null && !_chatDialog.currentChannel.isPrivate)
        {
            _returnChannel = _chatDialog.currentChannel;
        }
        _chatDialog.currentChannel = channel;
    }

    private void CloseChannel(string name)
    {
        ChatChannel channel;
        if (!_channels.TryGetValue(name, out channel))
        {
            return;
        }

        if (_chatDialog.currentChannel == channel && _returnChannel != null)
        {
            _chatDialog.currentChannel = _returnChannel;
        }
        _channels.Remove(name);

        PrivateChatChannelCell tab;
        if (_tabs.TryGetValue(name, out tab))
        {
            _tabs.Remove(name);
            NGUITools.Destroy(tab.gameObject);
        }

        if (tabGrid)
        {
            tabGrid.repositionNow = true;
        }
    }
}
