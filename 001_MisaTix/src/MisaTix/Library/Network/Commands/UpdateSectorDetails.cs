/*
 * Decodes the class and ownership details of one sector and applies them to the sector from
 * state.Map. The owning corporation and alliance are resolved by id through state.Corporations and
 * state.Alliances.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
    /// <summary>
    /// What UpdateSector leaves out: x, y, rift, sector class, Sol flag, owning corporation and
    /// alliance ids (negative for none).
    /// </summary>
    public class UpdateSectorDetails : Command
    {
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly bool _rift;
        private readonly SectorClass _class;
        private readonly bool _sol;
        private readonly short _corpId;
        private readonly short _allianceId;

        protected internal UpdateSectorDetails(IByteBuffer input)
        {
            _x = input.Get();
            _y = input.Get();
            _rift = input.GetBool();
            _class = (SectorClass)input.Get();
            _sol = input.GetBool();
            _corpId = input.GetShort();
            _allianceId = input.GetShort();
        }

        public override void Execute(GameState state)
        {
            // The sector is found by its rift flag and coordinates. All four fields are
            // overwritten on each update, so a later message with different owners replaces the
            // earlier ones.
            Sector s = state.Map.Get(_rift, _x, _y);
            s.Class = _class;
            s.IsSol = _sol;
            s.Corporation = state.Corporations.Get(_corpId);
            s.Alliance = state.Alliances.Get(_allianceId);
        }
    }
}
