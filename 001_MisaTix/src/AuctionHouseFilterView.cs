/*
 * Filter view whose button handlers each record one item type or one rarity choice. Submitting
 * turns the pair into a TypeRarityFilter on the dialog context and switches the dialog to the
 * listing.
 */
using MisaTix.Library.Items;
using UnityEngine;

public class AuctionHouseFilterView : DialogViewBase<AuctionHouseDialogContext>
{
    /// <summary>
    /// Choices persist on this component between submits, so a later query can change just one of
    /// them.
    /// </summary>
    private ItemRarity _selectedRarity;

    private ItemType _selectedItemType;
    

    public void OnWeaponSelected()
    {
        _selectedItemType = ItemType.WEAPON;
    }

    public void OnArmorSelected()
    {
        _selectedItemType = ItemType.ARMOR;
    }

    public void OnStorageSelected()
    {
        _selectedItemType = ItemType.STORAGE;
        
    }

    public void OnEngineSelected()
    {
        _selectedItemType = ItemType.ENGINE;
    }

    public void OnComputerSelected()
    {
        _selectedItemType = ItemType.COMPUTER;
    }

    public void OnHarvesterSelected()
    {
        _selectedItemType = ItemType.HARVESTER;
    }

    public void OnSpecialSelected()
    {
        _selectedItemType = ItemType.SPECIAL;
        
    }

    public void OnUncommonSelected()
    {
        _selectedRarity = ItemRarity.UNCOMMON;
    }

    public void OnRareSelected()
    {
        _selectedRarity = ItemRarity.RARE;
    }

    public void OnUltraRareSelected()
    {
        _selectedRarity = ItemRarity.ULTRA_RARE;
    }

    public void OnLegendarySelected()
    {
        _selectedRarity = ItemRarity.LEGENDARY;
    }

    public void OnPrecursorSelected()
    {
        _selectedRarity = ItemRarity.PRECURSOR;
    }

    public void OnUltimateSelected()
    {
        _selectedRarity = ItemRarity.ULTIMATE;
    }

    public void OnSubmitRarityTypeQuery()
    {
        // Both choices are required: if either is still NULL, submit does nothing and the filter
        // view stays up.
        if (_selectedRarity != ItemRarity.NULL && _selectedItemType != ItemType.NULL)
        {
            // Choosing Armor then Rare and submitting yields a filter with type ARMOR and rarity
            // RARE; the context's own rarity and type properties are left untouched.
            mDialogContext.filter = new TypeRarityFilter {rarity = _selectedRarity, type = _selectedItemType};
            mDialogContext.dialog.ShowFilteredItemListing();
        }
    }
}
