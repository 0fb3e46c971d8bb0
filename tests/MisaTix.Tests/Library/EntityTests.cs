/*
 * Checks how entity-arrive messages decode into typed entities and what taps on those entities do.
 * Each test builds a payload by hand: Head, then Owner, then fields specific to the type, in the
 * exact order the decoder reads them. It runs the payload through Arrive and fetches the entity by
 * the id at the start of the bytes. The class also acts as the UI and the connection, so shown
 * events and sent opcodes collect in two lists that the tap test inspects. Within one test these
 * lists only grow.
 */
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using MisaTix.Library.Network;
using Xunit;

namespace MisaTix.Tests
{
    public class EntityTests : IUserInterface, IConnection
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with an empty state and
        /// empty recording lists.
        /// </summary>
        private readonly GameState _state = new GameState();
        private readonly List<GameEventArgs> _shown = new List<GameEventArgs>();
        private readonly List<Opcode> _sent = new List<Opcode>();

        /// <summary>
        /// Hooking the state to this object routes its Show and Send calls into the two lists
        /// before any command runs.
        /// </summary>
        public EntityTests()
        {
            _state.UI = this;
            _state.Connection = this;
        }

        void IUserInterface.Show(GameEventArgs e)
        {
            _shown.Add(e);
        }

        void IConnection.Send(Opcode opcode, ByteBuffer payload)
        {
            // Only the opcode is kept and the payload is dropped, so tests here can check which
            // message went out but not its fields.
            _sent.Add(opcode);
        }

        /// <summary>
        /// Id, type, relation, then for combat entities hull, grappled and stunned, then the rest.
        /// </summary>
        private static ByteBuffer Head(int id, EntityType type, RelationType relation, short? hull)
        {
            ByteBuffer b = new ByteBuffer();
            b.Write(id);
            b.Write((sbyte)type);
            b.Write((sbyte)relation);
            // Passing null leaves out the combat block, as asteroids and cargo do. Any non-null
            // hull adds three fields, with grappled always true and stunned always false, which
            // the ship test asserts.
            if (hull.HasValue)
            {
                b.Write(hull.Value);
                b.Write(true);
                b.Write(false);
            }
            return b;
        }

        /// <summary>
        /// Call right after Head for owned entity types and before their own fields: the player id,
        /// then two short values of -1.
        /// </summary>
        private static void Owner(ByteBuffer b, int player)
        {
            b.Write(player);
            b.Write((short)-1);
            b.Write((short)-1);
        }

        private T Arrive<T>(ByteBuffer b) where T : Entity
        {
            // The command consumes its own copy of the bytes. The id is then read from a second
            // fresh copy, whose first int is the id Head wrote, so Get<T> looks up exactly the
            // entity just decoded.
            Command.Create(Opcode.EntityArrive, new ByteBuffer(b.ToArray())).Execute(_state);
            return _state.Entities.Get<T>(new ByteBuffer(b.ToArray()).GetInt());
        }

        private Ship ArriveShip(int id, RelationType relation, int player)
        {
            ByteBuffer b = Head(id, EntityType.Ship, relation, 900);
            Owner(b, player);
            // Ship class, read back as ship.Class.
            b.Write((sbyte)2);
            b.Write(250);
            // Read back as PvPFlag.
            b.Write(true);
            // Resource amounts in the order Metals, Organics, Gas, Radioactives, DarkMatter,
            // matching the array comparison in the test.
            foreach (int amount in new[] { 10, 20, 30, 40, 50 })
            {
                b.Write(amount);
            }
            // Number of equipment entries that follow, each a slot type byte followed by the
            // item's own serialized form.
            b.Write((sbyte)2);
            b.Write((sbyte)ItemType.PrimaryWeapon);
            WeaponCache.Get((WeaponClass)1, 5, ItemRarity.RARE, 100, false, false).Write(b);
            b.Write((sbyte)ItemType.Shield);
            // The armor item is sent under the Shield slot; the test reads it back from both
            // Shield and Armor.
            ArmorCache.Get(ArmorClass.CITADEL_GAMBIT, 4, ItemRarity.RARE, 100, false, false).Write(b);
            return Arrive<Ship>(b);
        }

        [Fact]
        public void ShipDecodesOwnerCargoLevelAndEquipment()
        {
            // Naming player 7 before the ship arrives lets the ship's Title come out as its
            // owner's name.
            _state.Players.Get(7).SetName("Vera");
            Ship ship = ArriveShip(11, RelationType.Enemy, 7);
            Assert.Equal("Vera", ship.Title);
            Assert.Equal(RelationType.Enemy, ship.Relation);
            Assert.Equal((ShipClass)2, ship.Class);
            Assert.Equal(900, ship.Hull);
            Assert.True(ship.Grappled);
            Assert.False(ship.Stunned);
            Assert.True(ship.PvPFlag);
            Assert.Equal(new[] { 10, 20, 30, 40, 50 }, new[] { ship.Metals, ship.Organics, ship.Gas, ship.Radioactives, ship.DarkMatter });
            Assert.Equal(2.75f, ship.Level);
            // The weapon went into the PrimaryWeapon slot, but the item itself reports Weapon as
            // its type.
            Assert.Equal(ItemType.Weapon, ship.GetEquippedItem(ItemType.PrimaryWeapon).Type);
            Assert.Same(ship.GetEquippedItem(ItemType.Shield), ship.GetEquippedItem(ItemType.Armor));
            // No engine entry was sent, so that slot stays null.
            Assert.Null(ship.GetEquippedItem(ItemType.Engine));
            Assert.Equal(3 + 2, ship.UsedEP);
            Assert.Equal(10 + 2 + 1, ship.MaxEP);
            Assert.Equal(2000 + 1000 + 305 * 4, ship.MaxHull);
        }

