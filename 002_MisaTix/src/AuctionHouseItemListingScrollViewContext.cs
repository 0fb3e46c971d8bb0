using System.Collections.Generic;
using System.Linq;
using MisaTix.Library.Client;
using MisaTix.Unity;

/// <summary>
/// The auctions the auction house dialog's current filter picks from the game state. It reports a
/// change when the filter is replaced or the picked auctions (or their order) differ from the ones
/// last read through items.
/// </summary>
public class AuctionHouseItemListingScrollViewContext : IGeneralScrollViewContext<ClientAuction>
{
    private readonly AuctionHouseDialogContext _dialogContext;
    private IAuctionFilter _lastFilter;
    private List<ClientAuction> _lastItems;

    public AuctionHouseItemListingScrollViewContext(AuctionHouseDialogContext dialogContext)
    {
        _dialogContext = dialogContext;
    }

    public IAuctionFilter filter
    {
        get { return _dialogContext.filter; }
    }

    public bool hasChanged
    {
        get
        {
            if (_lastItems == null || filter != _lastFilter)
            {
                return true;
            }
            return !FilteredAuctions().SequenceEqual(_lastItems);
        }
    }

    public IEnumerable<ClientAuction> items
    {
        get
        {
            _lastFilter = filter;
            _lastItems = FilteredAuctions().ToList();
            return _lastItems;
        }
    }

    private IEnumerable<ClientAuction> FilteredAuctions()
    {
        if (filter == null || TibProxy.gameState == null)
        {
            return Enumerable.Empty<ClientAuction>();
        }
        return filter.GetFilteredAuctions(TibProxy.gameState.Auctions.Values) ?? Enumerable.Empty<ClientAuction>();
    }
}
