/*
 * Shows a ship's equipped items, its inventory or the player's bank in one scroll view, and
 * forwards actions on the selected cell to the game state or to another dialog. Opening the dialog
 * takes a Ship and an int filter, from which ProcessArgs picks an action context, and OnShow turns
 * on the matching filter toggle. While the dialog is open and has a ship, Update rebuilds the item
 * list every frame from that context, refreshes ship stats and slot labels, and hands list and
 * context to the scroll view. The Self or Other variant of each context depends on whether the
 * ship is the player's own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class ItemManagementDialog : DialogBase
{
    public enum DisplayMode
    {
        EquippedItems,
        Inventory,
    };

    public UIToggle equippedFilterToggle;
    public UIToggle inventoryFilterToggle;
    public UIToggle bankFilterToggle;

    public UILabel titleLabel;
    public UILabel equipmentPointsLabel;
    public UILabel inventorySlotsLabel;
    public UILabel bankSlotsLabel;

    public ShipStats shipStats;

    public GeneralEquipmentItemScrollView itemScrollView;

    /// <summary>
    /// Reused every frame; each Update* method clears it before refilling it.
    /// </summary>
    private readonly List<EquipmentItem> _currentItemList = new List<EquipmentItem>(50);
    private Ship _ship;
    /// <summary>
    /// Decides which items Update lists and is passed to the scroll view with them; the Update*
    /// methods rewrite it each frame.
    /// </summary>
    private EquipmentItemActionContext _currentItemActionContext;
    /// <summary>
    /// Set in OnHide so Update stops rebuilding while the dialog closes; OnShow clears it again.
    /// </summary>
    private bool _isClosing;

    protected override bool ProcessArgs(params object[] args)
    {
        if (args.Length != 2)
        {
            throw new ArgumentException("Expected args length is 2.");
        }

        // args[0] must be a Ship and args[1] a boxed int, or the casts throw. Filter 0 selects
        // equipped items and any other value selects the inventory; the bank is never chosen here.
        var filter = (int)args[1];
        _ship = (Ship)args[0];

        if (filter == 0)
        {
            _currentItemActionContext = TibProxy.gameState.MyShip == _ship
                ? EquipmentItemActionContext.EquippedSelf
                : EquipmentItemActionContext.EquippedOther;
        }
        else
            _currentItemActionContext = TibProxy.gameState.MyShip == _ship
                ? EquipmentItemActionContext.InventorySelf
                : EquipmentItemActionContext.InventoryOther;

        return true;
    }

    public void EquipSelectedItem()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            // Each action handler reads the item from the selected cell's
            // GeneralEquipmentItemCell. It does nothing when there is no selection, no cell
            // component or no item.
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                TibProxy.gameState.DoItemEquip(item.item);
            }
        }
    }

    public void UnEquipSelectedItem()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                TibProxy.gameState.DoItemUnequip(item.item);
            }
        }
    }

    public void SelectedItemToBank()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                TibProxy.gameState.DoItemToBank(item.item);
            }
        }
    }

    public void SelectedItemFromBank()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                TibProxy.gameState.DoItemFromBank(item.item);
            }
        }
    }

    public void SelectedItemToAuction()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                // Auction and upgrade open another dialog with the item as its only argument,
                // which is the single argument ItemEngineeringDialog.ProcessArgs requires.
                DialogManager.ShowDialog<CreateAuctionDialog>(item.item);
            }
        }
    }

    public void JettisonSelectedItem()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                TibProxy.gameState.DoItemJettison(item.item);
            }
        }
    }

    public void UpgradeSelectedItem()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                DialogManager.ShowDialog<ItemEngineeringDialog>(item.item);
            }
        }
    }

    public void ScrapSelectedItem()
    {
        if (itemScrollView.selectedGameObject != null)
        {
            var item = itemScrollView.selectedGameObject.GetComponent<GeneralEquipmentItemCell>();
            if (item != null && item.item != null)
            {
                // Scrapping is a sale to the starport in the game state's local data.
                TibProxy.gameState.DoItemSell(TibProxy.gameState.Local.StarPort, item.item);
            }
        }
    }

    public void OnItemFilterChanged()
    {
        // Calls made while the current toggle is off are ignored, so only the newly chosen filter
        // changes the context.
        if (UIToggle.current != null && UIToggle.current.value)
        {
            if (UIToggle.current == equippedFilterToggle && UIToggle.current.value)
            {
                // The Self variant is set even when another ship is shown; the next Update rebuild
                // replaces it with the variant for that ship.
                _currentItemActionContext = EquipmentItemActionContext.EquippedSelf;
            }
            else if (UIToggle.current == inventoryFilterToggle && UIToggle.current.value)
            {
                _currentItemActionContext = EquipmentItemActionContext.InventorySelf;
            }
            else if (UIToggle.current == bankFilterToggle && UIToggle.current.value)
            {
                _currentItemActionContext = EquipmentItemActionContext.Bank;
            }
        }
    }

    protected override void OnRegisterEventHandlers()
    {
    }

    protected override void OnUnRegisterEventHandlers()
    {
    }

    protected override void OnShow()
    {
        _isClosing = false;

        shipStats.UpdateVisuals(_ship);

        titleLabel.text = string.Format("{0}'s {1}", _ship.Title, _ship.Class);
        // The bank filter is offered only for the player's own ship.
        NGUITools.SetActiveSelf(bankFilterToggle.gameObject, TibProxy.gameState.MyShip == _ship);

        switch (_currentItemActionContext)
        {
            // A Bank context shows its toggle even if the line above hid it.
            case EquipmentItemActionContext.Bank:
                NGUITools.SetActiveSelf(bankFilterToggle.gameObject, true);
                bankFilterToggle.value = true;
                break;
            case EquipmentItemActionContext.InventorySelf:
            case EquipmentItemActionContext.InventoryOther:
                inventoryFilterToggle.value = true;
                break;
            case EquipmentItemActionContext.EquippedSelf:
            case EquipmentItemActionContext.EquippedOther:
                equippedFilterToggle.value = true;
                break;
            default:
                equippedFilterToggle.value = true;
                break;
        }
    }

    [ContextMenu("Dump CurrentItemList")]
    public void DumpItemList()
    {
        foreach (EquipmentItem item in _currentItemList)
        {
            this.LogD(string.Format(
                "{0} - {1}:Equipped - {2}",
                item.LongName,
                item.Type,
                TibProxy.gameState.MyShip.GetEquippedItem(item.Type)));
        }
    }

    protected override void OnHide()
    {
        // Clearing _ship and setting _isClosing each stop Update from repopulating the view after
        // close.
        _isClosing = true;
        _currentItemList.Clear();
        itemScrollView.ClearData();
        _ship = null;
        equipmentPointsLabel.text = string.Empty;
        inventorySlotsLabel.text = string.Empty;
        bankSlotsLabel.text = string.Empty;
        // Resets the filter so a later open starts from equipped items unless OnShow picks
        // another.
        equippedFilterToggle.value = true;
    }

    private void UpdateInventoryItems()
    {
        _currentItemList.Clear();
        if (_ship != null)
        {
            _currentItemList.AddRange(_ship.Inventory);

            _currentItemActionContext = _ship == TibProxy.gameState.MyShip
                ? EquipmentItemActionContext.InventorySelf
                : EquipmentItemActionContext.InventoryOther;
        }
    }

    private void UpdateBankItems()
    {
        _currentItemList.Clear();
        // Bank items come from the game state, not from _ship. Without a bank the list stays empty
        // and the context is left unchanged.
        if (TibProxy.gameState != null && TibProxy.gameState.Bank != null)
        {
            _currentItemList.AddRange(TibProxy.gameState.Bank.Items);
            _currentItemActionContext = EquipmentItemActionContext.Bank;
        }
    }

    private void UpdateEquippedItems()
    {
        _currentItemList.Clear();
        if (_ship != null)
        {
            EquipmentItem engine = _ship.GetEquippedItem(ItemType.ENGINE);
            EquipmentItem weapon = _ship.GetEquippedItem(ItemType.WEAPON);
            EquipmentItem computer = _ship.GetEquippedItem(ItemType.COMPUTER);
            EquipmentItem armor = _ship.GetEquippedItem(ItemType.ARMOR);
            EquipmentItem harvester = _ship.GetEquippedItem(ItemType.HARVESTER);
            EquipmentItem storage = _ship.GetEquippedItem(ItemType.STORAGE);
            EquipmentItem special = _ship.GetEquippedItem(ItemType.SPECIAL);

            // Slots are added in a fixed order (engine, weapon, computer, armor, harvester,
            // storage, special) and empty slots are skipped, so the list holds zero to seven
            // items.
            if (engine != null)
                _currentItemList.Add(engine);
            if (weapon != null)
                _currentItemList.Add(weapon);
            if (computer != null)
                _currentItemList.Add(computer);
            if (armor != null)
                _currentItemList.Add(armor);
            if (harvester != null)
                _currentItemList.Add(harvester);
            if (storage != null)
                _currentItemList.Add(storage);
            if (special != null)
                _currentItemList.Add(special);

            _currentItemActionContext = _ship == TibProxy.gameState.MyShip
                ? EquipmentItemActionContext.EquippedSelf
                : EquipmentItemActionContext.EquippedOther;
        }
    }

    private void UpdateFilterLabels()
    {
        if (_ship != null)
        {
            // For example, a ship using 12 of 20 points reads "12 of 20 EquipPoints".
            equipmentPointsLabel.text = string.Format("{0} of {1} EquipPoints", _ship.UsedEP, _ship.MaxEP);

            // Caps come from gameState.Buyables and bank counts from the game state's bank, so
            // totals appear only for the player's own ship. For other ships the bank label keeps
            // its previous text, which OnHide blanks.
            if (TibProxy.gameState.MyShip == _ship)
            {
                inventorySlotsLabel.text = string.Format("{0} of {1} Inventory Slots",
                                                          _ship.Inventory.Count,
                                                          TibProxy.gameState.Buyables.InventoryCap);

                bankSlotsLabel.text = string.Format("{0} of {1} Bank Slots",
                                                     TibProxy.gameState.Bank.ItemCount,
                                                     TibProxy.gameState.Buyables.BankCap);
            }
            else
            {
                inventorySlotsLabel.text = string.Format("{0} Items", _ship.Inventory.Count);
            }
        }
    }

    void Update()
    {
        // Runs every frame while a ship is set, so contents, stats and labels follow inventory
        // changes without event handlers.
        if (!_isClosing && _ship != null)
        {
            shipStats.UpdateVisuals(_ship);
            switch (_currentItemActionContext)
            {
                case EquipmentItemActionContext.InventorySelf:
                case EquipmentItemActionContext.InventoryOther:
                    UpdateInventoryItems();
                    break;
                case EquipmentItemActionContext.EquippedSelf:
                case EquipmentItemActionContext.EquippedOther:
                    UpdateEquippedItems();
                    break;
                case EquipmentItemActionContext.Bank:
                    UpdateBankItems();
                    break;
                // Any other context falls back to the inventory list.
                default:
                    UpdateInventoryItems();
                    break;
            }

            UpdateFilterLabels();

            // Passes the list with the context that the chosen Update* method has just set.
            itemScrollView.SetData(_currentItemList, _currentItemActionContext);
        }
    }
}
