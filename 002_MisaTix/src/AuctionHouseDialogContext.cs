/*
 * State shared between the auction house dialog and its views: the selected rarity, the item type
 * and the active auction filter.
 */
using MisaTix.Library.Items;

public class AuctionHouseDialogContext : DialogContextBase<AuctionHouseDialog>
{
	public ItemRarity rarity { get; set; }

	public ItemType type { get; set; }

	public IAuctionFilter filter { get; set; }

	public AuctionHouseDialogContext(AuctionHouseDialog dlg)
		: base(dlg)
	{
	}

	public override void Reset()
	{
	}
}
