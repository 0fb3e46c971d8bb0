// Stand-in for the MisaTix game server: a plain loopback server with a small world, not a game server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Library.Network;

namespace MisaTix.Server
{
    /// <summary>
    /// Listens on 127.0.0.1. Any login is accepted: a new name makes an account, a known name needs
    /// its password. A login gets the state of a small world (sectors around the home sector, its
    /// starport with stock, an NPC, a planet, an asteroid, another player's ship, auctions) then
    /// UpdatePlayerLoad. Each request is answered with the plainest update that shows its effect;
    /// a request without a rule is logged.
    /// </summary>
    public class GameServer
    {
        private const sbyte HomeX = 10;
        private const sbyte HomeY = 10;
        private const int StarPortId = 10;
        private const int NpcId = 11;
        private const int PlanetId = 12;
        private const int AsteroidId = 13;
        private const int GarrisonId = 14;
        private const sbyte GarrisonLevel = 3;
        private const int OtherPlayerId = 1;
        private const string OtherPlayerName = "Vega";
        private const int OtherShipId = 1001;
        private const short OtherCorpId = 1;
        private const int AttackDamage = 250;
        private const int AttackCooldownMS = 2000;
        private const int EngagementMS = 300000;
        private const int RepairCooldownMS = 10000;
        private const int EarthJumpCooldownMS = 30000;
        private const int FullRepairCost = 10;
        private const int EarthJumpCost = 20;

        private readonly object _lock = new object();
        private readonly List<ClientSession> _sessions = new List<ClientSession>();
        private readonly Dictionary<string, PlayerAccount> _accounts = new Dictionary<string, PlayerAccount>();
        private readonly Dictionary<int, int> _hulls = new Dictionary<int, int>();
        private readonly List<EquipmentItem> _starPortStock = new List<EquipmentItem>();
        private readonly Dictionary<int, AuctionListing> _auctions = new Dictionary<int, AuctionListing>();
        private readonly List<EquipmentItem> _garrisonBank = new List<EquipmentItem>();
        private TcpListener _listener;
        private int _nextPlayerId = 100;
        private float _planetProgress = 0.25f;
        private float _garrisonProgress = 0.5f;
        private int _nextAuctionId = 1;

        /// <summary>
        /// When the pirate engagement north-east of home ends, on the stand-in's clock.
        /// </summary>
        private readonly DateTime _engagementEnds = DateTime.UtcNow.AddMilliseconds(EngagementMS);

        /// <summary>
        /// The technology bits of the other player's corporation, which owns the garrison.
        /// </summary>
        private int _corpResearched;

        /// <summary>
        /// Where log lines go; the standard error stream by default.
        /// </summary>
        public Action<string> log = line => Console.Error.WriteLine("[GameServer] " + line);

        public GameServer()
        {
            _hulls[NpcId] = 29000;
            _hulls[PlanetId] = 20000;
            _hulls[OtherShipId] = 3500;
            _hulls[GarrisonId] = (38 + GarrisonLevel) * 480;
            _garrisonBank.Add(ArmorCache.Get(ArmorClass.CARBIDE_HULL, 2, ItemRarity.COMMON, 100, false, false));
            _starPortStock.Add(ArmorCache.Get(ArmorClass.CARBIDE_HULL, 4, ItemRarity.UNCOMMON, 100, false, false));
            _starPortStock.Add(HarvesterCache.Get(HarvesterClass.LCD_V2, ItemRarity.COMMON, 100, false, false));
            _starPortStock.Add(StorageCache.Get((StorageClass)1, 2, ItemRarity.COMMON, 100, false, false));
            AddAuction(ArmorCache.Get(ArmorClass.DIAMOND_ARMOR, 5, ItemRarity.RARE, 100, false, true), 12000, 0, 1500, 2);
            AddAuction(HarvesterCache.Get(HarvesterClass.HX_V3, ItemRarity.ULTRA_RARE, 90, false, false), 0, 800, 3000, 20);
            AddAuction(WeaponCache.Get((WeaponClass)3, 4, ItemRarity.LEGENDARY, 100, false, false), 90000, 5000, 20000, 70);
        }

