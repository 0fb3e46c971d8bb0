// Stand-in for the MisaTix game server: one auction of the auction house.
using System;
using MisaTix.Library.Items;

namespace MisaTix.Server
{
    public class AuctionListing
    {
        public int Id;
        public EquipmentItem Item;
        public int OwnerId;
        public int BidderId = -1;
        public int BuyoutCredits;
        public int BuyoutBlackDollars;
        public int NextBid;
        public DateTime Ends;
    }
}
