/*
 * Feeds server packets to the client through TestGame.Run, each test writing an opcode's payload
 * field by field, and checks how the game state decodes them. The areas covered are players, login
 * and location, the bank and buyables, and sectors with their corporations and alliances. They
 * also include arriving and leaving entities, inventories, auctions, moderators, chat and prompts.
 * TestGame records raised events and sent packets, so a reply the client sends is read back with
 * LastSent in the order its fields were written.
 */
using System.Linq;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Library.Network;
using Xunit;

namespace MisaTix.Tests
{
    public class CommandTests
    {
        [Fact]
        public void PlayerUpdatesFillThePlayer()
        {
            TestGame g = new TestGame();
            // UpdatePlayer payload: name, player ID 5, hardcore flag, ship skin, then seven zero
            // bytes.
            g.Run(Opcode.UpdatePlayer, b => { b.Write("Ann"); b.Write(5); b.Write(true); b.Write((sbyte)3); for (int i = 0; i < 7; i++) b.Write((sbyte)0); });
            // UpdatePlayerStats payload: player ID, five shorts for kills, deaths, garrison kills,
            // garrison defends and PvP rating, then the bounty.
            g.Run(Opcode.UpdatePlayerStats, b => { b.Write(5); for (short i = 1; i <= 5; i++) b.Write(i); b.Write(900); });
            ClientPlayer p = g.State.Players.Get(5);
            Assert.Equal("Ann", p.Name);
            Assert.True(p.Hardcore);
            Assert.Equal(3, p.ShipSkin);
            Assert.Equal(1, p.LastChangeFlagID);
            Assert.Equal(new short[] { 1, 2, 3, 4, 5 }, new[] { p.Kills, p.Deaths, p.GarrisonKills, p.GarrisonDefends, p.PvpRating });
            Assert.Equal(900, p.Bounty);

            for (int i = 0; i < 2; i++)
            {
                // The same status (ID 5 in corporation 2, online, rank officer) is sent twice.
                g.Run(Opcode.UpdatePlayerStatus, b => { b.Write(5); b.Write((short)2); b.Write(true); b.Write((sbyte)CorpRankType.Officer); });
            }
            Assert.Same(g.State.Corporations.Get(2), p.MyCorporation);
            Assert.Equal(CorpRankType.Officer, p.Rank);
            // Only one online status event is raised, so the repeated status does not repeat the
            // event.
            PlayerOnlineStatusChangedEventArgs e = Assert.Single(g.Events.OfType<PlayerOnlineStatusChangedEventArgs>());
            Assert.True(e.IsOnline);
            Assert.Same(p, e.Source);
        }

        [Fact]
        public void LoadLogsInAndLocationMovesThePlayer()
        {
            TestGame g = new TestGame();
            // LogIn puts player 7 with ship 100 at sector (3,4) of normal space.
            g.LogIn(3, 4);
            Assert.True(g.State.IsLoggedIn);
            Assert.Equal(7, g.State.MyPlayer.ID);
            Assert.Same(g.State.Entities.Get<Ship>(100), g.State.MyShip);
            Assert.NotNull(g.Last<LoginSuccessEventArgs>());
            Sector s = g.State.Map.Get(false, 3, 4);
            Assert.Same(s, g.State.MyLoc);
            Assert.Same(s, g.Last<LocationChangedEventArgs>().Location);
            Assert.Contains(g.State.MyPlayer, s.Players);

            // A location byte of -1 takes the player out of any sector: MyLoc becomes null and the
            // old sector's player count drops to 0.
            g.Run(Opcode.UpdatePlayerLocation, b => { b.Write(7); b.Write((sbyte)-1); });
            Assert.Null(g.State.MyLoc);
            Assert.Equal(0, s.PlayerCount);
        }

