/*
 * Drives the engineering panel for the item held in the parent dialog's shared context. For the
 * six preview kinds, tab handlers call ShowEngineeringResults, which records the pending type,
 * shows the predicted upgraded item and its cost, and reveals the execute button.
 * ExecuteEngineering then sends that pending type to the game state and closes the dialog.
 * Deconstruct and unbind skip the preview and send their request at once. The view finds its
 * dialog on first enable, listens for inventory changes while enabled, and closes the dialog when
 * the selected item leaves the player's ship inventory.
 */
using System;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

public class ItemEngineeringView : MonoBehaviour
{
    public SBUIButton execute;

    public SBUITab rankUp;
    public SBUITab rankDown;
    public SBUITab classUp;
    public SBUITab classDown;
    public SBUITab augmentRarity;
    public SBUITab repair;

    public GameObject overlay;

    public GameObject engineeringCostRoot;
    public UILabel engineeringCostLabel;

    public ItemEngineeringViewItemCard currentItemCard;
    public ItemEngineeringViewItemCard engineeredItemCard;

    private ItemEngineeringDialogContext _dialogContext;
    /// <summary>
    /// Written by ShowEngineeringResults and read by ExecuteEngineering; CancelEngineering resets
    /// it to NULL.
    /// </summary>
    private EngineeringType _pendingEngineeringType;
    private ItemEngineeringDialog _dialog;
    private bool _isInitialized;


    public void ShowRankUpResults()
    {
        ShowEngineeringResults(EngineeringType.RANK_UP);
    }

    public void ShowRankDownResults()
    {
        ShowEngineeringResults(EngineeringType.RANK_DOWN);
    }

    public void ShowClassUpResults()
    {
        ShowEngineeringResults(EngineeringType.CLASS_UP);
    }

    public void ShowClassDownResults()
    {
        ShowEngineeringResults(EngineeringType.CLASS_DOWN);
    }

    public void ShowRarityResults()
    {
        ShowEngineeringResults(EngineeringType.RARITY);
    }

    public void ShowRepairResults()
    {
        ShowEngineeringResults(EngineeringType.REPAIR);
    }

    public void ShowItemDetails()
    {
        if (_dialogContext.selectedInventoryItem != null)
        {
            DialogManager.ShowDialog<ItemDetailsPopup>(_dialogContext.selectedInventoryItem);
        }
    }

    public void RequestDeconstruct()
    {
        ShowEngineeringResults(EngineeringType.DECONSTRUCT);
    }

    public void ExecuteEngineering()
    {
        // Sends whichever type was last previewed; after CancelEngineering that is
        // EngineeringType.NULL.
        TibProxy.gameState.DoItemEngineer(_pendingEngineeringType, _dialogContext.selectedInventoryItem);
        _dialog.Hide();
    }

    public void CancelEngineering()
    {
        _pendingEngineeringType = EngineeringType.NULL;
    }

    public void RequistUnbind()
    {
        ShowEngineeringResults(EngineeringType.UNBIND);
    }

    private void ShowEngineeringResults(EngineeringType engineeringType)
    {
        // Recorded for every type, including deconstruct and unbind, which are also sent
        // immediately below.
        _pendingEngineeringType = engineeringType;
        switch (engineeringType)
        {
            case EngineeringType.REPAIR:
            case EngineeringType.RANK_UP:
            case EngineeringType.RANK_DOWN:
            case EngineeringType.CLASS_UP:
            case EngineeringType.CLASS_DOWN:
            case EngineeringType.RARITY:
                EquipmentItem upgradeItem = _dialogContext.selectedInventoryItem.GetUpgrade(engineeringType);
                // The custom pattern groups digits with the culture's separator, so a cost of
                // 1234567 shows as "1,234,567 BlackDollars". The # placeholders print nothing for
                // a cost of zero.
                engineeringCostLabel.text = String.Format(
                    "{0:###,###,###} BlackDollars",
                    _dialogContext.selectedInventoryItem.GetEngineeringCost(engineeringType));
                NGUITools.SetActiveSelf(engineeringCostRoot, true);
                NGUITools.SetActiveSelf(execute.gameObject, true);
                engineeredItemCard.Show(upgradeItem);
                break;
            case EngineeringType.DECONSTRUCT:
                // There is no confirmation step here: the request goes out straight away, and the
                // cost line and execute button are hidden.
                NGUITools.SetActiveSelf(engineeringCostRoot, false);
                NGUITools.SetActiveSelf(execute.gameObject, false);
                TibProxy.gameState.DoItemEngineer(EngineeringType.DECONSTRUCT, _dialogContext.selectedInventoryItem);
                break;
            case EngineeringType.UNBIND:
                NGUITools.SetActiveSelf(engineeringCostRoot, false);
                NGUITools.SetActiveSelf(execute.gameObject, false);
                TibProxy.gameState.DoItemEngineer(EngineeringType.UNBIND, _dialogContext.selectedInventoryItem);
                break;
        }
    }

