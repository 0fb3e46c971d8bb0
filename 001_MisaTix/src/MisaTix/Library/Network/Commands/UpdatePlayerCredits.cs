/*
 * Reads the player's balances, three ints and a float in the order credits, black dollars, reward
 * points and combat points. Execute copies them onto the client bank.
 */
using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	public class UpdatePlayerCredits : Command
	{
		private readonly int _credits;
		private readonly int _blackDollars;
		private readonly float _rewardPoints;
		private readonly int _combatPoints;

		protected internal UpdatePlayerCredits( IByteBuffer input )
		{
			_credits = input.GetInt();
			_blackDollars = input.GetInt();
			// Reward points are the only fractional balance, read as a float between the two ints.
			_rewardPoints = input.GetFloat();
			_combatPoints = input.GetInt();
		}

		public override void Execute( Client.GameState state )
		{
			ClientBank bank = state.Bank;
			bank.Credits = _credits;
			bank.BlackDollars = _blackDollars;
			bank.RewardPoints = _rewardPoints;
			bank.CombatPoints = _combatPoints;
		}
	}
}
