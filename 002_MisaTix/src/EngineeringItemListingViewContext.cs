/*
 * Data source for the engineering scroll view. It filters the player ship's inventory by the
 * selected item type, leaves out Mission-rarity items, and tracks whether the list needs
 * rebuilding. A selected item is forwarded to the owning dialog context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Items;
using MisaTix.Unity;

public class EngineeringItemListingViewContext : IItemScrollViewContext
{
    private bool _hasChanged;
    private List<EquipmentItem> _items;
    private ItemEngineeringDialogContext _dialogContext;
    private ItemType _itemType = ItemType.Unset;

    public ItemType itemType {
        get { return _itemType; }
        set {
            _itemType = value;
            _hasChanged = true;
        }
    }

    public bool hasChanged {
        get { 
        	// Only a different list reference counts as a change. Items added to or removed from
        	// the same list object do not set the flag.
        	_hasChanged = _hasChanged || ( _items != TibProxy.gameState.MyShip.Inventory );
        	return _hasChanged;
        }
    }
    
    public IEnumerable<EquipmentItem> items {
        get { 
        	// Reading items takes the current list and clears the flag. hasChanged then stays
        	// false until the type or the list reference changes again.
        	_items = TibProxy.gameState.MyShip.Inventory;
        	_hasChanged = false;
            return _items.Where( i => ( i.Rarity != ItemRarity.Mission ) && ( i.Type == itemType ) );
        }
    }

    public ItemViewContext viewContext { get; private set; }
    
    public EngineeringItemListingViewContext( ItemEngineeringDialogContext dlgContext ) {
        _dialogContext = dlgContext;
        _hasChanged = true;
    }
    
    public void SelectItemToEngineer( EquipmentItem item ) {
        _dialogContext.selectedInventoryItem = item;
    }
}
