/*
 * Chat channel tab used as a pooled scroll view cell. It reports its extents from its UIWidget
 * size and clears click, long-press and close handlers when reset or despawned, so a reused
 * instance carries no old callbacks.
 */
using System.Collections.Generic;
using Spellbook.Unity.SBUI;
using UnityEngine;

public class PrivateChatChannelCell : SBUITab, IScrollViewCell
{
    /// <summary>
    /// Fetches the widget lazily in case OnInit has not run; a 200 by 60 widget gives (100, 30, 0).
    /// </summary>
    public Vector3 extents
    {
        get
        {
            if (!_widget) _widget = GetComponent<UIWidget>();
            return new Vector3(_widget.width/2f, _widget.height/2f, 0);
        }
    }

    public List<EventDelegate> onCloseClicked
    {
        get { return closeButton.onClick; }
    }

    public SBUIButton closeButton;
    public UILabel label;

    private UIWidget _widget;

    public void ResetVisuals()
    {
        label.text = string.Empty;
        onClick.Clear();
        closeButton.onClick.Clear();
        onLongPress.Clear();
    }
    protected override void OnInit()
    {
        base.OnInit();
        _widget = GetComponent<UIWidget>();
    }
    /// <summary>
    /// Unlike ResetVisuals, this leaves the label text as it is.
    /// </summary>
    private void OnDespawned()
    {
        onClick.Clear();
        onLongPress.Clear();
        closeButton.onClick.Clear();
    }
}
