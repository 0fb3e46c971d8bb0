using MisaTix.Library.Client;

namespace MisaTix.Library.Network.Commands
{
	/// <summary>
	/// Reads the player's purchased boosts and capacity limits, then copies them onto the client's
	/// ClientBuyables. The fields must be read in the exact wire order: five short counters, the
	/// bank and inventory caps as signed bytes, then four suspend flags. Counters and caps are
	/// assigned through properties, while the suspend flags go through setter methods. Accelerate
	/// has no suspend flag.
	/// </summary>
	public class UpdatePlayerBuyables : Command
	{
		private readonly short _hyperDrive;
		private readonly short _superCharge;
		private readonly short _tactics;
		private readonly short _mindSurge;
		private readonly short _accelerate;
		private readonly sbyte _bankCap;
		private readonly sbyte _inventoryCap;
		private readonly bool _suspendHyperDrive;
		private readonly bool _suspendSuperCharge;
		private readonly bool _suspendTactics;
		private readonly bool _suspendMindSurge;

		protected internal UpdatePlayerBuyables( IByteBuffer input )
		{
			_hyperDrive = input.GetShort();
			_superCharge = input.GetShort();
			_tactics = input.GetShort();
			_mindSurge = input.GetShort();
			_accelerate = input.GetShort();
			// The caps are single signed bytes, so each carries a value from −128 to 127.
			_bankCap = input.Get();
			_inventoryCap = input.Get();
			_suspendHyperDrive = input.GetBool();
			_suspendSuperCharge = input.GetBool();
			_suspendTactics = input.GetBool();
			_suspendMindSurge = input.GetBool();
		}

		public override void Execute( Client.GameState state )
		{
			ClientBuyables buyables = state.Buyables;
			buyables.HyperDrive = _hyperDrive;
			buyables.SuperCharge = _superCharge;
			buyables.Tactics = _tactics;
			buyables.MindSurge = _mindSurge;
			buyables.Accelerate = _accelerate;
			buyables.BankCap = _bankCap;
			buyables.InventoryCap = _inventoryCap;
			// Each suspend flag is handed to its Set method rather than to a property.
			buyables.SetHyperDrive( _suspendHyperDrive );
			buyables.SetSuperCharge( _suspendSuperCharge );
			buyables.SetTactics( _suspendTactics );
			buyables.SetMindSurge( _suspendMindSurge );
		}
	}
}
