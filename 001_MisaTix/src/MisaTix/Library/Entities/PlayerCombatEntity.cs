/*
 * Adds ownership to combat entities. Set reads an int player id, a short corporation id and a
 * short alliance id after the base fields, and resolves each through the game state's lookups. The
 * technology is taken from the corporation.
 */
using System;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
	public abstract class PlayerCombatEntity : CombatEntity
	{
		private ClientPlayer _player;
		private ClientCorporation _corporation;
		private ClientAlliance _alliance;
		private Technology _tech;

		public ClientPlayer Player
		{
			get { return _player; }
		}

		public ClientCorporation Corporation
		{
			get { return _corporation; }
		}

		public ClientAlliance Alliance
		{
			get { return _alliance; }
		}

		public Technology Tech
		{
			get { return _tech; }
		}

		internal protected PlayerCombatEntity(IGameState state, Int32 id) : base(state, id)
		{
		}

		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			_player = State.Players.Get(input.GetInt());
			_corporation = State.Corporations.Get(input.GetShort());
			_alliance = State.Alliances.Get(input.GetShort());
			// Tech is null when there is no corporation, so subclasses must check it before
			// reading AdvancedDrones.
			_tech = Corporation == null ? null : _corporation.Tech;
		}
	}
}