    private void ResetButtonToggleStates()
    {
        ResetButtonToggleHack(rankUp);
        ResetButtonToggleHack(rankDown);
        ResetButtonToggleHack(classUp);
        ResetButtonToggleHack(classDown);
        ResetButtonToggleHack(augmentRarity);
        ResetButtonToggleHack(repair);
        NGUITools.SetActiveSelf(engineeringCostRoot, false);
        NGUITools.SetActiveSelf(execute.gameObject, false);
    }

    private void ResetButtonToggleHack(SBUITab btn)
    {
        // Only selected tabs are changed. optionCanBeNone is enabled just for the deselect so the
        // toggle group accepts having no option on, then switched back.
        if (btn.isSelected)
        {
            UIToggle toggle = btn.GetComponent<UIToggle>();
            toggle.optionCanBeNone = true;
            btn.isSelected = false;
            toggle.optionCanBeNone = false;
        }
    }

    public void UpdateContent()
    {
        // Null until TryInitialize has found the dialog context.
        if (_dialogContext != null)
        {
            if (_dialogContext.selectedInventoryItem != null)
            {
                currentItemCard.Show(_dialogContext.selectedInventoryItem);
            }
            else
            {
                currentItemCard.Hide();
                engineeredItemCard.Hide();
            }
        }
    }

    private void TibProxy_onInventoryChangedEvent(object sender, InventoryChangedEventArgs e)
    {
        // Inventory changes for any other ship are ignored.
        if (e.Source == TibProxy.gameState.MyShip)
        {
            NGUITools.SetActiveSelf(overlay, false);
            // If the selected item is no longer in the inventory, the selection is cleared (null
            // raises no change event), both cards hide and the dialog closes.
            if (!e.State.MyShip.Inventory.Contains(_dialogContext.selectedInventoryItem))
            {
                _dialogContext.selectedInventoryItem = null;
                this.currentItemCard.Hide();
                this.engineeredItemCard.Hide();
                _dialog.Hide();
            }
        }
    }

    private void TryInitialize()
    {
        _dialog = NGUITools.FindInParents<ItemEngineeringDialog>(gameObject);
        // Depends on the dialog's OnAwake having created the context; if it has not,
        // initialization is retried on the next enable.
        if (_dialog != null && _dialog.dialogContext != null)
        {
            _dialogContext = _dialog.dialogContext;
            NGUITools.SetActiveSelf(overlay, false);
            currentItemCard.Hide();
            engineeredItemCard.Hide();
            // Removing before adding keeps exactly one subscription even when this runs more than
            // once.
            TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;
            TibProxy.Instance.onInventoryChangedEvent += TibProxy_onInventoryChangedEvent;
            _isInitialized = true;
        }
    }

    private void OnEnable()
    {
        if (!_isInitialized)
        {
            TryInitialize();
        }

        if (_isInitialized)
        {
            // OnDisable unsubscribes, so every enable subscribes again, with the same
            // remove-then-add guard against duplicates.
            TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;
            TibProxy.Instance.onInventoryChangedEvent += TibProxy_onInventoryChangedEvent;
            engineeringCostLabel.text = string.Empty;
            NGUITools.SetActiveSelf(overlay, false);
            NGUITools.SetActiveSelf(engineeringCostRoot, false);
            NGUITools.SetActiveSelf(execute.gameObject, false);
            UpdateContent();
        }
    }

    private void OnDisable()
    {
        TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;
        NGUITools.SetActiveSelf(overlay, false);
        this.currentItemCard.Hide();
        this.engineeredItemCard.Hide();
        // Leaves every tab deselected and the cost and execute controls hidden for the next
        // enable.
        ResetButtonToggleStates();
    }
}