        [Fact]
        public void BankCreditsBuyablesCooldownsAndShips()
        {
            TestGame g = new TestGame();
            // The payload is credits, BlackDollars, reward points as a float, then combat points,
            // read back below in that order.
            g.Run(Opcode.UpdatePlayerCredits, b => { b.Write(1000); b.Write(50); b.Write(2.5f); b.Write(7); });
            // Bank payload: an item count byte, then each item.
            g.Run(Opcode.UpdatePlayerBank, b => { b.Write((sbyte)1); TestGame.Item().Write(b); });
            g.Run(Opcode.UpdatePlayerBuyables, b => { for (short i = 1; i <= 5; i++) b.Write(i); b.Write((sbyte)20); b.Write((sbyte)30); b.Write(true); b.Write(false); b.Write(false); b.Write(true); });
            // Five cooldowns in milliseconds. Only the second is set, and the asserts tie it to
            // the move cooldown, which shows 4500 ms as "5".
            g.Run(Opcode.UpdatePlayerCooldowns, b => { b.Write(0); b.Write(4500); b.Write(0); b.Write(0); b.Write(0); });
            g.Run(Opcode.UpdatePlayerShips, b => { for (int i = 0; i < 19; i++) b.Write((sbyte)(i == 2 ? 0 : 1)); });

            ClientBank bank = g.State.Bank;
            Assert.Equal(new[] { 1000, 50, 7 }, new[] { bank.Credits, bank.BlackDollars, bank.CombatPoints });
            Assert.Equal(2.5f, bank.RewardPoints);
            Assert.Equal(1, bank.ItemCount);
            Assert.Single(g.Last<BankChangedEventArgs>().Items);
            ClientBuyables buy = g.State.Buyables;
            Assert.Equal(new short[] { 1, 2, 3, 4, 5 }, new[] { buy.HyperDrive, buy.SuperCharge, buy.Tactics, buy.MindSurge, buy.Accelerate });
            Assert.Equal(new sbyte[] { 20, 30 }, new[] { buy.BankCap, buy.InventoryCap });
            Assert.True(buy.HyperDriveSuspended && buy.MindSurgeSuspended && !buy.TacticsSuspended);
            Assert.True(g.State.AttackCooldown.IsFinished);
            Assert.False(g.State.MoveCooldown.IsFinished);
            Assert.Equal("5", g.State.MoveCooldown.RemainingSecondsString);
            Assert.True(g.State.Ships[(ShipClass)2]);
            Assert.False(g.State.Ships[(ShipClass)3]);
        }

        [Fact]
        public void SectorUpdatesDecodeLinksStatusAndOwners()
        {
            TestGame g = new TestGame();
            // Links N (bit 1) and W (bit 7); status 104 = rift + PirateEngaged, which carries a
            // timer; asteroid 103 = starport with asteroid 3; 127 = capture point with an owner.
            g.Run(Opcode.UpdateSector, b => { b.Write((sbyte)5); b.Write((sbyte)6); b.Write(unchecked((sbyte)0x82)); b.Write((sbyte)104); b.Write((sbyte)103); b.Write(2500); b.Write((sbyte)127); b.Write((short)9); });
            // Status 104 includes the rift flag, so the sector is looked up in rift space with
            // Map.Get(true, …). The timer 2500 reads back as 2 whole seconds.
            Sector s = g.State.Map.Get(true, 5, 6);
            // Links resolve to the neighbouring sectors in the same space; an unset direction such
            // as NE stays null.
            Assert.Same(g.State.Map.Get(true, 5, 5), s.N);
            Assert.Same(g.State.Map.Get(true, 4, 6), s.W);
            Assert.Null(s.NE);
            Assert.True(s.StarPort);
            Assert.Equal((AsteroidClass)3, s.Asteroid);
            Assert.Equal(SectorStatus.PirateEngaged, s.Status);
            Assert.Equal(2, s.StatusTimeSeconds);
            Assert.True(s.CapturePoint);
            Assert.Same(g.State.Alliances.Get(9), s.CapturePointOwner);

            // A zero link mask, status 0 and sbyte.MinValue in the asteroid byte give a plain
            // sector with no timer. The capture byte 0 is followed by no owner short.
            g.Run(Opcode.UpdateSector, b => { b.Write((sbyte)1); b.Write((sbyte)1); b.Write((sbyte)0); b.Write((sbyte)0); b.Write(sbyte.MinValue); b.Write((sbyte)0); });
            Sector plain = g.State.Map.Get(false, 1, 1);
            Assert.False(plain.StarPort || plain.CapturePoint);
            Assert.Equal(AsteroidClass.None, plain.Asteroid);
            Assert.Equal(SectorStatus.Normal, plain.Status);
            Assert.Null(plain.CapturePointOwner);

            // Corporation 2, named Miners, belongs to alliance 3; tech value 1 sets AdvancedDrones
            // and counts one point used.
            g.Run(Opcode.UpdateCorporation, b => { b.Write((short)2); b.Write("Miners"); b.Write((short)3); b.Write(1); });
            // Alliance 3, named Pact, is led by corporation 2 and located at sector (1,1).
            g.Run(Opcode.UpdateAlliance, b => { b.Write((short)3); b.Write("Pact"); b.Write((short)2); b.Write((sbyte)1); b.Write((sbyte)1); b.Write(false); });
            // Details for sector (1,1): its class, a true flag read back as IsSol, then owner
            // corporation 2 and alliance 3.
            g.Run(Opcode.UpdateSectorDetails, b => { b.Write((sbyte)1); b.Write((sbyte)1); b.Write(false); b.Write((sbyte)SectorClass.Frontier); b.Write(true); b.Write((short)2); b.Write((short)3); });
            ClientCorporation corp = g.State.Corporations.Get(2);
            ClientAlliance alliance = g.State.Alliances.Get(3);
            Assert.Equal("Miners", corp.Name);
            Assert.True(corp.Tech.AdvancedDrones);
            Assert.Equal(1, corp.Tech.PointsUsed);
            Assert.True(corp.IsAllianceLeader);
            Assert.Same(corp, Assert.Single(alliance.Members));
            Assert.Same(plain, alliance.Location);
            Assert.Equal(SectorClass.Frontier, plain.Class);
            Assert.True(plain.IsSol);
            Assert.Same(corp, plain.Corporation);
            Assert.Same(alliance, plain.Alliance);
        }

