using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
    /// <summary>
    /// An asteroid made on the client for the test harnesses.
    /// </summary>
    public class MockAsteroid : Asteroid
    {
        private MockAsteroid(IGameState state, int id) : base(state, id)
        {
        }

        /// <summary>
        /// A neutral asteroid of a random class, with a new id, not yet in the sector.
        /// </summary>
        public static MockAsteroid GenerateRandom(IGameState state)
        {
            AsteroidClass asteroidClass;
            do
            {
                asteroidClass = MockTibProxy.Pick<AsteroidClass>();
            }
            while (asteroidClass == AsteroidClass.None);

            // The fields in the order the server sends them: relation, class.
            ByteBuffer data = new ByteBuffer();
            data.Write((sbyte)RelationType.Neutral);
            data.Write((sbyte)asteroidClass);

            MockAsteroid asteroid = new MockAsteroid(state, MockTibProxy.NewEntityId(state));
            asteroid.Set(data);
            return asteroid;
        }
    }
}
