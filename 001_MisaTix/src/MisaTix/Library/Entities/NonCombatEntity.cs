/*
 * Abstract base for non-combat entities; it only passes state and id on to Entity.
 */
using System;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
	public abstract class NonCombatEntity : Entity
	{
		protected NonCombatEntity(IGameState state, Int32 id) : base(state, id)
		{
		}
	}
}
