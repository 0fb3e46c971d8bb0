/*
 * Decodes one alliance record and copies it onto the alliance object from state.Alliances. The
 * leader is resolved through state.Corporations and the home sector through state.Map. The
 * constructor's read order is the order of the fields on the wire.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// Alliance id, name, leading corporation id, home sector x, y (x negative for none), rift.
    /// </summary>
    public class UpdateAlliance : Command
    {
        private readonly short _id;
        private readonly string _name;
        private readonly short _leaderId;
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly bool _rift;

        protected internal UpdateAlliance(IByteBuffer input)
        {
            _id = input.GetShort();
            _name = input.GetString();
            _leaderId = input.GetShort();
            _x = input.Get();
            _y = input.Get();
            _rift = input.GetBool();
        }

        public override void Execute(GameState state)
        {
            ClientAlliance alliance = state.Alliances.Get(_id);
            alliance.Name = _name;
            // The leader is looked up by id again on every update, so a change of leading
            // corporation replaces the previous link.
            alliance.Leader = state.Corporations.Get(_leaderId);
            alliance.Location = state.Map.Get(_rift, _x, _y);
        }
    }
}
