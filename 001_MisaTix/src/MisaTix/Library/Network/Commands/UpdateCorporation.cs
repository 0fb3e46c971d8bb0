/*
 * Decodes a corporation record and applies it to the matching object from state.Corporations,
 * linking its alliance through state.Alliances.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// Corporation id, name, alliance id (negative for none), researched technology bits.
    /// </summary>
    public class UpdateCorporation : Command
    {
        private readonly short _id;
        private readonly string _name;
        private readonly short _allianceId;
        private readonly int _researched;

        protected internal UpdateCorporation(IByteBuffer input)
        {
            _id = input.GetShort();
            _name = input.GetString();
            _allianceId = input.GetShort();
            _researched = input.GetInt();
        }

        public override void Execute(GameState state)
        {
            ClientCorporation corp = state.Corporations.Get(_id);
            corp.Name = _name;
            corp.Alliance = state.Alliances.Get(_allianceId);
            // Every update builds a new Technology from the bits, which replaces the old one
            // rather than merging with it.
            corp.Tech = new Technology(_researched);
        }
    }
}
