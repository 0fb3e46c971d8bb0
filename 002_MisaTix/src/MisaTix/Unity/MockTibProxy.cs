using System;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;
using UnityEngine;

namespace MisaTix.Unity
{
    /// <summary>
    /// Debug helper placed in a scene beside the test harnesses (PooledEntityListTester): it plays
    /// the server's part for entities made on the client, putting them into the game state as if
    /// the server had sent them. The first one awake is MockInstance.
    /// </summary>
    public class MockTibProxy : MonoBehaviour
    {
        private static readonly System.Random Random = new System.Random();

        public static MockTibProxy MockInstance { get; private set; }

        /// <summary>
        /// Where mock entities go: the game state's entities in the player's sector.
        /// </summary>
        public MockLocalEntities localEntities { get; private set; }

        /// <summary>
        /// What the mock entities read from the game state: the player's sector.
        /// </summary>
        public MockGameState moqGameState { get; private set; }

        /// <summary>
        /// An id the state has no entity for yet, above the server's own ids, for the mock entity
        /// factories.
        /// </summary>
        internal static int NewEntityId(IGameState state)
        {
            int id;
            do
            {
                id = Random.Next(1000000, int.MaxValue);
            }
            while (state.Entities.Get<Entity>(id) != null);
            return id;
        }

        /// <summary>
        /// A random whole number from min up to, not including, max.
        /// </summary>
        internal static int Range(int min, int max)
        {
            return Random.Next(min, max);
        }

        /// <summary>
        /// A random value of the enum.
        /// </summary>
        internal static T Pick<T>() where T : struct, Enum
        {
            T[] values = Enum.GetValues<T>();
            return values[Random.Next(values.Length)];
        }

        private void Awake()
        {
            if (MockInstance == null)
            {
                MockInstance = this;
            }
            localEntities = new MockLocalEntities();
            moqGameState = new MockGameState();
        }

        private void OnDestroy()
        {
            if (MockInstance == this)
            {
                MockInstance = null;
            }
        }
    }
}
