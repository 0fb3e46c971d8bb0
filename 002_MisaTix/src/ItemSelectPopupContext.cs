/*
 * Holds the state shared by the item select popup's list and detail card: a caller-supplied
 * function that produces the candidate items, the list last fetched from it, and the item the user
 * picked. Reading items fetches the list again, caches it and clears the change flag. hasChanged
 * then compares a fresh fetch with that cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Spellbook.Unity.SBUI;
using MisaTix.Library.Items;

/// <summary>
/// The view context for the item select popup
/// </summary>
public class ItemSelectPopupContext : IItemScrollViewContext, IGeneralScrollViewContext<EquipmentItem>
{
    private bool _hasChanged;
    private System.Func<List<MisaTix.Library.Items.EquipmentItem>> _getItemList;
    private MisaTix.Library.Items.EquipmentItem _selectedItem;
    private List<MisaTix.Library.Items.EquipmentItem> _itemListing;

    public bool hasChanged
    {
        get
        {
            if (getItemList == null)
            {
                return _itemListing == null;
            }
            var itemListing = getItemList();
            // Compares list instances, not contents, so a function that returns the same list
            // object reports no change after that list is edited.
            return _hasChanged || itemListing != _itemListing;
        }
    }
    public IEnumerable<EquipmentItem> items
    {
        get
        {
            _itemListing = getItemList != null ? getItemList() : new List<EquipmentItem>(1);

            _hasChanged = false;
            // NoDrop items are left out of what is shown, while the cached list still holds them.
            return _itemListing.Where(itm => !itm.NoDrop);
        }
    }

    #region Implementation of ISelectListItemContext

    public ItemViewContext viewContext { get; private set; }
    public System.Func<List<EquipmentItem>> getItemList
    {
        get { return _getItemList; }
        set
        {
            _getItemList = value;
            _hasChanged = true;
        }
    }

    #endregion

    public bool selectedItemChanged { get; private set; }

    public EquipmentItem selectedItem
    {
        get { return _selectedItem; }
        set
        {
            _selectedItem = value;
            this.selectedItemChanged = true;
        }
    }

    public void ResetContext()
    {
        _selectedItem = null;
        _getItemList = null;
    }
}
