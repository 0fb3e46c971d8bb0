/*
 * Hosts the item engineering dialog, which switches between a listing view and an engineering view
 * for one equipment item. Opening the dialog takes exactly one argument, the item, which is stored
 * in a shared ItemEngineeringDialogContext that the child views read. OnAwake subscribes
 * ShowItemEngineeringView to the context's change list, so assigning a different non-null item
 * brings up the engineering view. Hiding clears the item, restores the panel depth recorded at
 * wake and deactivates both views.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MisaTix.Library.Items;
using MisaTix.Unity.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ItemEngineeringDialog : DialogBase
{
    public EngineeringItemListingView itemListingView;
    public ItemEngineeringView itemEngineeringView;
    public ItemEngineeringDialogContext dialogContext { get; private set; }

    private int _initialPanelDepth;

    protected override bool ProcessArgs(params object[] args)
    {
        if (args.Length != 1)
        {
            throw new ArgumentException("Expected args length is 1");
        }

        // Takes the next unused NGUI panel depth so this dialog draws above panels already open.
        panelDepth = UIPanel.nextUnusedDepth;
        // The cast throws if the single argument is not an EquipmentItem.
        dialogContext.selectedInventoryItem = (EquipmentItem)args[0];

        return false;
    }

    public void ShowItemListingView()
    {
        // Setting null raises no change event, so clearing here does not bounce straight back to
        // the engineering view.
        dialogContext.selectedInventoryItem = null;
        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, false);
        NGUITools.SetActiveSelf(itemListingView.gameObject, true);
    }

    public void ShowItemEngineeringView()
    {
        NGUITools.SetActiveSelf(itemListingView.gameObject, false);
        NGUITools.SetActiveSelf(itemEngineeringView.gameObject, true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The engineering view opens first, showing the item passed to ProcessArgs.
        ShowItemEngineeringView();
    }

    protected override void OnHide()
    {
        base.OnHide();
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
        // Recorded once at wake; OnHide writes it back to panel.depth on every hide.
        _initialPanelDepth = panel.depth;
        dialogContext = new ItemEngineeringDialogContext(panel);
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

public class ItemEngineeringDialogContext
{
    public UIPanel dialogPanel { get; private set; }

    private EquipmentItem _selectedInventoryItem;
    public EquipmentItem selectedInventoryItem
    {
        get { return _selectedInventoryItem; }
        set
        {
            // Notifies only when the value changes to a different non-null item. Reassigning the
            // same item, or setting null, notifies no one.
            if (_selectedInventoryItem != value)
            {
                _selectedInventoryItem = value;
                if (_selectedInventoryItem != null)
                {
                    EventDelegate.Execute(onSelectedInventoryItemChanged);
                }
            }
        }
    }

    public List<EventDelegate> onSelectedInventoryItemChanged = new List<EventDelegate>();

    public ItemEngineeringDialogContext(UIPanel dlgPanel)
    {
        dialogPanel = dlgPanel;
    }
}