        [Fact]
        public void EntitiesArriveFillColumnsAndExit()
        {
            TestGame g = new TestGame();
            g.LogIn(3, 3);
            g.State.MySettings = new MisaTix.Library.Client.Settings.AccountSettings();
            // Asteroid arrivals carry one extra class byte, while the starport has none. Entity
            // 200 arrives twice: the second arrival only updates its class to 3, so three packets
            // raise two arrival events.
            g.Run(Opcode.EntityArrive, b => { b.Write(200); b.Write((sbyte)EntityType.Asteroid); b.Write((sbyte)RelationType.Neutral); b.Write((sbyte)2); });
            g.Run(Opcode.EntityArrive, b => { b.Write(201); b.Write((sbyte)EntityType.Starport); b.Write((sbyte)RelationType.Neutral); });
            g.Run(Opcode.EntityArrive, b => { b.Write(200); b.Write((sbyte)EntityType.Asteroid); b.Write((sbyte)RelationType.Neutral); b.Write((sbyte)3); });
            StarPort port = g.State.Local.StarPort;
            Asteroid rock = g.State.Entities.Get<Asteroid>(200);
            Assert.Equal(201, port.ID);
            Assert.Equal((AsteroidClass)3, rock.Class);
            Assert.Equal(2, g.Events.OfType<EntityArriveEventArgs>().Count());
            // By default column A lists the asteroid before the starport.
            Assert.Equal(new Entity[] { rock, port }, g.State.Local.ColumnA);

            // Column A reads the live settings: a sort order of -1 moves the starport first, and
            // clearing the asteroid flag hides asteroids.
            g.State.MySettings.EntityList.ColumnA.StarPort.SortOrder = -1;
            Assert.Equal(new Entity[] { port, rock }, g.State.Local.ColumnA);
            g.State.MySettings.EntityList.ColumnA.Asteroid.Value = false;
            Assert.Equal(new Entity[] { port }, g.State.Local.ColumnA);

            // EntityExit carries only the ID; the exit event still reports the removed starport.
            g.Run(Opcode.EntityExit, b => b.Write(201));
            Assert.Null(g.State.Local.StarPort);
            Assert.Same(port, g.Last<EntityExitEventArgs>().Source);
            g.MoveTo(4, 4);
            Assert.Empty(g.State.Local.ColumnB);
        }

        [Fact]
        public void InventoryGoesToTheShip()
        {
            TestGame g = new TestGame();
            g.LogIn(1, 1);
            // Entity 100 is the own ship from LogIn; the payload is the entity ID, a count byte
            // and the items.
            g.Run(Opcode.UpdateEntityInventory, b => { b.Write(100); b.Write((sbyte)1); TestGame.Item().Write(b); });
            Assert.Single(g.State.MyShip.Inventory);
            Assert.Same(g.State.MyShip, g.Last<InventoryChangedEventArgs>().Source);
        }

