/*
 * Holds one chat channel's settings and its history of paragraph cell infos. Each incoming event
 * becomes a ChatParagraphCellInfo sized to the scroll view panel's width. PruneHistory trims the
 * history with maxSize and pruneSize, which stay zero until the owner sets them.
 */
using System;
using UnityEngine;

using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Client.Settings;

/// <summary>
/// Encapsulate chat channel events and UI representation
/// </summary>
public class ChatChannel
{
    readonly Transform _prefab;
    UIScrollView _view;

    public ChatParagraphCellInfoCollection paragraphs
    {
        get;
        private set;
    }

    public GameEventsFilter filter
    {
        get;
        set;
    }
    
    public bool isPrivate
    {
        get;
        private set;
    }

    public string channelKey
    {
        get;
        private set;
    }
    
    public string channelName
    {
        get;
        private set;
    }

    public int maxSize
    {
        get;
        set;
    }

    public int pruneSize
    {
        get;
        set;
    }

    public string channelAddress
    {
        get;
        set;
    }

    public int sortOrder
    {
        get;
        private set;
    }

    public DateTime lastPostTime
    {
        get;
        private set;
    }

    public ChatType chatType
    {
        get;
        private set;
    }

    /// <summary>
    /// For common channels
    /// </summary>
    /// <param name="chatType"></param>
    /// <param name="channelKey"></param>
    /// <param name="sortOrder"></param>
    /// <param name="prefab"></param>
    /// <param name="filter"></param>
    public ChatChannel(ChatType chatType, string channelKey, int sortOrder, Transform prefab, GameEventsFilter filter, UIScrollView view)
        : this(chatType,channelKey,channelKey,sortOrder,prefab,filter, view)
    {
        paragraphs = new ChatParagraphCellInfoCollection();
    }

	/// <summary>
	/// For private channels
	/// </summary>
	/// <param name="chatType"></param>
	/// <param name="channelKey"></param>
	/// <param name="channelName"></param>
	/// <param name="sortOrder"></param>
	/// <param name="prefab"></param>
	/// <param name="filter"></param>
	public ChatChannel(ChatType chatType, string channelKey, string channelName, int sortOrder, Transform prefab, GameEventsFilter filter, UIScrollView view)
    {
        this.chatType = chatType;
        this.channelKey = channelKey;
        this.channelName = channelName;
        this.sortOrder = sortOrder;
        this.filter = filter;
        // Only Personal channels count as private, and ChatDialog sends their text through
        // DoPrivateChat to channelAddress.
        isPrivate = (chatType == ChatType.Personal);
        // The address starts out as the name, and a caller may change it later, as ChatDialog does
        // for the Events channel.
        this.channelAddress = channelName;

        _prefab = prefab;
        _view = view;
        paragraphs = new ChatParagraphCellInfoCollection();
        // MinValue marks a channel that has had no post yet.
        this.lastPostTime = DateTime.MinValue;
    }

    public void AddParagraph(GameEventArgs e)
    {
        // The panel width at the time of the call is rounded to an int for the paragraph, so a
        // width of 412.6 gives 413.
        var para = new ChatParagraphCellInfo(_prefab, e, Mathf.RoundToInt(_view.panel.width));
        paragraphs.Add(para);
        lastPostTime = DateTime.UtcNow;
    }

    public void AddParagraph(ChatEventArgs e)
    {
        var para = new ChatParagraphCellInfo(_prefab, e, Mathf.RoundToInt(_view.panel.width));
        paragraphs.Add(para);
        // The post time is recorded in UTC, as in the GameEventArgs overload.
        lastPostTime = DateTime.UtcNow;
    }

    public void PruneHistory()
    {
        if (paragraphs != null)
        {
            // Both limits go straight to the collection, which does the trimming.
            paragraphs.PruneHistory(maxSize, pruneSize);
        }
    }
}
