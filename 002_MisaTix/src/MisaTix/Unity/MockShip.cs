using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
    /// <summary>
    /// Another player's ship made on the client for the test harnesses.
    /// </summary>
    public class MockShip : Ship
    {
        private MockShip(IGameState state, int id) : base(state, id)
        {
        }

        /// <summary>
        /// A neutral ship of a random class, flown by a new player named "Mock" and a number, with
        /// some of its hull left and a new id, not yet in the sector.
        /// </summary>
        public static MockShip GenerateRandom(IGameState state)
        {
            // Ids above the server's own, so no known player is renamed.
            int playerId = MockTibProxy.Range(1000000, int.MaxValue);
            state.Players.Get(playerId).SetName("Mock" + (playerId % 10000));

            ShipClass shipClass = (ShipClass)MockTibProxy.Range((int)ShipClass.OTIS, (int)ShipClass.Count);

            // The fields in the order the server sends them: relation, hull, grappled, stunned,
            // player, corporation and alliance (none), class, XP, PvP flag, five cargo amounts and
            // no equipped items.
            ByteBuffer data = new ByteBuffer();
            data.Write((sbyte)RelationType.Neutral);
            data.Write((short)MockTibProxy.Range(1, shipClass.BaseHull() + 1));
            data.Write(false);
            data.Write(false);
            data.Write(playerId);
            data.Write((short)-1);
            data.Write((short)-1);
            data.Write((sbyte)shipClass);
            data.Write(MockTibProxy.Range(0, 1000000));
            data.Write(false);
            for (int i = 0; i < 5; i++)
            {
                data.Write(MockTibProxy.Range(0, 1000));
            }
            data.Write((sbyte)0);

            MockShip ship = new MockShip(state, MockTibProxy.NewEntityId(state));
            ship.Set(data);
            return ship;
        }

        /// <summary>
        /// Puts the ship's player in the sector (off every sector with null).
        /// </summary>
        public void SetLocation(Sector sector)
        {
            Player.Location = sector;
        }
    }
}
