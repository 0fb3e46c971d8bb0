using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
    /// <summary>
    /// An NPC made on the client for the test harnesses.
    /// </summary>
    public class MockNpc : Npc
    {
        private MockNpc(IGameState state, int id) : base(state, id)
        {
        }

        /// <summary>
        /// A hostile NPC of a random class and level with some of its hull left, with a new id,
        /// not yet in the sector.
        /// </summary>
        public static MockNpc GenerateRandom(IGameState state)
        {
            MockNpc npc = new MockNpc(state, MockTibProxy.NewEntityId(state));
            NpcClass npcClass = MockTibProxy.Pick<NpcClass>();
            NpcLevel level = MockTibProxy.Pick<NpcLevel>();
            // The hull is drawn once the class and level give the maximum.
            npc.Set(Data(npcClass, level, 0));
            npc.Set(Data(npcClass, level, MockTibProxy.Range(1, npc.MaxHull + 1)));
            return npc;
        }

        /// <summary>
        /// The fields in the order the server sends them: relation, hull, grappled, stunned,
        /// class, level.
        /// </summary>
        private static ByteBuffer Data(NpcClass npcClass, NpcLevel level, int hull)
        {
            ByteBuffer data = new ByteBuffer();
            data.Write((sbyte)RelationType.Enemy);
            data.Write((short)hull);
            data.Write(false);
            data.Write(false);
            data.Write((sbyte)npcClass);
            data.Write((sbyte)level);
            return data;
        }
    }
}
