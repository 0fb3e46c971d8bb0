/*
 * Models a non-player ship or structure. Set reads its class and level from the buffer after the
 * base fields, and these two values drive the title, the faction subtitle and the hull. Immobile
 * classes get fixed hull values instead of scaled ones. Clicking toggles an attack, and a long
 * press both attacks and follows.
 */
using System;
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
	public class Npc : CombatEntity
	{
		private NpcClass _class;
		private NpcLevel _level;

		public override EntityType Type
		{
			get { return EntityType.Npc; }
		}

		public override String Title
		{
			get
			{
				StringBuilder sb = new StringBuilder(50);
				// NORMAL adds no prefix. Any other level puts its name and a space before the
				// class name.
				if (_level != NpcLevel.NORMAL)
				{
					sb.Append(_level.Name());
					sb.Append(" ");
				}
				sb.Append(_class.Name());
				return sb.ToString();
			}
		}

		public override String SubTitle
		{
			get
			{
				// The subtitle depends only on the faction of the class. A faction not listed here
				// gives "<Unknown>".
				switch (_class.Faction())
				{
					case NpcFaction.HETEROCLITE:
						return "<Heteroclite>";
					case NpcFaction.PIRATE:
						return "<Pirate>";
					case NpcFaction.WYRD:
						return "<Wyrd Empire>";
					case NpcFaction.RIFT:
						return "<The Rift>";
					default:
						return "<Unknown>";
				}
			}
		}

		public NpcFaction Faction
		{
			get { return _class.Faction(); }
		}

		public Boolean Heteroclite
		{
			get { return Faction == NpcFaction.HETEROCLITE; }
		}

		public Boolean Pirate
		{
			get { return Faction == NpcFaction.PIRATE; }
		}

		public Boolean Wyrd
		{
			get { return Faction == NpcFaction.WYRD; }
		}

		/// <summary>
		/// Only Hive, Stronghold and SeedWorld are immobile, and MaxHull gives these classes fixed
		/// values.
		/// </summary>
		public Boolean Immobile
		{
			get
			{
				switch (_class)
				{
					case NpcClass.Hive:
					case NpcClass.Stronghold:
					case NpcClass.SeedWorld:
						return true;

					default:
						return false;
				}
			}
		}

		public Npc(IGameState state, Int32 id) : base(state, id)
		{
		}

		public override Int32 MaxHull
		{
			get
			{
				// Mobile NPCs scale the class base hull by 2, 4 or 6 for ELITE, BOSS and DREAD.
				// For example, a base of 5000 at BOSS gives 20000, and a base of 6000 at DREAD
				// gives 36000, which is then clamped.
				Int32 baseHull = _class.HullBase(_level);
				Int32 hull;
				switch (_level)
				{
					case NpcLevel.ELITE:
						{
							hull = Immobile ? 30000 : baseHull * 2;
						}
						break;
					case NpcLevel.BOSS:
						{
							hull = Immobile ? 31000 : baseHull * 4;
						}
						break;
					case NpcLevel.DREAD:
						{
							hull = Immobile ? 32000 : baseHull * 6;
						}
						break;
					default:
						{
							hull = Immobile ? 29000 : baseHull;
						}
						break;
				}
				// Results are capped at 32767, the largest signed 16-bit value.
				return hull >= 32767 ? 32767 : hull;
			}
		}

		public NpcClass Class
		{
			get { return _class; }
		}

		public NpcLevel Level
		{
			get { return _level; }
		}

		public override void OnClick()
		{
			// Clicking the current attack target cancels the attack, and also the follow if it is
			// the follow target. Clicking any other NPC starts an attack on it.
			if (State.MyAttackTarget == this)
			{
				State.DoAttack(null);
				if (State.MyFollowTarget == this)
				{
					State.DoFollow(null);
				}
			}
			else
			{
				State.DoAttack(this);
			}
		}

		public override void OnLongPress()
		{
			if (State.MyAttackTarget != this)
			{
				State.DoAttack(this);
			}
			// The follow only moves to this NPC if the current follow target is missing or not a
			// friend, so a long press does not pull away from a friend being followed.
			if (State.MyFollowTarget != this &&
				(State.MyFollowTarget == null || State.MyFollowTarget.Relation != RelationType.FRIEND))
			{
				State.DoFollow(this);
			}
		}

		internal protected override void Set(IByteBuffer input)
		{
			// The base fields are read first, then one byte for the class and one for the level;
			// this order must match the buffer layout.
			base.Set(input);
			_class = (NpcClass)input.Get();
			_level = (NpcLevel)input.Get();
		}

		public override void AppendName(StringBuilder sb, Boolean markup)
		{
			if (markup)
			{
				sb.Append("[r]");
			}

			// Unlike Title, the name puts the faction between the level and the class, and the
			// markup is always "[r]" whatever the relation.
			if (_level != NpcLevel.NORMAL)
			{
				sb.Append(_level.Name());
				sb.Append(" ");
			}
			sb.Append(_class.Faction().Name());
			sb.Append(" ");
			sb.Append(_class.Name());

			if (markup)
			{
				sb.Append("[-]");
			}
		}
	}
}
