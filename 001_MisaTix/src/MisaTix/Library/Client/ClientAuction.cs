/*
 * Holds one auction listing as last reported by the server and turns the player's actions on it
 * into messages. The Can* members compare Owner and Bidder with GameState.MyPlayer and check the
 * countdown. The Do* methods send ID-keyed requests through GameState.Send without changing any
 * local field, so the result only shows after the server's next update.
 */
using MisaTix.Library.Items;
using MisaTix.Library.Network;

namespace MisaTix.Library.Client
{
    public class ClientAuction
    {
        private readonly GameState _state;

        internal ClientAuction(GameState state, int id)
        {
            _state = state;
            ID = id;
            // A new Countdown reads as finished until Set is called, so CanBid and CanBuyout stay
            // false until then.
            Time = new Countdown();
        }

        public int ID { get; private set; }
        public EquipmentItem Item { get; internal set; }
        public ClientPlayer Owner { get; internal set; }

        /// <summary>
        /// The highest bidder, or null.
        /// </summary>
        public ClientPlayer Bidder { get; internal set; }

        public Countdown Time { get; private set; }

        /// <summary>
        /// 0 when the auction has no buyout in that currency.
        /// </summary>
        public int BuyoutCredits { get; internal set; }
        public int BuyoutBlackDollars { get; internal set; }
        public int NextBid { get; internal set; }

        /// <summary>
        /// Changes with every update from the server.
        /// </summary>
        public int LastChangeFlagID { get; internal set; }

        public bool IsWatched { get; set; }

        private bool IsOpenToMe
        {
            get { return Owner != _state.MyPlayer && !Time.IsFinished; }
        }

        public bool CanBid
        {
            // Open to bid when no one has bid yet or when someone other than the player leads.
            get { return IsOpenToMe && (Bidder == null || Bidder != _state.MyPlayer); }
        }

        public bool CanCancel
        {
            // The seller may withdraw only while there are no bids, and time left is not checked.
            get { return Owner == _state.MyPlayer && Bidder == null; }
        }

        public bool CanBuyout()
        {
            return CanBuyout(CurrencyType.NormalCredits);
        }

        public bool CanBuyout(CurrencyType currency)
        {
            switch (currency)
            {
                case CurrencyType.NormalCredits:
                    // A price of 0 means there is no buyout in that currency.
                    return IsOpenToMe && BuyoutCredits > 0;
                case CurrencyType.BlackDollar:
                    return IsOpenToMe && BuyoutBlackDollars > 0;
                // Reward and combat points never allow a buyout.
                default:
                    return false;
            }
        }

        public void DoBid()
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(ID);
            // Bids exactly the NextBid amount last quoted by the server, not an amount chosen
            // here.
            payload.Write(NextBid);
            _state.Send(Opcode.AuctionBid, payload);
        }

        public void DoBuyout(CurrencyType currency)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(ID);
            // Currency goes as one byte holding its enum value: NormalCredits 0, BlackDollar 1.
            payload.Write((sbyte)currency);
            _state.Send(Opcode.AuctionBuyout, payload);
        }

        public void DoCancel()
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(ID);
            _state.Send(Opcode.AuctionCancel, payload);
        }
    }
}
