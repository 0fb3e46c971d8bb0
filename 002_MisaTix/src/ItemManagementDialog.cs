/*
 * Lists a ship's items as equipped, inventory or bank, and lets the player act on the selected
 * one. ProcessArgs takes the ship and a starting DisplayMode and sets an action context that
 * records both the view and whether the ship is the player's own. While the dialog is open, Update
 * rebuilds the list every frame from the source that context names and passes it, with the
 * context, to the scroll view; the filter toggles switch the context. Each action method takes the
 * item from the selected cell and hands it to the game state or to another dialog.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

public class ItemManagementDialog : DialogBase
{
    /// <summary>
    /// Starting view, passed as the second dialog argument.
    /// </summary>
    public enum DisplayMode
    {
        EquippedItems = 0,
        Inventory = 1
    }

    // ui members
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
    /// Buffer refilled each frame by the Update*Items methods; 50 is only the starting capacity.
    /// </summary>
    private readonly List<EquipmentItem> _currentItemList = new List<EquipmentItem>(50);
    private Ship _ship;
    /// <summary>
    /// Picks the list source in Update and goes to the scroll view with the list; each refill
    /// recomputes its Self or Other half against the player's ship.
    /// </summary>
    private EquipmentItemActionContext _currentItemActionContext;
    /// <summary>
    /// Set in OnHide so Update stops refilling after the dialog closes; OnShow clears it.
    /// </summary>
    private bool _isClosing;
    
    /// <summary>
    /// Expects exactly a Ship then a DisplayMode. Any other count throws ArgumentException, and
    /// wrong element types make the casts throw InvalidCastException. The ship is compared by
    /// reference with the player's ship, e.g. another player's ship in Inventory mode gives
    /// InventoryOther.
    /// </summary>
    protected override bool ProcessArgs(object[] args)
    {
        if (args.Length != 2)
        {
            throw new System.ArgumentException("Expected args length is 2.");
        }

        var displayModeParam = (DisplayMode)args[1];
        _ship = (Ship)args[0];

        // if _ship equals the player ship then enable the stuff. if its another players ship, disable that stuff
        if (displayModeParam == DisplayMode.EquippedItems)
        {
            _currentItemActionContext = TibProxy.gameState.MyShip == _ship ?
                EquipmentItemActionContext.EquippedSelf : EquipmentItemActionContext.EquippedOther;
        }
        else
        {
            _currentItemActionContext = TibProxy.gameState.MyShip == _ship ?
                EquipmentItemActionContext.InventorySelf : EquipmentItemActionContext.InventoryOther;
        }

        return true;
    }

    /// <summary>
    /// Returns when nothing is selected, the selected object has no GeneralEquipmentItemCell or the
    /// cell has no item; the other Selected* methods below use the same guard before acting.
    /// </summary>
    public void EquipSelectedItem()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemEquip(gearItemCell.item);
    }

    /// <summary>
    /// Asks the game state to unequip the item.
    /// </summary>
    public void UnEquipSelectedItem()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemUnequip(gearItemCell.item);
    }

    /// <summary>
    /// Asks the game state to move the item into the bank.
    /// </summary>
    public void SelectedItemToBank()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemToBank(gearItemCell.item);
    }

    /// <summary>
    /// Asks the game state to move the item out of the bank.
    /// </summary>
    public void SelectedItemFromBank()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemFromBank(gearItemCell.item);
    }

    /// <summary>
    /// Opens CreateAuctionDialog with the item as its argument, rather than acting directly.
    /// </summary>
    public void SelectedItemToAuction()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        DialogManager.ShowDialog<CreateAuctionDialog>(gearItemCell.item);
    }

    public void JettisonSelectedItem()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemJettison(gearItemCell.item);
    }

    /// <summary>
    /// Opens ItemEngineeringDialog with the item as its argument.
    /// </summary>
    public void UpgradeSelectedItem()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        DialogManager.ShowDialog<ItemEngineeringDialog>(gearItemCell.item);
    }

    /// <summary>
    /// Sells the item at the local starport held by the game state.
    /// </summary>
    public void ScrapSelectedItem()
    {
        if (itemScrollView.selectedGameObject == null)
        {
            return;
        }

        var item = itemScrollView.selectedGameObject;
        if (item == null)
        {
            return;
        }

        var gearItemCell = item.GetComponent<GeneralEquipmentItemCell>();
        if (gearItemCell == null || gearItemCell.item == null)
        {
            return;
        }

        TibProxy.gameState.DoItemSell(TibProxy.gameState.Local.StarPort, gearItemCell.item);
    }

    /// <summary>
    /// Acts only for the toggle being switched on, since turning one on in a group also fires the
    /// one turning off. The Self contexts set here become Self or Other on the next refill in
    /// Update, which compares the ship with the player's.
    /// </summary>
    public void OnItemFilterChanged()
    {
        if (UIToggle.current == null)
        {
            return;
        }

        if (!UIToggle.current.value)
        {
            return;
        }

        if (UIToggle.current == equippedFilterToggle && UIToggle.current.value)
        {
            _currentItemActionContext = EquipmentItemActionContext.EquippedSelf;
            return;
        }

        if (UIToggle.current == inventoryFilterToggle && UIToggle.current.value)
        {
            _currentItemActionContext = EquipmentItemActionContext.InventorySelf;
            return;
        }

        if (UIToggle.current == bankFilterToggle && UIToggle.current.value)
        {
            _currentItemActionContext = EquipmentItemActionContext.Bank;
        }
    }

    /// <summary>
    /// No events are subscribed; Update polls the data every frame instead.
    /// </summary>
    protected override void OnRegisterEventHandlers() { }

    protected override void OnUnRegisterEventHandlers() { }

    /// <summary>
    /// The bank toggle is visible only for the player's own ship, unless the context is already
    /// Bank. Setting a toggle value here selects the filter that matches the context.
    /// </summary>
    protected override void OnShow()
    {
        _isClosing = false;
        shipStats.UpdateVisuals(_ship);
        titleLabel.text = string.Format("{0}'s {1}", _ship.Title, _ship.Class);
        NGUITools.SetActiveSelf(bankFilterToggle.gameObject, TibProxy.gameState.MyShip == _ship);
        switch (_currentItemActionContext)
        {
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

    /// <summary>
    /// Listed in the component's context menu in the Unity editor; logs each listed item beside the
    /// player's ship's equipped item of the same type.
    /// </summary>
    [ContextMenu("Dump CurrentItemList")]
    public void DumpItemList()
    {
        foreach (var invItem in _currentItemList)
        {
            this.LogD(string.Format("{0} - {1}:Equipped - {2}",
                invItem.LongName,
                invItem.Type,
                TibProxy.gameState.MyShip.GetEquippedItem(invItem.Type)));
        }
    }

    /// <summary>
    /// Flags closing first so Update stops rebuilding, then empties the list, scroll view and
    /// labels and resets the filter to equipped.
    /// </summary>
    protected override void OnHide()
    {
        _isClosing = true;
        _currentItemList.Clear();
        itemScrollView.ClearData();
        _ship = null;

        equipmentPointsLabel.text = string.Empty;
        inventorySlotsLabel.text = string.Empty;
        bankSlotsLabel.text = string.Empty;
        equippedFilterToggle.value = true;
    }

    /// <summary>
    /// Copies the ship's inventory and resets the context to InventorySelf or InventoryOther by
    /// comparing the ship with the player's.
    /// </summary>
    private void UpdateInventoryItems()
    {
        _currentItemList.Clear();
        if (_ship != null)
        {
            _currentItemList.AddRange(_ship.Inventory);
            _currentItemActionContext = _ship == TibProxy.gameState.MyShip ?
                EquipmentItemActionContext.InventorySelf : EquipmentItemActionContext.InventoryOther;
        }
    }

    /// <summary>
    /// The bank is read from the game state, not from _ship; without it the list stays empty and
    /// the context is left unchanged.
    /// </summary>
    private void UpdateBankItems()
    {
        _currentItemList.Clear();
        if (TibProxy.gameState != null && TibProxy.gameState.Bank != null)
        {
            _currentItemList.AddRange(TibProxy.gameState.Bank.Items);
            _currentItemActionContext = EquipmentItemActionContext.Bank;
        }
    }

    /// <summary>
    /// Adds equipped items in a fixed slot order and skips empty slots, so a ship with only an
    /// engine and a shield gives engine, then shield.
    /// </summary>
    private void UpdateEquippedItems()
    {
        _currentItemList.Clear();
        if (_ship != null)
        {
            var primary = _ship.GetEquippedItem(ItemType.PrimaryWeapon);
            var secondary = _ship.GetEquippedItem(ItemType.SecondaryWeapon);
            var engine = _ship.GetEquippedItem(ItemType.Engine);
            var generator = _ship.GetEquippedItem(ItemType.Generator);
            var shield = _ship.GetEquippedItem(ItemType.Shield);
            var scanner = _ship.GetEquippedItem(ItemType.Scanner);
            var personal = _ship.GetEquippedItem(ItemType.Personal);
            if (primary != null)
            {
                _currentItemList.Add(primary);
            }

            if (secondary != null)
            {
                _currentItemList.Add(secondary);
            }

            if (engine != null)
            {
                _currentItemList.Add(engine);
            }

            if (generator != null)
            {
                _currentItemList.Add(generator);
            }

            if (shield != null)
            {
                _currentItemList.Add(shield);
            }

            if (scanner != null)
            {
                _currentItemList.Add(scanner);
            }

            if (personal != null)
            {
                _currentItemList.Add(personal);
            }

            _currentItemActionContext = _ship == TibProxy.gameState.MyShip ?
                EquipmentItemActionContext.EquippedSelf : EquipmentItemActionContext.EquippedOther;
        }
    }

    /// <summary>
    /// For the player's ship, 3 items against a cap of 20 reads 3 of 20 Inventory Slots; for
    /// another ship it reads 3 Items and the bank label is untouched. Without a bank, the bank
    /// label keeps its last text.
    /// </summary>
    private void UpdateFilterLabels()
    {
        if (_ship != null)
        {
            equipmentPointsLabel.text = string.Format("{0} of {1} EquipPoints", _ship.UsedEP, _ship.MaxEP);
            if (TibProxy.gameState.MyShip == _ship)
            {
                inventorySlotsLabel.text = string.Format(
                    "{0} of {1} Inventory Slots",
                    _ship.Inventory.Count,
                    TibProxy.gameState.Buyables.InventoryCap);
                if (TibProxy.gameState.Bank != null)
                {
                    bankSlotsLabel.text = string.Format(
                        "{0} of {1} Bank Slots",
                        TibProxy.gameState.Bank.ItemCount,
                        TibProxy.gameState.Buyables.BankCap);
                }
            }
            else
            {
                inventorySlotsLabel.text = string.Format("{0} Items", _ship.Inventory.Count);
            }
        }
    }

    /// <summary>
    /// Each frame while open it refreshes the stats, refills the list from the context's source,
    /// updates the labels and pushes the list to the scroll view; an unknown context falls back to
    /// inventory.
    /// </summary>
    private void Update()
    {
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
                default:
                    UpdateInventoryItems();
                    break;
            }

            UpdateFilterLabels();
            itemScrollView.SetData(_currentItemList, _currentItemActionContext);
        }
    }
}
