/*
 * Decodes one auction record and writes all of its fields onto the auction object from
 * state.Auctions. The record includes a complete equipment item decoded by EquipmentItem.Execute,
 * and the owner and bidder are resolved through state.Players.
 */
using MisaTix.Library.Client;
using MisaTix.Library.Items;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// Auction id, item, owner and bidder ids (bidder negative for none), credit and BlackDollar
    /// buyouts (0 for none), next bid, milliseconds left.
    /// </summary>
    public class UpdateAuction : Command
    {
        private readonly int _id;
        private readonly EquipmentItem _item;
        private readonly int _ownerId;
        private readonly int _bidderId;
        private readonly int _buyoutCredits;
        private readonly int _buyoutBlackDollars;
        private readonly int _nextBid;
        private readonly int _remainingMS;

        protected internal UpdateAuction(IByteBuffer input)
        {
            _id = input.GetInt();
            // The item sits in the middle of the record, so it must consume exactly its own bytes
            // for the owner id and the fields after it to line up.
            _item = EquipmentItem.Execute(input);
            _ownerId = input.GetInt();
            _bidderId = input.GetInt();
            _buyoutCredits = input.GetInt();
            _buyoutBlackDollars = input.GetInt();
            _nextBid = input.GetInt();
            _remainingMS = input.GetInt();
        }

        public override void Execute(GameState state)
        {
            ClientAuction auction = state.Auctions.Get(_id);
            auction.Item = _item;
            auction.Owner = state.Players.Get(_ownerId);
            auction.Bidder = state.Players.Get(_bidderId);
            auction.BuyoutCredits = _buyoutCredits;
            auction.BuyoutBlackDollars = _buyoutBlackDollars;
            auction.NextBid = _nextBid;
            auction.Time.Set(_remainingMS);
            // This counter is bumped on every update, even when no value changed, so anything
            // holding an earlier value can tell the auction was refreshed.
            auction.LastChangeFlagID++;
        }
    }
}
