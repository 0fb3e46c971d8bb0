/*
 * Represents a repair drone. The owning corporation's advanced-drone technology decides its title
 * and its hull of 2000 or 1000. For self or friend, a click or long press repairs it; for any
 * other relation it attacks.
 */
using System;
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
	public class RepairDrone : PlayerCombatEntity
	{
		public override EntityType Type
		{
			get { return EntityType.Repair; }
		}

		public override String Title
		{
			get
			{
				// A missing technology counts as a basic drone.
				if (Tech == null || !Tech.AdvancedDrones)
				{
					return "Repair Drone";
				}
				return "ADV Repair Drone";
			}
		}

		public override String SubTitle
		{
			get
			{
				StringBuilder sb = new StringBuilder(50);
				sb.Append("<");
				// Only the player is named here. AppendName also falls back to the alliance or
				// corporation.
				if (Player != null)
				{
					Player.AppendName(sb, false);
				}
				else
				{
					sb.Append("?Unknown");
				}
				sb.Append(">");
				return sb.ToString();
			}
		}

		public RepairDrone(IGameState state, Int32 id) : base(state, id)
		{
		}

		public override Int32 MaxHull
		{
			get { return Tech != null && Tech.AdvancedDrones ? 2000 : 1000; }
		}

		public override void OnClick()
		{
			switch (Relation)
			{
				case RelationType.SELF:
				case RelationType.FRIEND:
					State.DoRepair(this);
					break;
				default:
					State.DoAttack(this);
					break;
			}
		}

		public override void OnLongPress()
		{
			OnClick();
		}

		public override void AppendName(StringBuilder sb, Boolean markup)
		{
			if (markup)
			{
				sb.Append(Library.Extensions.GetMarkup(Relation));
			}

			// Owners are checked in the order player, alliance, corporation. With no owner, the
			// name is just the drone type.
			if (Player != null)
			{
				Player.AppendName(sb, false);
				sb.Append("'s ");
			}
			else if (Alliance != null)
			{
				Alliance.AppendName(sb, false);
				sb.Append("'s ");
			}
			else if (Corporation != null)
			{
				Corporation.AppendName(sb, false);
				sb.Append("'s ");
			}

			sb.Append(Tech != null && Tech.AdvancedDrones ? "ADV Repair Drone" : "Repair Drone");

			if (markup)
			{
				sb.Append("[-]");
			}
		}
	}
}