        /// <summary>
        /// The port listened on, once started.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Listens on 127.0.0.1 at that port; 0 picks a free one (see Port).
        /// </summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Name = "GameServer accept";
            thread.Start();
            Log("Listening on 127.0.0.1:" + Port);
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_lock)
            {
                foreach (ClientSession session in _sessions.ToArray())
                {
                    session.Close();
                }
            }
        }

        /// <summary>
        /// Asks a logged-in player a yes/no question (for tests and hosts); the answer comes back
        /// as AcceptDeclineReply with the id.
        /// </summary>
        public void Prompt(string playerName, int id, string text)
        {
            lock (_lock)
            {
                ByteBuffer prompt = new ByteBuffer();
                prompt.Write(id);
                prompt.Write(text);
                foreach (ClientSession session in _sessions.Where(s => s.Account != null && s.Account.Name == playerName))
                {
                    session.Send(Opcode.AcceptDeclinePrompt, prompt);
                }
            }
        }

        internal void Log(string line)
        {
            log(line);
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_lock)
                    {
                        _sessions.Add(new ClientSession(this, client));
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        internal void Closed(ClientSession session)
        {
            lock (_lock)
            {
                _sessions.Remove(session);
                PlayerAccount me = session.Account;
                session.Account = null;
                if (me != null)
                {
                    SendToOthers(session, Opcode.UpdatePlayerStatus, PlayerStatus(me.PlayerId, -1, false));
                }
            }
        }

        /// <summary>
        /// One request from a client, on its session's thread.
        /// </summary>
        internal void Handle(ClientSession session, Opcode opcode, ByteBuffer input)
        {
            lock (_lock)
            {
                if (opcode == Opcode.Login || opcode == Opcode.CreateAccount)
                {
                    Login(session, opcode == Opcode.CreateAccount, input);
                    return;
                }
                PlayerAccount me = session.Account;
                if (me == null)
                {
                    Log("Request before login: " + opcode);
                    return;
                }
                switch (opcode)
                {
                    case Opcode.Attack: Attack(session, input.GetInt()); break;
                    case Opcode.Follow: Follow(session, input.GetInt()); break;
                    case Opcode.Repair: Repair(session, me, input.GetInt()); break;
                    case Opcode.RepairWith: RepairWith(session, me); break;
                    case Opcode.BuyShip: BuyShip(session, me, (ShipClass)input.Get(), (CurrencyType)input.Get()); break;
                    case Opcode.SwapShips: SwapShips(session, me, (ShipClass)input.Get()); break;
                    case Opcode.Chat: Chat(session, me, input.GetString(), (ChatType)input.Get()); break;
                    case Opcode.PrivateChat: PrivateChat(session, me, input.GetString(), input.GetString()); break;
                    case Opcode.Develop: Develop(session, me, input.GetInt(), input.Get(), input.GetInt()); break;
                    case Opcode.ItemEngineer: ItemEngineer(session, me, (EngineeringType)input.Get(), EquipmentItem.Execute(input)); break;
                    case Opcode.ItemEquip: ItemEquip(session, me, EquipmentItem.Execute(input)); break;
                    case Opcode.ItemUnequip: ItemUnequip(session, me, EquipmentItem.Execute(input)); break;
                    case Opcode.ItemToBank: MoveItem(session, me, EquipmentItem.Execute(input), me.Inventory, me.Bank); break;
                    case Opcode.ItemFromBank: MoveItem(session, me, EquipmentItem.Execute(input), me.Bank, me.Inventory); break;
                    case Opcode.ItemToGarrison: MoveItem(session, me, EquipmentItem.Execute(input), me.Inventory, _garrisonBank); break;
                    case Opcode.ItemFromGarrison: MoveItem(session, me, EquipmentItem.Execute(input), _garrisonBank, me.Inventory); break;
                    case Opcode.ItemJettison: MoveItem(session, me, EquipmentItem.Execute(input), me.Inventory, null); break;
                    case Opcode.ItemSell: input.GetInt(); ItemSell(session, me, EquipmentItem.Execute(input)); break;
                    case Opcode.Purchase: Purchase(session, me, (PurchaseItem)input.Get()); break;
                    case Opcode.Research: Research(session, me, (TechnologyType)input.Get()); break;
                    case Opcode.ResourcesBuy: Resources(session, me, ReadResources(input), 1, true); break;
                    case Opcode.ResourcesSell: Resources(session, me, ReadResources(input), -1, true); break;
                    case Opcode.ResourcesJettison: Resources(session, me, ReadResources(input), -1, false); break;
                    case Opcode.ResourcesSellAll: Resources(session, me, (int[])me.Cargo.Clone(), -1, true); break;
                    case Opcode.ResourcesSellAllExceptMetals: SellAllExceptMetals(session, me); break;
                    case Opcode.Course: Course(session, me, input); break;
                    case Opcode.AuctionBid: AuctionBid(session, me, input.GetInt(), input.GetInt()); break;
                    case Opcode.AuctionBuyout: AuctionBuyout(session, me, input.GetInt(), (CurrencyType)input.Get()); break;
                    case Opcode.AuctionCancel: AuctionCancel(session, me, input.GetInt()); break;
                    case Opcode.AuctionCreate: AuctionCreate(session, me, EquipmentItem.Execute(input), input.GetInt(), input.GetInt()); break;
                    case Opcode.AcceptDeclineReply: Log(me.Name + " answered prompt " + input.GetInt() + ": " + (input.GetBool() ? "accept" : "decline")); break;
                    default: Log("No rule for request " + opcode + " from " + me.Name); break;
                }
            }
        }

        // ---- login and the world's state ----

        /// <summary>
        /// Server id, name, password (and hardcore for a new account). A refusal is a popup,
        /// then the connection closes.
        /// </summary>
        private void Login(ClientSession session, bool create, ByteBuffer input)
        {
            input.Get();
            string name = input.GetString();
            string password = input.GetString();
            bool hardcore = create && input.GetBool();
            PlayerAccount account;
            _accounts.TryGetValue(name, out account);
            string refusal = null;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                refusal = "Enter an account name and a password.";
            }
            else if (create && account != null)
            {
                refusal = "That account name is taken.";
            }
            else if (account != null && account.Password != password)
            {
                refusal = "Wrong account name or password.";
            }
            if (refusal != null)
            {
                Log("Login refused for " + name + ": " + refusal);
                Popup(session, refusal);
                session.Close();
                return;
            }
            if (account == null)
            {
                account = NewAccount(name, password, hardcore);
            }
            foreach (ClientSession other in _sessions.Where(s => s.Account == account).ToArray())
            {
                other.Account = null;
                other.Close();
            }
            session.Account = account;
            Log(account.Name + " logged in");
            SendWorld(session, account);
            SendToOthers(session, Opcode.UpdatePlayer, Player(account.Name, account.PlayerId, account.Hardcore));
            SendToOthers(session, Opcode.UpdatePlayerStatus, PlayerStatus(account.PlayerId, -1, true));
        }

        private PlayerAccount NewAccount(string name, string password, bool hardcore)
        {
            PlayerAccount account = new PlayerAccount();
            account.Name = name;
            account.Password = password;
            account.Hardcore = hardcore;
            account.PlayerId = _nextPlayerId++;
            account.ShipId = 1000 + account.PlayerId;
            account.Credits = 50000;
            account.BlackDollars = 500;
            // Reward points for a class 1 (200) or a class 2 ship (300), not both; too few combat points for either (20, 30).
            account.RewardPoints = 300;
            account.CombatPoints = 15;
            account.X = HomeX;
            account.Y = HomeY;
            account.Cargo[(int)ResourceType.Metal] = 100;
            account.Cargo[(int)ResourceType.Organic] = 50;
            account.Cargo[(int)ResourceType.Gas] = 20;
            account.Cargo[(int)ResourceType.Radioactives] = 10;
            account.OwnedShips[(int)ShipClass.OTIS] = true;
            account.Equipped[ItemType.PrimaryWeapon] = WeaponCache.Get((WeaponClass)0, 1, ItemRarity.COMMON, 100, false, false);
            account.Equipped[ItemType.Engine] = EngineCache.Get((EngineClass)0, ItemRarity.COMMON, 100, false, false);
            // A hold of 100 of each resource for 7 EP, so the equipment takes the ship's 10 EquipPoints.
            account.Equipped[ItemType.Generator] = StorageCache.Get((StorageClass)0, 13, ItemRarity.ULTIMATE, 100, false, false);
            account.Inventory.Add(ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.COMMON, 80, false, false));
            account.Inventory.Add(HarvesterCache.Get(HarvesterClass.LCD_V1, ItemRarity.UNCOMMON, 100, false, false));
            account.Inventory.Add(WeaponCache.Get((WeaponClass)1, 2, ItemRarity.COMMON, 60, false, false));
            account.Bank.Add(ArmorCache.Get(ArmorClass.COMPOSITE_HULL, 2, ItemRarity.RARE, 100, false, false));
            // The ship comes in with a quarter of its hull gone, so the repairs have something to do.
            account.Hull = account.MaxHull * 3 / 4;
            _accounts[name] = account;
            return account;
        }

        private void SendWorld(ClientSession session, PlayerAccount me)
        {
            ByteBuffer moderators = new ByteBuffer();
            moderators.Write((sbyte)1);
            moderators.Write("Admin");
            session.Send(Opcode.UpdateModerators, moderators);
            session.Send(Opcode.UpdateCorporation, Corporation());
            for (int x = HomeX - 1; x <= HomeX + 1; x++)
            {
                for (int y = HomeY - 1; y <= HomeY + 1; y++)
                {
                    SendSector(session, (sbyte)x, (sbyte)y);
                }
            }
            SendSector(session, me.X, me.Y);

            session.Send(Opcode.UpdatePlayer, Player(OtherPlayerName, OtherPlayerId, false));
            session.Send(Opcode.UpdatePlayerStatus, PlayerStatus(OtherPlayerId, OtherCorpId, true));
            session.Send(Opcode.UpdatePlayerLocation, Location(OtherPlayerId, HomeX, HomeY));
            foreach (ClientSession other in _sessions.Where(s => s != session && s.Account != null))
            {
                session.Send(Opcode.UpdatePlayer, Player(other.Account.Name, other.Account.PlayerId, other.Account.Hardcore));
                session.Send(Opcode.UpdatePlayerStatus, PlayerStatus(other.Account.PlayerId, -1, true));
            }
            session.Send(Opcode.UpdatePlayer, Player(me.Name, me.PlayerId, me.Hardcore));
            session.Send(Opcode.UpdatePlayerStatus, PlayerStatus(me.PlayerId, -1, true));
            ByteBuffer stats = new ByteBuffer();
            stats.Write(me.PlayerId);
            for (int i = 0; i < 5; i++)
            {
                stats.Write((short)0);
            }
            stats.Write(0);
            session.Send(Opcode.UpdatePlayerStats, stats);
            session.Send(Opcode.UpdatePlayerLocation, Location(me.PlayerId, me.X, me.Y));

            SendCredits(session, me);
            ByteBuffer buyables = new ByteBuffer();
            for (int i = 0; i < 5; i++)
            {
                buyables.Write((short)0);
            }
            // Bank and inventory slot caps.
            buyables.Write((sbyte)20);
            buyables.Write((sbyte)10);
            for (int i = 0; i < 4; i++)
            {
                buyables.Write(false);
            }
            session.Send(Opcode.UpdatePlayerBuyables, buyables);
            ByteBuffer cooldowns = new ByteBuffer();
            for (int i = 0; i < 5; i++)
            {
                cooldowns.Write(0);
            }
            session.Send(Opcode.UpdatePlayerCooldowns, cooldowns);
            SendShips(session, me);

            SendSectorEntities(session, me);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
            foreach (AuctionListing auction in _auctions.Values)
            {
                session.Send(Opcode.UpdateAuction, Auction(auction));
            }

            ByteBuffer load = new ByteBuffer();
            load.Write(me.PlayerId);
            load.Write(me.ShipId);
            session.Send(Opcode.UpdatePlayerLoad, load);
            session.Send(Opcode.ChatMessage, ChatLine("Welcome to MisaTix, " + me.Name + "!", string.Empty, string.Empty, ChatType.ServerEvents));
        }

        /// <summary>
        /// The own ship, then at home the starport (with its stock), the NPC, the planet, the
        /// asteroid, the other player's ship and his corporation's garrison (with its bank).
        /// </summary>
        private void SendSectorEntities(ClientSession session, PlayerAccount me)
        {
            SendMyShip(session, me);
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
            if (!IsHome(me))
            {
                return;
            }
            session.Send(Opcode.EntityArrive, Entity(StarPortId, EntityType.Starport, RelationType.Neutral));
            SendItems(session, Opcode.UpdateEntityInventory, StarPortId, _starPortStock);
            session.Send(Opcode.EntityArrive, WorldEntity(NpcId));
            session.Send(Opcode.EntityArrive, WorldEntity(PlanetId));
            ByteBuffer asteroid = Entity(AsteroidId, EntityType.Asteroid, RelationType.Neutral);
            asteroid.Write((sbyte)AsteroidClass.Fe);
            session.Send(Opcode.EntityArrive, asteroid);
            session.Send(Opcode.EntityArrive, WorldEntity(OtherShipId));
            session.Send(Opcode.EntityArrive, WorldEntity(GarrisonId));
            SendItems(session, Opcode.UpdateEntityInventory, GarrisonId, _garrisonBank);
        }

        /// <summary>
        /// The NPC, the planet, the garrison or the other player's ship with its current hull.
        /// </summary>
        private ByteBuffer WorldEntity(int id)
        {
            ByteBuffer data;
            switch (id)
            {
                case NpcId:
                    data = Entity(id, EntityType.Npc, RelationType.Enemy);
                    Combat(data, _hulls[id]);
                    data.Write((sbyte)NpcClass.Stronghold);
                    data.Write((sbyte)NpcLevel.NORMAL);
                    return data;
                case PlanetId:
                    data = Entity(id, EntityType.Planet, RelationType.Neutral);
                    Combat(data, _hulls[id]);
                    Owner(data, -1, -1);
                    data.Write((sbyte)2);
                    data.Write(_planetProgress);
                    return data;
                case GarrisonId:
                    data = Entity(id, EntityType.Garrison, RelationType.Neutral);
                    Combat(data, _hulls[id]);
                    Owner(data, OtherPlayerId, OtherCorpId);
                    data.Write(GarrisonLevel);
                    data.Write(_garrisonProgress);
                    return data;
                default:
                    data = Entity(id, EntityType.Ship, RelationType.Neutral);
                    Combat(data, _hulls[id]);
                    Owner(data, OtherPlayerId, OtherCorpId);
                    data.Write((sbyte)3);
                    data.Write(50000);
                    data.Write(false);
                    for (int i = 0; i < 5; i++)
                    {
                        data.Write(40);
                    }
                    data.Write((sbyte)0);
                    return data;
            }
        }

        private void SendSector(ClientSession session, sbyte x, sbyte y)
        {
            bool home = x == HomeX && y == HomeY;
            int[] dx = { -1, 0, 1, 1, 1, 0, -1, -1 };
            int[] dy = { -1, -1, -1, 0, 1, 1, 1, 0 };
            int links = 0;
            for (int i = 0; i < 8; i++)
            {
                int nx = x + dx[i];
                int ny = y + dy[i];
                if (nx >= 0 && nx < 80 && ny >= 0 && ny < 80)
                {
                    links |= 1 << i;
                }
            }
            // North-east of home, pirates are engaged: the sector carries the time left.
            bool engaged = x == HomeX + 1 && y == HomeY - 1;
            ByteBuffer sector = new ByteBuffer();
            sector.Write(x);
            sector.Write(y);
            sector.Write((sbyte)links);
            sector.Write((sbyte)(engaged ? SectorStatus.PirateEngaged : SectorStatus.Normal));
            // A starport with an asteroid is sent as 100 + the asteroid's class.
            sector.Write(home ? (sbyte)(100 + (int)AsteroidClass.Fe) : sbyte.MinValue);
            if (engaged)
            {
                sector.Write((int)Math.Max(0, (_engagementEnds - DateTime.UtcNow).TotalMilliseconds));
            }
            sector.Write((sbyte)0);
            session.Send(Opcode.UpdateSector, sector);
            ByteBuffer details = new ByteBuffer();
            details.Write(x);
            details.Write(y);
            details.Write(false);
            details.Write((sbyte)(home ? SectorClass.SafeTerritory : SectorClass.OpenTerritory));
            details.Write(home);
            details.Write((short)-1);
            details.Write((short)-1);
            session.Send(Opcode.UpdateSectorDetails, details);
        }

        // ---- the requests ----

        private void Attack(ClientSession session, int targetId)
        {
            if (targetId < 0)
            {
                return;
            }
            if (!_hulls.ContainsKey(targetId) || !IsHome(session.Account))
            {
                Log("Attack on " + targetId + ": no such target here");
                return;
            }
            _hulls[targetId] = Math.Max(0, _hulls[targetId] - AttackDamage);
            foreach (ClientSession other in _sessions.Where(s => s.Account != null && IsHome(s.Account)))
            {
                other.Send(Opcode.EntityArrive, WorldEntity(targetId));
            }
            session.Account.AttackReady = DateTime.UtcNow.AddMilliseconds(AttackCooldownMS);
            SendCooldowns(session, session.Account);
        }

        /// <summary>
        /// Following is the client's to keep; the server only checks the target is here (-1 stops).
        /// </summary>
        private void Follow(ClientSession session, int targetId)
        {
            if (targetId >= 0 && (!_hulls.ContainsKey(targetId) || !IsHome(session.Account)))
            {
                Log("Follow of " + targetId + ": no such target here");
            }
        }

        /// <summary>
        /// Metal repair of the own ship: 10 hull per metal.
        /// </summary>
        private void Repair(ClientSession session, PlayerAccount me, int targetId)
        {
            if (targetId != me.ShipId)
            {
                Log("Repair of " + targetId + ": only the own ship is repaired");
                return;
            }
            int metals = Math.Min(me.Cargo[(int)ResourceType.Metal], (me.MaxHull - me.Hull + 9) / 10);
            me.Cargo[(int)ResourceType.Metal] -= metals;
            me.Hull = Math.Min(me.MaxHull, me.Hull + metals * 10);
            SendMyShip(session, me);
        }

        /// <summary>
        /// Starport repair: one credit per hull point.
        /// </summary>
        private void RepairWith(ClientSession session, PlayerAccount me)
        {
            int points = Math.Min(me.MaxHull - me.Hull, me.Credits);
            me.Credits -= points;
            me.Hull += points;
            SendMyShip(session, me);
            SendCredits(session, me);
        }

        /// <summary>
        /// Priced as the client knows, in credits, BlackDollars, reward points or combat points;
        /// paid from the matching balance.
        /// </summary>
        private void BuyShip(ClientSession session, PlayerAccount me, ShipClass shipClass, CurrencyType currency)
        {
            if (!shipClass.CanBuy(currency) || me.OwnedShips[(int)shipClass])
            {
                Popup(session, "That ship cannot be bought.");
                return;
            }
            int cost = currency == CurrencyType.BlackDollar ? shipClass.BlackDollarCost()
                : currency == CurrencyType.RewardPoints ? shipClass.RewardPointCost()
                : currency == CurrencyType.CombatPoints ? shipClass.CombatPointCost() : shipClass.CreditCost();
            float balance = currency == CurrencyType.BlackDollar ? me.BlackDollars
                : currency == CurrencyType.RewardPoints ? me.RewardPoints
                : currency == CurrencyType.CombatPoints ? me.CombatPoints : me.Credits;
            if (balance < cost)
            {
                Popup(session, "You cannot afford that ship.");
                return;
            }
            switch (currency)
            {
                case CurrencyType.BlackDollar: me.BlackDollars -= cost; break;
                case CurrencyType.RewardPoints: me.RewardPoints -= cost; break;
                case CurrencyType.CombatPoints: me.CombatPoints -= cost; break;
                default: me.Credits -= cost; break;
            }
            me.OwnedShips[(int)shipClass] = true;
            SendShips(session, me);
            SendCredits(session, me);
        }

        private void SwapShips(ClientSession session, PlayerAccount me, ShipClass shipClass)
        {
            if (shipClass < 0 || (int)shipClass >= me.OwnedShips.Length || !me.OwnedShips[(int)shipClass])
            {
                Popup(session, "You do not own that ship.");
                return;
            }
            me.ShipClass = shipClass;
            me.Hull = me.MaxHull;
            SendMyShip(session, me);
        }

        /// <summary>
        /// A line to everyone online; "/name text" is a private message to name, ":who name" asks
        /// whether name is online (answered as an event line).
        /// </summary>
        private void Chat(ClientSession session, PlayerAccount me, string text, ChatType type)
        {
            int space = text.IndexOf(' ');
            if (text.StartsWith("/") && space > 1)
            {
                PrivateChat(session, me, text.Substring(space + 1), text.Substring(1, space - 1));
                return;
            }
            if (text.StartsWith(":who "))
            {
                string name = text.Substring(5).Trim();
                bool online = name == OtherPlayerName || _sessions.Any(s => s.Account != null && string.Equals(s.Account.Name, name, StringComparison.OrdinalIgnoreCase));
                session.Send(Opcode.ChatMessage, ChatLine(name + (online ? " is online." : " is not online."), string.Empty, string.Empty, ChatType.Events));
                return;
            }
            foreach (ClientSession other in _sessions.Where(s => s.Account != null))
            {
                other.Send(Opcode.ChatMessage, ChatLine(text, string.Empty, me.Name, type));
            }
        }

        private void PrivateChat(ClientSession session, PlayerAccount me, string text, string receiver)
        {
            ClientSession to = _sessions.FirstOrDefault(s => s.Account != null && string.Equals(s.Account.Name, receiver, StringComparison.OrdinalIgnoreCase));
            // The other player of the world has no client: only the sender sees the line.
            if (to == null && !string.Equals(receiver, OtherPlayerName, StringComparison.OrdinalIgnoreCase))
            {
                session.Send(Opcode.ChatMessage, ChatLine(receiver + " is not online.", string.Empty, string.Empty, ChatType.Events));
                return;
            }
            session.Send(Opcode.ChatMessage, ChatLine(text, to != null ? to.Account.Name : OtherPlayerName, me.Name, ChatType.Personal));
            if (to != null && to != session)
            {
                to.Send(Opcode.ChatMessage, ChatLine(text, to.Account.Name, me.Name, ChatType.Personal));
            }
        }

        /// <summary>
        /// Development of the planet or the garrison: all the cargo of a resource, or BlackDollars
        /// (resource -1).
        /// </summary>
        private void Develop(ClientSession session, PlayerAccount me, int targetId, sbyte resource, int blackDollars)
        {
            if (targetId != PlanetId && targetId != GarrisonId || !IsHome(me))
            {
                Log("Develop of " + targetId + ": only the planet and the garrison are developed");
                return;
            }
            int units;
            if (resource < 0)
            {
                if (me.BlackDollars < blackDollars)
                {
                    Popup(session, string.Format("That requires {0} BlackDollars!", blackDollars));
                    return;
                }
                units = blackDollars * 10;
                me.BlackDollars -= units / 10;
                SendCredits(session, me);
            }
            else
            {
                units = me.Cargo[resource];
                me.Cargo[resource] = 0;
                SendMyShip(session, me);
            }
            if (targetId == GarrisonId)
            {
                _garrisonProgress = Math.Min(1f, _garrisonProgress + units / 10000f);
            }
            else
            {
                _planetProgress = Math.Min(1f, _planetProgress + units / 10000f);
            }
            session.Send(Opcode.EntityArrive, WorldEntity(targetId));
        }

        /// <summary>
        /// Research for the corporation of the garrison here: each technology takes one of the
        /// garrison's level points. Those at home see the corporation and the garrison anew.
        /// </summary>
        private void Research(ClientSession session, PlayerAccount me, TechnologyType tech)
        {
            int bit = 1 << (int)tech;
            if (!IsHome(me) || (_corpResearched & bit) != 0 || System.Numerics.BitOperations.PopCount((uint)_corpResearched) >= GarrisonLevel)
            {
                Popup(session, "That technology cannot be researched here.");
                return;
            }
            _corpResearched |= bit;
            SendToAll(Opcode.UpdateCorporation, Corporation());
            foreach (ClientSession other in _sessions.Where(s => s.Account != null && IsHome(s.Account)))
            {
                other.Send(Opcode.EntityArrive, WorldEntity(GarrisonId));
            }
        }

        /// <summary>
        /// The item (in the inventory, the equipment or the bank) becomes its upgrade for the
        /// engineering cost in BlackDollars; deconstructing removes it.
        /// </summary>
        private void ItemEngineer(ClientSession session, PlayerAccount me, EngineeringType type, EquipmentItem item)
        {
            EquipmentItem upgrade = item == null ? null : item.GetUpgrade(type);
            if (upgrade == null && type != EngineeringType.DECONSTRUCT)
            {
                Popup(session, "That item cannot be engineered that way.");
                return;
            }
            int cost = upgrade == null ? 0 : item.GetEngineeringCost(type);
            if (me.BlackDollars < cost)
            {
                Popup(session, string.Format("That requires {0} BlackDollars!", cost));
                return;
            }
            if (!Replace(me.Inventory, item, upgrade) && !Replace(me.Bank, item, upgrade))
            {
                ItemType slot = me.Equipped.FirstOrDefault(e => e.Value == item).Key;
                if (!me.Equipped.ContainsKey(slot) || me.Equipped[slot] != item)
                {
                    Log("ItemEngineer: " + me.Name + " has no such item");
                    return;
                }
                if (upgrade == null)
                {
                    me.Equipped.Remove(slot);
                }
                else
                {
                    me.Equipped[slot] = upgrade;
                }
                SendMyShip(session, me);
            }
            me.BlackDollars -= cost;
            SendCredits(session, me);
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
        }

        private void ItemEquip(ClientSession session, PlayerAccount me, EquipmentItem item)
        {
            if (!me.Inventory.Remove(item))
            {
                Log("ItemEquip: " + me.Name + " has no such item");
                return;
            }
            ItemType slot = me.SlotFor(item);
            EquipmentItem old;
            if (me.Equipped.TryGetValue(slot, out old))
            {
                me.Inventory.Add(old);
            }
            me.Equipped[slot] = item;
            SendMyShip(session, me);
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
        }

        private void ItemUnequip(ClientSession session, PlayerAccount me, EquipmentItem item)
        {
            ItemType[] slots = me.Equipped.Where(e => e.Value == item).Select(e => e.Key).ToArray();
            if (slots.Length == 0)
            {
                Log("ItemUnequip: " + me.Name + " has no such item equipped");
                return;
            }
            me.Equipped.Remove(slots[0]);
            me.Inventory.Add(item);
            SendMyShip(session, me);
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
        }

        /// <summary>
        /// Between the ship's inventory and the bank or the garrison's bank; to null is a jettison.
        /// </summary>
        private void MoveItem(ClientSession session, PlayerAccount me, EquipmentItem item, List<EquipmentItem> from, List<EquipmentItem> to)
        {
            if (!from.Remove(item))
            {
                Log("Move of an item " + me.Name + " does not have there");
                return;
            }
            if (to != null)
            {
                to.Add(item);
            }
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
            if (from == me.Bank || to == me.Bank)
            {
                SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
            }
            if (from == _garrisonBank || to == _garrisonBank)
            {
                SendItems(session, Opcode.UpdateEntityInventory, GarrisonId, _garrisonBank);
            }
        }

        /// <summary>
        /// The starport pays the item's (from the ship or the bank) sell value and puts it in its stock.
        /// </summary>
        private void ItemSell(ClientSession session, PlayerAccount me, EquipmentItem item)
        {
            if (!IsHome(me) || !me.Inventory.Remove(item) && !me.Bank.Remove(item))
            {
                Log("ItemSell: " + me.Name + " has no such item or no starport");
                return;
            }
            me.Credits += item.StarPortSellValue;
            _starPortStock.Add(item);
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
            SendItems(session, Opcode.UpdateEntityInventory, StarPortId, _starPortStock);
            SendCredits(session, me);
        }

        /// <summary>
        /// Paid in BlackDollars; a full repair and an Earth jump each start their cooldown and are
        /// refused while it runs. The player has no corporation and no rift is open.
        /// </summary>
        private void Purchase(ClientSession session, PlayerAccount me, PurchaseItem item)
        {
            switch (item)
            {
                case PurchaseItem.FullRepair:
                    if (!Pay(session, me, FullRepairCost, me.RepairReady))
                    {
                        return;
                    }
                    me.Hull = me.MaxHull;
                    me.RepairReady = DateTime.UtcNow.AddMilliseconds(RepairCooldownMS);
                    SendMyShip(session, me);
                    SendCooldowns(session, me);
                    break;
                case PurchaseItem.EarthJump:
                    if (!Pay(session, me, EarthJumpCost, me.EarthJumpReady))
                    {
                        return;
                    }
                    me.EarthJumpReady = DateTime.UtcNow.AddMilliseconds(EarthJumpCooldownMS);
                    SendCooldowns(session, me);
                    MoveTo(session, me, new List<KeyValuePair<sbyte, sbyte>> { new KeyValuePair<sbyte, sbyte>(HomeX, HomeY) });
                    break;
                case PurchaseItem.CorpJump:
                    Popup(session, "A corp jump needs a corporation.");
                    break;
                default:
                    Popup(session, "No rift is open.");
                    break;
            }
        }

        /// <summary>
        /// Takes the BlackDollars once the cooldown is over; otherwise a popup says why not.
        /// </summary>
        private static bool Pay(ClientSession session, PlayerAccount me, int blackDollars, DateTime ready)
        {
            if (ready > DateTime.UtcNow)
            {
                Popup(session, "That is not ready yet.");
                return false;
            }
            if (me.BlackDollars < blackDollars)
            {
                Popup(session, string.Format("That requires {0} BlackDollars!", blackDollars));
                return false;
            }
            me.BlackDollars -= blackDollars;
            SendCredits(session, me);
            return true;
        }

        /// <summary>
        /// Organics, gas, metals, radioactives, dark matter, as the client sends them.
        /// </summary>
        private static int[] ReadResources(ByteBuffer input)
        {
            int[] amounts = new int[5];
            amounts[(int)ResourceType.Organic] = input.GetInt();
            amounts[(int)ResourceType.Gas] = input.GetInt();
            amounts[(int)ResourceType.Metal] = input.GetInt();
            amounts[(int)ResourceType.Radioactives] = input.GetInt();
            amounts[(int)ResourceType.DarkMatter] = input.GetInt();
            return amounts;
        }

        /// <summary>
        /// Cargo up (direction 1) or down (-1, never below zero); traded at the starport's prices
        /// when paid.
        /// </summary>
        private void Resources(ClientSession session, PlayerAccount me, int[] amounts, int direction, bool paid)
        {
            int credits = 0;
            for (int i = 0; i < amounts.Length; i++)
            {
                int amount = direction < 0 ? Math.Min(Math.Max(amounts[i], 0), me.Cargo[i]) : Math.Max(amounts[i], 0);
                amounts[i] = amount;
                credits += direction < 0 ? ((ResourceType)i).SellValue(amount) : -((ResourceType)i).BuyCost(amount);
            }
            if (paid && me.Credits + credits < 0)
            {
                Popup(session, "You cannot afford that.");
                return;
            }
            for (int i = 0; i < amounts.Length; i++)
            {
                me.Cargo[i] += direction * amounts[i];
            }
            // The credits go first: the ship's update redraws the market from the bank's credits.
            if (paid)
            {
                me.Credits += credits;
                SendCredits(session, me);
            }
            SendMyShip(session, me);
        }

        private void SellAllExceptMetals(ClientSession session, PlayerAccount me)
        {
            int[] amounts = (int[])me.Cargo.Clone();
            amounts[(int)ResourceType.Metal] = 0;
            Resources(session, me, amounts, -1, true);
        }

        /// <summary>
        /// The server flies the whole course at once: a location update per sector.
        /// </summary>
        private void Course(ClientSession session, PlayerAccount me, ByteBuffer input)
        {
            int count = input.GetShort();
            List<KeyValuePair<sbyte, sbyte>> path = new List<KeyValuePair<sbyte, sbyte>>();
            for (int i = 0; i < count; i++)
            {
                path.Add(new KeyValuePair<sbyte, sbyte>(input.Get(), input.Get()));
            }
            MoveTo(session, me, path);
        }

        private void MoveTo(ClientSession session, PlayerAccount me, List<KeyValuePair<sbyte, sbyte>> path)
        {
            if (path.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<sbyte, sbyte> step in path)
            {
                me.X = step.Key;
                me.Y = step.Value;
                SendSector(session, me.X, me.Y);
                session.Send(Opcode.UpdatePlayerLocation, Location(me.PlayerId, me.X, me.Y));
            }
            SendSectorEntities(session, me);
        }

        private void AuctionBid(ClientSession session, PlayerAccount me, int id, int bid)
        {
            AuctionListing auction;
            if (!_auctions.TryGetValue(id, out auction) || bid < auction.NextBid || me.Credits < bid)
            {
                Popup(session, "You cannot bid that on this auction.");
                return;
            }
            me.Credits -= bid;
            auction.BidderId = me.PlayerId;
            auction.NextBid = bid * 11 / 10 + 1;
            SendCredits(session, me);
            SendToAll(Opcode.UpdateAuction, Auction(auction));
        }

        /// <summary>
        /// Paid at the auction's price in that currency; the item goes to the bank.
        /// </summary>
        private void AuctionBuyout(ClientSession session, PlayerAccount me, int id, CurrencyType currency)
        {
            AuctionListing auction;
            _auctions.TryGetValue(id, out auction);
            bool credits = currency == CurrencyType.NormalCredits;
            int price = auction == null ? 0 : credits ? auction.BuyoutCredits : auction.BuyoutBlackDollars;
            if (price <= 0 || (credits ? me.Credits : me.BlackDollars) < price)
            {
                Popup(session, "You cannot buy that auction out.");
                return;
            }
            if (credits)
            {
                me.Credits -= price;
            }
            else
            {
                me.BlackDollars -= price;
            }
            RemoveAuction(auction, me);
            SendCredits(session, me);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
        }

        private void AuctionCancel(ClientSession session, PlayerAccount me, int id)
        {
            AuctionListing auction;
            if (!_auctions.TryGetValue(id, out auction) || auction.OwnerId != me.PlayerId)
            {
                Popup(session, "Only your own auctions can be cancelled.");
                return;
            }
            RemoveAuction(auction, me);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
        }

        /// <summary>
        /// The item (from the ship or the bank) goes up for two days for the posting fee.
        /// </summary>
        private void AuctionCreate(ClientSession session, PlayerAccount me, EquipmentItem item, int bid, int buyout)
        {
            if (me.Credits < item.AuctionPostCost)
            {
                Popup(session, "You cannot afford the posting fee.");
                return;
            }
            if (!me.Inventory.Remove(item) && !me.Bank.Remove(item))
            {
                Log("AuctionCreate: " + me.Name + " has no such item");
                return;
            }
            me.Credits -= item.AuctionPostCost;
            AuctionListing auction = AddAuction(item, buyout, 0, bid, 48);
            auction.OwnerId = me.PlayerId;
            SendItems(session, Opcode.UpdateEntityInventory, me.ShipId, me.Inventory);
            SendItems(session, Opcode.UpdatePlayerBank, -1, me.Bank);
            SendCredits(session, me);
            SendToAll(Opcode.UpdateAuction, Auction(auction));
        }

        private void RemoveAuction(AuctionListing auction, PlayerAccount to)
        {
            _auctions.Remove(auction.Id);
            to.Bank.Add(auction.Item);
            ByteBuffer id = new ByteBuffer();
            id.Write(auction.Id);
            SendToAll(Opcode.RemoveAuction, id);
        }

        private AuctionListing AddAuction(EquipmentItem item, int buyoutCredits, int buyoutBlackDollars, int nextBid, int hours)
        {
            AuctionListing auction = new AuctionListing();
            auction.Id = _nextAuctionId++;
            auction.Item = item;
            auction.OwnerId = OtherPlayerId;
            auction.BuyoutCredits = buyoutCredits;
            auction.BuyoutBlackDollars = buyoutBlackDollars;
            auction.NextBid = nextBid;
            auction.Ends = DateTime.UtcNow.AddHours(hours);
            _auctions[auction.Id] = auction;
            return auction;
        }

        // ---- message payloads ----

        private static bool IsHome(PlayerAccount account)
        {
            return account.X == HomeX && account.Y == HomeY;
        }

        private ByteBuffer Corporation()
        {
            ByteBuffer corp = new ByteBuffer();
            corp.Write(OtherCorpId);
            corp.Write("Free Traders");
            corp.Write((short)-1);
            corp.Write(_corpResearched);
            return corp;
        }

        private void SendToAll(Opcode opcode, ByteBuffer payload)
        {
            SendToOthers(null, opcode, payload);
        }

        private void SendToOthers(ClientSession except, Opcode opcode, ByteBuffer payload)
        {
            foreach (ClientSession other in _sessions.Where(s => s != except && s.Account != null))
            {
                other.Send(opcode, payload);
            }
        }

        private static void Popup(ClientSession session, string text)
        {
            ByteBuffer popup = new ByteBuffer();
            popup.Write(text);
            popup.Write(true);
            session.Send(Opcode.PopupMessage, popup);
        }

        private static void SendMyShip(ClientSession session, PlayerAccount me)
        {
            ByteBuffer ship = Entity(me.ShipId, EntityType.Ship, RelationType.SELF);
            me.WriteShip(ship);
            session.Send(Opcode.EntityArrive, ship);
        }

        /// <summary>
        /// Attack, move, harvest, repair and Earth jump: milliseconds left on each.
        /// </summary>
        private static void SendCooldowns(ClientSession session, PlayerAccount me)
        {
            ByteBuffer cooldowns = new ByteBuffer();
            foreach (DateTime ready in new[] { me.AttackReady, DateTime.MinValue, DateTime.MinValue, me.RepairReady, me.EarthJumpReady })
            {
                cooldowns.Write((int)Math.Max(0, (ready - DateTime.UtcNow).TotalMilliseconds));
            }
            session.Send(Opcode.UpdatePlayerCooldowns, cooldowns);
        }

        private static void SendCredits(ClientSession session, PlayerAccount me)
        {
            ByteBuffer credits = new ByteBuffer();
            credits.Write(me.Credits);
            credits.Write(me.BlackDollars);
            credits.Write(me.RewardPoints);
            credits.Write(me.CombatPoints);
            session.Send(Opcode.UpdatePlayerCredits, credits);
        }

        /// <summary>
        /// Nineteen bytes, zero for an owned class.
        /// </summary>
        private static void SendShips(ClientSession session, PlayerAccount me)
        {
            ByteBuffer ships = new ByteBuffer();
            foreach (bool owned in me.OwnedShips)
            {
                ships.Write((sbyte)(owned ? 0 : 1));
            }
            session.Send(Opcode.UpdatePlayerShips, ships);
        }

        /// <summary>
        /// An entity's inventory (with its id first) or the bank (sourceId negative).
        /// </summary>
        private static void SendItems(ClientSession session, Opcode opcode, int sourceId, List<EquipmentItem> items)
        {
            ByteBuffer data = new ByteBuffer();
            if (sourceId >= 0)
            {
                data.Write(sourceId);
            }
            data.Write((sbyte)items.Count);
            foreach (EquipmentItem item in items)
            {
                item.Write(data);
            }
            session.Send(opcode, data);
        }

        /// <summary>
        /// The entity header: id, type, then the relation byte every entity's data starts with.
        /// </summary>
        private static ByteBuffer Entity(int id, EntityType type, RelationType relation)
        {
            ByteBuffer data = new ByteBuffer();
            data.Write(id);
            data.Write((sbyte)type);
            data.Write((sbyte)relation);
            return data;
        }

        private static void Combat(ByteBuffer data, int hull)
        {
            data.Write((short)hull);
            data.Write(false);
            data.Write(false);
        }

        private static void Owner(ByteBuffer data, int playerId, short corpId)
        {
            data.Write(playerId);
            data.Write(corpId);
            data.Write((short)-1);
        }

        private static ByteBuffer Player(string name, int id, bool hardcore)
        {
            ByteBuffer player = new ByteBuffer();
            player.Write(name);
            player.Write(id);
            player.Write(hardcore);
            player.Write((sbyte)0);
            for (int i = 0; i < 7; i++)
            {
                player.Write((sbyte)0);
            }
            return player;
        }

        private static ByteBuffer PlayerStatus(int id, short corpId, bool online)
        {
            ByteBuffer status = new ByteBuffer();
            status.Write(id);
            status.Write(corpId);
            status.Write(online);
            status.Write((sbyte)0);
            return status;
        }

        private static ByteBuffer Location(int id, sbyte x, sbyte y)
        {
            ByteBuffer location = new ByteBuffer();
            location.Write(id);
            location.Write(x);
            location.Write(y);
            location.Write(false);
            return location;
        }

        private static ByteBuffer ChatLine(string text, string receiver, string sender, ChatType type)
        {
            ByteBuffer chat = new ByteBuffer();
            chat.Write(text);
            chat.Write(receiver);
            chat.Write(sender);
            chat.Write((sbyte)type);
            return chat;
        }

        private static ByteBuffer Auction(AuctionListing auction)
        {
            ByteBuffer data = new ByteBuffer();
            data.Write(auction.Id);
            auction.Item.Write(data);
            data.Write(auction.OwnerId);
            data.Write(auction.BidderId);
            data.Write(auction.BuyoutCredits);
            data.Write(auction.BuyoutBlackDollars);
            data.Write(auction.NextBid);
            data.Write((int)Math.Max(0, (auction.Ends - DateTime.UtcNow).TotalMilliseconds));
            return data;
        }

        private static bool Replace(List<EquipmentItem> items, EquipmentItem item, EquipmentItem upgrade)
        {
            int i = items.IndexOf(item);
            if (i < 0)
            {
                return false;
            }
            if (upgrade == null)
            {
                items.RemoveAt(i);
            }
            else
            {
                items[i] = upgrade;
            }
            return true;
        }
    }
}