        [Fact]
        public void InventoryAndBankOfMoreThan127ItemsDecodeWhole()
        {
            TestGame g = new TestGame();
            g.LogIn(1, 1);
            // The count byte is unsigned: 130 items, not -126.
            g.Run(Opcode.UpdateEntityInventory, b => { b.Write(100); b.Write(unchecked((sbyte)130)); for (int i = 0; i < 130; i++) TestGame.Item().Write(b); });
            Assert.Equal(130, g.State.MyShip.Inventory.Count);
            // The bank's count byte is also read as unsigned.
            g.Run(Opcode.UpdatePlayerBank, b => { b.Write(unchecked((sbyte)130)); for (int i = 0; i < 130; i++) TestGame.Item().Write(b); });
            Assert.Equal(130, g.State.Bank.ItemCount);
        }

        [Fact]
        public void AuctionsAndModerators()
        {
            TestGame g = new TestGame();
            // Auction 5 carries an item, owner player 8 and bidder -1 (none), then four more ints;
            // the last, 60000, is the remaining time in ms.
            g.Run(Opcode.UpdateAuction, b => { b.Write(5); TestGame.Item().Write(b); b.Write(8); b.Write(-1); b.Write(100); b.Write(0); b.Write(60); b.Write(60000); });
            ClientAuction a = g.State.Auctions.Get(5);
            Assert.Same(g.State.Players.Get(8), a.Owner);
            Assert.Null(a.Bidder);
            Assert.True(a.CanBid && a.CanBuyout() && !a.CanCancel);
            // A buyout without a currency is allowed, but one in BlackDollars is refused.
            Assert.False(a.CanBuyout(CurrencyType.BlackDollar));
            Assert.True(a.Time.RemainingMS > 59000);
            Assert.Equal(1, a.LastChangeFlagID);
            // DoBid sends the auction ID and then the bid amount, 60 here.
            a.DoBid();
            IByteBuffer sent = g.LastSent(Opcode.AuctionBid);
            Assert.Equal(5, sent.GetInt());
            Assert.Equal(60, sent.GetInt());
            g.Run(Opcode.RemoveAuction, b => b.Write(5));
            Assert.Empty(g.State.Auctions.Values);

            g.Run(Opcode.UpdateModerators, b => { b.Write((sbyte)1); b.Write("Mod"); });
            // The names land in the static GameSettings.ModeratorList, which is shared by every
            // test that reads it.
            Assert.Equal(new[] { "Mod" }, GameSettings.ModeratorList);
        }

        [Fact]
        public void ChatPopupsAndPrompts()
        {
            TestGame g = new TestGame();
            g.LogIn(1, 1);
            foreach (string sender in new[] { "Bob", "Cy", "Me" })
            {
                // Three personal messages to Me, the last one sent by Me.
                g.Run(Opcode.ChatMessage, b => { b.Write("hi"); b.Write("Me"); b.Write(sender); b.Write((sbyte)ChatType.Personal); });
            }
            StringBuilder sb = new StringBuilder();
            g.Last<ChatEventArgs>().AppendText(sb);
            Assert.Equal("To Me: hi", sb.ToString());
            // GetNextReply offers the other senders newest first and wraps around: Cy, Bob, then
            // Cy again; Me is never offered.
            Assert.Equal(new[] { "/Cy ", "/Bob ", "/Cy " }, new[] { g.State.GetNextReply(), g.State.GetNextReply(), g.State.GetNextReply() });

            // Popup payload: the text, then whether the popup can be closed.
            g.Run(Opcode.PopupMessage, b => { b.Write("Bad password"); b.Write(false); });
            PopupWindowEventArgs popup = g.Last<PopupWindowEventArgs>();
            Assert.Equal("Bad password", popup.Text);
            Assert.False(popup.CanClose);

            g.Run(Opcode.AcceptDeclinePrompt, b => { b.Write(9); b.Write("Join?"); });
            // Declining replies with the prompt ID 9 followed by false.
            g.Last<AcceptDeclineWindowEventArgs>().Decline();
            IByteBuffer reply = g.LastSent(Opcode.AcceptDeclineReply);
            Assert.Equal(9, reply.GetInt());
            Assert.False(reply.GetBool());
        }
    }
}
