/*
 * Reads five cooldown durations in milliseconds, for attack, move, harvest, repair and the Earth
 * jump. Execute passes each one to the matching timer in GameState. The read order must match the
 * order the packet sends them.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerCooldowns : Command
	{
		private readonly int _attackCooldownMS;
		private readonly int _moveCooldownMS;
		private readonly int _harvestCooldownMS;
		private readonly int _repairCooldownMS;
		private readonly int _earthJumpTimeMS;

		protected internal UpdatePlayerCooldowns( IByteBuffer input )
		{
			_attackCooldownMS = input.GetInt();
			_moveCooldownMS = input.GetInt();
			_harvestCooldownMS = input.GetInt();
			_repairCooldownMS = input.GetInt();
			_earthJumpTimeMS = input.GetInt();
		}

		public override void Execute( GameState state )
		{
			state.AttackCooldown.Set( _attackCooldownMS );
			state.MoveCooldown.Set( _moveCooldownMS );
			state.HarvestCooldown.Set( _harvestCooldownMS );
			state.RepairCooldown.Set( _repairCooldownMS );
			state.EarthJumpTime.Set( _earthJumpTimeMS );
		}
	}
}
