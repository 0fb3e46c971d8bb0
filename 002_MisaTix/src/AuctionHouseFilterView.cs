/*
 * Filter view whose buttons each record one item type or one rarity. Submitting builds a
 * TypeRarityFilter in the shared dialog context and tells the dialog to show the listing.
 * Selections stay on the view between submissions, and a later pick overwrites an earlier one.
 */
using MisaTix.Library.Items;

public class AuctionHouseFilterView : DialogViewBase<AuctionHouseDialogContext>
{
	/// <summary>
	/// The Null values mean nothing has been chosen yet and they block submission.
	/// </summary>
	private ItemRarity _selectedRarity = ItemRarity.NullRarity;

	private ItemType _selectedItemType = ItemType.NullItem;

	public void OnWeaponSelected()
	{
		_selectedItemType = ItemType.Weapon;
	}

	public void OnArmorSelected()
	{
		_selectedItemType = ItemType.Armor;
	}

	public void OnStorageSelected()
	{
		_selectedItemType = ItemType.Storage;
	}

	public void OnEngineSelected()
	{
		_selectedItemType = ItemType.Engine;
	}

	public void OnComputerSelected()
	{
		_selectedItemType = ItemType.Computer;
	}

	public void OnHarvesterSelected()
	{
		_selectedItemType = ItemType.Harvester;
	}

	public void OnSpecialSelected()
	{
		_selectedItemType = ItemType.Special;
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
		// Submit does nothing until both a rarity and a type are chosen; for example, picking
		// Weapon alone keeps this view current and the old filter in place.
		if (_selectedRarity != ItemRarity.NullRarity && _selectedItemType != ItemType.NullItem)
		{
			mDialogContext.filter = new TypeRarityFilter
			{
				rarity = _selectedRarity,
				type = _selectedItemType
			};
			// Switches the dialog to the listing view, which hides this view.
			mDialogContext.dialog.ShowFilteredItemListing();
		}
	}
}