        [Fact]
        public void OtherEntitiesDecodeTheirOwnFields()
        {
            // The hull sent is 5000, yet MaxHull is expected to be 30000, so an NPC's maximum does
            // not come from this field.
            ByteBuffer b = Head(20, EntityType.Npc, RelationType.Enemy, 5000);
            b.Write((sbyte)NpcClass.Hive);
            b.Write((sbyte)NpcLevel.ELITE);
            Npc npc = Arrive<Npc>(b);
            Assert.Equal("Elite Hive", npc.Title);
            Assert.Equal("<Heteroclite>", npc.SubTitle);
            Assert.Equal(30000, npc.MaxHull);

            // A class byte of 2 is expected to show as "Class III" in the title.
            b = Head(21, EntityType.Planet, RelationType.FRIEND, 100);
            Owner(b, 7);
            b.Write((sbyte)2);
            b.Write(0.25f);
            Planet planet = Arrive<Planet>(b);
            Assert.Equal("Class III Planet", planet.Title);
            Assert.Equal(19200, planet.MaxHull);
            Assert.Equal(0.25f, planet.Progress);

            b = Head(22, EntityType.Garrison, RelationType.SELF, 100);
            Owner(b, 7);
            // Garrison level 4, so the expected MaxHull works out to (38 + 4) * 480 = 20160.
            b.Write((sbyte)4);
            b.Write(0.5f);
            Garrison garrison = Arrive<Garrison>(b);
            Assert.Equal(4, garrison.Level);
            Assert.Equal((38 + 4) * 480, garrison.MaxHull);

            // No combat block here, so the asteroid class byte directly follows the relation.
            b = Head(23, EntityType.Asteroid, RelationType.Neutral, null);
            b.Write((sbyte)AsteroidClass.Sife);
            Asteroid asteroid = Arrive<Asteroid>(b);
            Assert.Equal(AsteroidClass.Sife, asteroid.Class);
            Assert.Equal("Sife Asteroid", asteroid.Title);
            Assert.Equal("<Metal>", asteroid.SubTitle);

            b = Head(24, EntityType.Cargo_Money, RelationType.Neutral, null);
            // Two ints follow; the title shows the second one, 3, not 500.
            b.Write(500);
            b.Write(3);
            CargoMoney money = Arrive<CargoMoney>(b);
            Assert.Equal(EntityType.Cargo_Money, money.Type);
            Assert.Equal("3 BlackDollars", money.Title);

            b = Head(25, EntityType.Cargo_Resources, RelationType.Neutral, null);
            b.Write((sbyte)ResourceType.Gas);
            b.Write(25);
            Assert.Equal("25 Gas", Arrive<CargoResource>(b).Title);
        }

        [Fact]
        public void TapsOpenDetailsOrAttackByRelation()
        {
            // On an enemy ship a click shows a detail event whose Source is the ship, and only a
            // long press makes it the attack target.
            Ship enemyShip = ArriveShip(30, RelationType.Enemy, 8);
            enemyShip.OnClick();
            Assert.Same(enemyShip, Assert.IsType<ShowEntityDetailEventArgs>(_shown[_shown.Count - 1]).Source);
            enemyShip.OnLongPress();
            Assert.Same(enemyShip, _state.MyAttackTarget);

            ByteBuffer b = Head(31, EntityType.Fighter, RelationType.Enemy, 100);
            Owner(b, 8);
            // On an enemy fighter a click toggles targeting: the first click sets MyAttackTarget,
            // the second clears it.
            Fighter fighter = Arrive<Fighter>(b);
            fighter.OnClick();
            Assert.Same(fighter, _state.MyAttackTarget);
            fighter.OnClick();
            Assert.Null(_state.MyAttackTarget);

            b = Head(32, EntityType.Intradictor, RelationType.FRIEND, 100);
            Owner(b, 8);
            Intradictor friend = Arrive<Intradictor>(b);
            // Count taken before the long press, so the checks below prove a friendly shows
            // exactly one event and gets no target.
            int shown = _shown.Count;
            friend.OnLongPress();
            Assert.Null(_state.MyAttackTarget);
            Assert.Equal(shown + 1, _shown.Count);

            b = Head(33, EntityType.Repair, RelationType.FRIEND, 100);
            Owner(b, 8);
            // A click on a friendly repair drone sends Repair, which the last recorded opcode
            // shows.
            Arrive<RepairDrone>(b).OnClick();
            Assert.Equal(Opcode.Repair, _sent[_sent.Count - 1]);
        }
    }
}
