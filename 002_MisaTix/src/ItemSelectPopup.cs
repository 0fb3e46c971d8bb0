/*
 * Popup that lists items from a supplied function and returns the chosen one through a close
 * callback. The context made in OnAwake is shared with the scroll view, which refreshes after
 * onGetItemList changes. On hide, onClosePopupAction receives context.selectedItem, which is null
 * after cancel, and the action and context are then cleared. basePanelDepth keeps the list one
 * level above the popup panel, and OnDisable restores the starting depth.
 */
using System;
using System.Collections.Generic;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

public class ItemSelectPopup : DialogBase
{
    public ItemSelectPopupItemListingScrollView itemListingScrollView;
    public Spellbook.Unity.SBUI.SBUIButton acceptItemSelection;
    public Spellbook.Unity.SBUI.SBUIButton cancelItemSelection;

    private int _initialPanelDepth;
    private System.Action<EquipmentItem> _onClosePopupAction;

    public ItemSelectPopupContext context { get; private set; }

    /// <summary>
    /// Setting the depth also moves the list above it, e.g. 10 gives the list 11.
    /// </summary>
    public int basePanelDepth
    {
        get { return panel.depth; }
        set
        {
            panel.depth = value;
            itemListingScrollView.panelDepth = panel.depth + 1;
        }
    }

    public Action<EquipmentItem> onClosePopupAction
    {
        get { return _onClosePopupAction; }
        set { _onClosePopupAction = value; }
    }

    /// <summary>
    /// Setting a new source clears the list and refreshes it from that source at once; both
    /// accessors need the context made in OnAwake.
    /// </summary>
    public Func<List<EquipmentItem>> onGetItemList
    {
        get { return context.getItemList; }
        set
        {
            itemListingScrollView.Clear();
            context.getItemList = value;
            itemListingScrollView.RefreshView();
        }
    }

    public void OnAcceptItemSelectionClicked()
    {
        Hide();
    }

    public void OnCancelItemSelectionClicked()
    {
        context.selectedItem = null;
        Hide();
    }

    #region DialogBase Implementation

    protected override void OnRegisterEventHandlers()
    {
    }

    protected override void OnUnRegisterEventHandlers()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();
        
        itemListingScrollView.panelDepth = panel.depth + 1;
        itemListingScrollView.Clear();
        itemListingScrollView.RefreshView();
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (onClosePopupAction != null)
        {
            onClosePopupAction.Invoke(context.selectedItem);
        }

        onClosePopupAction = null;
        context.ResetContext();
    }

    #endregion

    #region MonoBehaviour Implementation

    protected override void OnAwake()
    {
        context = new ItemSelectPopupContext();
        itemListingScrollView.context = context;
        _initialPanelDepth = panel.depth;
    }

    private void OnDisable()
    {
        basePanelDepth = _initialPanelDepth;
    }

    #endregion
}
