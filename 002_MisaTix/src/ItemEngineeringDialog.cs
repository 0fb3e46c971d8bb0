/*
 * Switches a dialog between an item listing view and an engineering view for one item. The
 * selected item lives in an ItemEngineeringDialogContext, whose change event is bound in OnAwake
 * to ShowItemEngineeringView, so choosing a non-null item opens the engineering view. ProcessArgs
 * moves the panel to the next unused depth and sets the item. OnHide clears it, restores the depth
 * captured in OnAwake, hides both views and unloads unused assets.
 */
using System;
using System.Collections.Generic;

using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using UnityEngine;

public class ItemEngineeringDialog : DialogBase
{
    public EngineeringItemListingView itemListingView;
    public ItemEngineeringView itemEngineeringView;

    public ItemEngineeringDialogContext dialogContext { get; private set; }

    /// <summary>
    /// Depth captured in OnAwake and restored in OnHide, since ProcessArgs moves the panel to the
    /// next unused depth.
    /// </summary>
    int _initialPanelDepth;

    override protected bool ProcessArgs(object[] args) {
        if (args.Length != 1)
            throw new ArgumentException("Expected args length is 1");

        panelDepth = UIPanel.nextUnusedDepth;

        // Assigning a different non-null item fires the change event, which shows the engineering
        // view.
        dialogContext.selectedInventoryItem = (EquipmentItem)args[0];
        return false;
    }

    public void ShowItemListingView() {
        // Setting null fires no event, so the listing view stays in front. It also makes picking
        // the same item again count as a change.
        dialogContext.selectedInventoryItem = null;
        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, false);
        NGUITools.SetActiveSelf(itemListingView.gameObject, true);
    }

    public void ShowItemEngineeringView() {
        NGUITools.SetActiveSelf(itemListingView.gameObject, false);
        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        ShowItemEngineeringView();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Cleared so that reopening with the same item still counts as a change and fires the
        // event.
        dialogContext.selectedInventoryItem = null;

        Resources.UnloadUnusedAssets();

        panel.depth = _initialPanelDepth;

        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, false);
        NGUITools.SetActiveSelf(itemListingView.gameObject, false);

        Resources.UnloadUnusedAssets();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        _initialPanelDepth = panel.depth;
        dialogContext = new ItemEngineeringDialogContext(panel);
        // The context must exist before this binding, and before ProcessArgs writes to it.
        EventDelegate.Add(dialogContext.onSelectedInventoryItemChanged, ShowItemEngineeringView);
        
        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, false);
        NGUITools.SetActiveSelf(itemListingView.gameObject, false);
    }

    protected override void OnRegisterEventHandlers()
    {
        
    }

    protected override void OnUnRegisterEventHandlers()
    {
        
    }
}

/// <summary>
/// Shared state for the engineering dialog: its panel and the selected inventory item, with
/// listeners told when a new item is chosen.
/// </summary>
public class ItemEngineeringDialogContext
{
    public UIPanel dialogPanel { get; private set; }

    public List<EventDelegate> onSelectedInventoryItemChanged = new List<EventDelegate>();

    EquipmentItem _selectedInventoryItem;
    /// <summary>
    /// Listeners run only when the value actually changes to a non-null item; repeats and null are
    /// silent.
    /// </summary>
    public EquipmentItem selectedInventoryItem {
        get { return _selectedInventoryItem; }
        set { 
            if (_selectedInventoryItem != value) {
                _selectedInventoryItem = value;
                if (_selectedInventoryItem != null)
                    EventDelegate.Execute(onSelectedInventoryItemChanged);
            }
        }
    }

    public ItemEngineeringDialogContext(UIPanel dlgPanel) {
        dialogPanel = dlgPanel;
    }
}
