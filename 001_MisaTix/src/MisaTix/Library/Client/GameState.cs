/*
 * Keeps the client's copy of the game world and turns player actions into network requests.
 * Incoming updates enter through OnLogin, OnLocationChanged and AddReply, which change the shared
 * state and then report it by passing event objects to UI.Show, so UI has to be assigned before
 * any of them runs. Each Do* method builds a ByteBuffer payload, often through the Id, Resources
 * or SendItem helpers, and passes it with an opcode to Send, which forwards it to Connection or
 * drops it when no connection is set. The registries, map, local entity list and course controller
 * all get this object, so they read the same player, location and settings.
 */
using System.Collections.Generic;
using System.Text;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Library.Network;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// The client's view of the game, filled by server commands. Each Do* request is encoded and
    /// handed to Connection; events go to UI.
    /// </summary>
    public class GameState : IGameState
    {
        /// <summary>
        /// Senders of private messages, newest at index 0, each name at most once because AddReply
        /// removes it before reinserting.
        /// </summary>
        private readonly List<string> _replies = new List<string>();
        /// <summary>
        /// Position in _replies that GetNextReply returns next; kept below the list count after
        /// each call and reset to 0 whenever a sender is added.
        /// </summary>
        private int _nextReply;

        public GameState()
        {
            // Each registry builds an entry on first lookup of an id; players and auctions get the
            // id passed in, while the corporation and alliance factories ignore it.
            Players = new Registry<ClientPlayer>(id => new ClientPlayer(this, id));
            Corporations = new Registry<ClientCorporation>(id => new ClientCorporation(this));
            Alliances = new Registry<ClientAlliance>(id => new ClientAlliance(this));
            Auctions = new Registry<ClientAuction>(id => new ClientAuction(this, id));
            Entities = new EntityRegistry();
            // These parts take this object so they can later read MyLoc, MySettings and the other
            // shared state; this class sets none of them outside the constructor.
            Map = new GalaxyMap(this);
            Local = new LocalEntities(this);
            Course = new CourseController(this);
            Bank = new ClientBank();
            Buyables = new ClientBuyables();
            Ships = new OwnedShips();
            // Five separate Countdown instances, one per timed action or wait; this class only
            // creates and exposes them.
            AttackCooldown = new Countdown();
            MoveCooldown = new Countdown();
            HarvestCooldown = new Countdown();
            RepairCooldown = new Countdown();
            EarthJumpTime = new Countdown();
        }

        public IUserInterface UI { get; set; }
        public IConnection Connection { get; set; }

        /// <summary>
        /// The logged-in account's settings; null before login.
        /// </summary>
        public AccountSettings MySettings { get; set; }

        public bool IsLoggedIn { get; private set; }
        public ClientPlayer MyPlayer { get; private set; }
        public Ship MyShip { get; private set; }

        /// <summary>
        /// Derived from MyPlayer on each read, so it is null before login and whenever the player
        /// has no location.
        /// </summary>
        public Sector MyLoc
        {
            get { return MyPlayer == null ? null : MyPlayer.Location; }
        }

        public LocalEntities Local { get; private set; }
        public CourseController Course { get; private set; }
        public GalaxyMap Map { get; private set; }
        public Registry<ClientPlayer> Players { get; private set; }
        public Registry<ClientCorporation> Corporations { get; private set; }
        public Registry<ClientAlliance> Alliances { get; private set; }
        public Registry<ClientAuction> Auctions { get; private set; }
        public EntityRegistry Entities { get; private set; }
        public ClientBank Bank { get; private set; }
        public ClientBuyables Buyables { get; private set; }
        public OwnedShips Ships { get; private set; }
        public Countdown AttackCooldown { get; private set; }
        public Countdown MoveCooldown { get; private set; }
        public Countdown HarvestCooldown { get; private set; }
        public Countdown RepairCooldown { get; private set; }
        public Countdown EarthJumpTime { get; private set; }
        /// <summary>
        /// Set when an attack is requested; the internal setter lets other library code change or
        /// clear it, unlike MyFollowTarget, which only DoFollow sets.
        /// </summary>
        public CombatEntity MyAttackTarget { get; internal set; }
        public CombatEntity MyFollowTarget { get; private set; }

        public void OnLogin(ClientPlayer player, Ship ship)
        {
            // The player and ship are stored and IsLoggedIn set before any event goes out, so UI
            // handlers reading MyLoc or MyShip see the new login.
            MyPlayer = player;
            MyShip = ship;
            IsLoggedIn = true;
            UI.Show(new LoginSuccessEventArgs(this));
            // MyLoc comes from the player just stored; a player without a location produces only
            // the login event.
            if (MyLoc != null)
            {
                UI.Show(new LocationChangedEventArgs(this, MyLoc));
            }
        }

        /// <summary>
        /// When the player moves, the old sector's entities are gone (the server sends the new
        /// sector's after the location) and the course advances.
        /// </summary>
        internal void OnLocationChanged(ClientPlayer player)
        {
            // Moves of other players and changes to no location leave local state alone; only the
            // logged-in player's move to a real sector goes on.
            if (player != MyPlayer || MyLoc == null)
            {
                return;
            }
            // Cleared before the event goes out, so a UI handler never lists the previous sector's
            // entities under the new location.
            Local.Clear();
            Course.OnMoved(MyLoc);
            UI.Show(new LocationChangedEventArgs(this, MyLoc));
        }

        /// <summary>
        /// Remembers who sent a private message, newest first, for GetNextReply.
        /// </summary>
        internal void AddReply(string name)
        {
            // Removing first moves a repeat sender to the front instead of listing it twice, and
            // the reset makes the next call start from the newest. Example: senders A, then B,
            // then A give [A, B].
            _replies.Remove(name);
            _replies.Insert(0, name);
            _nextReply = 0;
        }

        /// <summary>
        /// Steps through the recent private-message senders, newest first, then wraps, as the chat input's
        /// private-message prefix ("/name "); null if none.
        /// </summary>
        public string GetNextReply()
        {
            if (_replies.Count == 0)
            {
                return null;
            }
            // Example with [A, B]: successive calls give "/A ", "/B ", then "/A " again as the
            // index wraps from 2 back to 0.
            string name = _replies[_nextReply % _replies.Count];
            _nextReply = (_nextReply + 1) % _replies.Count;
            return "/" + name + " ";
        }

        /// <summary>
        /// Ship classes the player does not own and can pay for with that currency; the BlackDollar,
        /// reward point and combat point prices are checked against the bank.
        /// </summary>
        public bool CanBuyShip(ShipClass shipClass, CurrencyType currency)
        {
            // Ownership is checked first, so an owned class is refused even when the bank could
            // pay; a false CanBuy for the currency also refuses it before any balance is read.
            if (Ships[shipClass] || !shipClass.CanBuy(currency))
            {
                return false;
            }
            // Example: with 500 BlackDollars and a BlackDollarCost of 600 the result is false; at
            // exactly 600 it is true, since the check is greater-or-equal.
            switch (currency)
            {
                case CurrencyType.BlackDollar:
                    return Bank.BlackDollars >= shipClass.BlackDollarCost();
                case CurrencyType.RewardPoints:
                    return Bank.RewardPoints >= shipClass.RewardPointCost();
                case CurrencyType.CombatPoints:
                    return Bank.CombatPoints >= shipClass.CombatPointCost();
                // Any other currency passes once ownership and CanBuy have passed, with no balance
                // check.
                default:
                    return true;
            }
        }

        public void DoAttack(CombatEntity target)
        {
            // The target is recorded before sending, so MyAttackTarget changes even when Send
            // drops the request; a null target goes out as -1.
            MyAttackTarget = target;
            Send(Opcode.Attack, Id(target));
        }

        public void DoFollow(CombatEntity target)
        {
            MyFollowTarget = target;
            Send(Opcode.Follow, Id(target));
        }

        public void DoRepair(PlayerCombatEntity target)
        {
            Send(Opcode.Repair, Id(target));
        }

        public void DoRepairWith(StarPort starPort)
        {
            Send(Opcode.RepairWith, Id(starPort));
        }

        public void DoBuyShip(ShipClass shipClass, CurrencyType currency)
        {
            // The payload is two sbytes, the ship class and then the currency, each enum value
            // cast down to one byte.
            ByteBuffer payload = new ByteBuffer();
            payload.Write((sbyte)shipClass);
            payload.Write((sbyte)currency);
            Send(Opcode.BuyShip, payload);
        }

        public void DoSwapShips(ShipClass shipClass, int slot)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write((sbyte)shipClass);
            // The slot goes in through the int overload, after the one-byte class.
            payload.Write(slot);
            Send(Opcode.SwapShips, payload);
        }

        public void DoChat(string message, ChatType type)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write(message);
            payload.Write((sbyte)type);
            Send(Opcode.Chat, payload);
        }

        public void DoPrivateChat(string message, string receiver)
        {
            ByteBuffer payload = new ByteBuffer();
            // Field order is message, then receiver name; any reader of this opcode has to take
            // the two strings in that order.
            payload.Write(message);
            payload.Write(receiver);
            Send(Opcode.PrivateChat, payload);
        }

        /// <summary>
        /// Puts all the ship's cargo of one resource into the target's research.
        /// </summary>
        public void DoDevelopment(PlayerCombatEntity target, ResourceType resource)
        {
            ByteBuffer payload = Id(target);
            payload.Write((sbyte)resource);
            // Same layout as the money overload below: entity id, one-byte resource, then an int
            // that is 0 here and the BlackDollar amount there.
            payload.Write(0);
            Send(Opcode.Develop, payload);
        }

        /// <summary>
        /// Puts BlackDollars into the target's research; resource -1 marks money.
        /// </summary>
        public void DoDevelopment(PlayerCombatEntity target, int blackDollars)
        {
            ByteBuffer payload = Id(target);
            // Example: 250 BlackDollars for entity 7 writes id 7, byte -1, then int 250.
            payload.Write((sbyte)-1);
            payload.Write(blackDollars);
            Send(Opcode.Develop, payload);
        }

        public void DoItemEngineer(EngineeringType type, EquipmentItem item)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write((sbyte)type);
            // The engineering type byte goes first, then the item writes its own encoding into the
            // same buffer.
            item.Write(payload);
            Send(Opcode.ItemEngineer, payload);
        }

        public void DoItemEquip(EquipmentItem item)
        {
            SendItem(Opcode.ItemEquip, item);
        }

        public void DoItemUnequip(EquipmentItem item)
        {
            SendItem(Opcode.ItemUnequip, item);
        }

        public void DoItemToBank(EquipmentItem item)
        {
            SendItem(Opcode.ItemToBank, item);
        }

        public void DoItemFromBank(EquipmentItem item)
        {
            SendItem(Opcode.ItemFromBank, item);
        }

        public void DoItemToGarrison(EquipmentItem item)
        {
            SendItem(Opcode.ItemToGarrison, item);
        }

        public void DoItemFromGarrison(EquipmentItem item)
        {
            SendItem(Opcode.ItemFromGarrison, item);
        }

        public void DoItemJettison(EquipmentItem item)
        {
            SendItem(Opcode.ItemJettison, item);
        }

        public void DoItemSell(StarPort starPort, EquipmentItem item)
        {
            // Star port id first, then the item's encoding appended to that same buffer.
            ByteBuffer payload = Id(starPort);
            item.Write(payload);
            Send(Opcode.ItemSell, payload);
        }

        /// <summary>
        /// Posts the item to the auction house with a starting bid and a credit buyout (0 for none).
        /// </summary>
        public void DoAuctionCreate(EquipmentItem item, int bid, int buyout)
        {
            ByteBuffer payload = new ByteBuffer();
            item.Write(payload);
            // Bid and buyout follow the item's encoding as two ints, in that order.
            payload.Write(bid);
            payload.Write(buyout);
            Send(Opcode.AuctionCreate, payload);
        }

        public void DoPurchase(PurchaseItem item)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write((sbyte)item);
            Send(Opcode.Purchase, payload);
        }

        public void DoResearch(TechnologyType tech)
        {
            ByteBuffer payload = new ByteBuffer();
            payload.Write((sbyte)tech);
            Send(Opcode.Research, payload);
        }

        public void DoResourcesBuy(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            Send(Opcode.ResourcesBuy, Resources(organics, gas, metals, radioactives, darkMatter));
        }

        public void DoResourcesSell(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            Send(Opcode.ResourcesSell, Resources(organics, gas, metals, radioactives, darkMatter));
        }

        public void DoResourcesJettison(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            Send(Opcode.ResourcesJettison, Resources(organics, gas, metals, radioactives, darkMatter));
        }

        public void DoResourcesSellAll()
        {
            // The opcode alone is the request; an empty buffer is passed because Send takes a
            // payload in every case.
            Send(Opcode.ResourcesSellAll, new ByteBuffer());
        }

        public void DoResourcesSellAllExceptMetals()
        {
            Send(Opcode.ResourcesSellAllExceptMetals, new ByteBuffer());
        }

        internal void Send(Opcode opcode, ByteBuffer payload)
        {
            // Without a connection the request is dropped without notice, while any local field
            // the caller already set, such as MyAttackTarget, stays changed.
            if (Connection != null)
            {
                Connection.Send(opcode, payload);
            }
        }

        /// <summary>
        /// The name, wrapped in the relation's colour when markup is wanted.
        /// </summary>
        internal static void AppendName(StringBuilder sb, string name, bool markup, RelationType relation)
        {
            // Without markup only the name is appended; with it, the relation's tag opens and a
            // fixed closing tag ends the same span.
            if (markup)
            {
                sb.Append(Library.Extensions.GetMarkup(relation));
            }
            sb.Append(name);
            if (markup)
            {
                sb.Append("[-]");
            }
        }

        /// <summary>
        /// Shared by the seven single-item requests, whose payload is nothing but the item's own
        /// encoding.
        /// </summary>
        private void SendItem(Opcode opcode, EquipmentItem item)
        {
            ByteBuffer payload = new ByteBuffer();
            item.Write(payload);
            Send(opcode, payload);
        }

        /// <summary>
        /// An entity id, or -1 for none.
        /// </summary>
        private static ByteBuffer Id(Entity entity)
        {
            ByteBuffer payload = new ByteBuffer();
            // A null entity becomes -1, matching Registry.Get, which treats negative ids as none.
            payload.Write(entity == null ? -1 : entity.ID);
            return payload;
        }

        private static ByteBuffer Resources(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            // One fixed order (organics, gas, metals, radioactives, dark matter) is shared by buy,
            // sell and jettison, so changing it changes all three requests.
            ByteBuffer payload = new ByteBuffer();
            payload.Write(organics);
            payload.Write(gas);
            payload.Write(metals);
            payload.Write(radioactives);
            payload.Write(darkMatter);
            return payload;
        }
    }
}
