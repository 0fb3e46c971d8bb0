/*
 * Represents a mine field whose owner may be an alliance, a corporation or a player. Its subtitle
 * names that owner, its hull is fixed at 100, and clicks or long presses do nothing.
 */
using System;
using System.Linq;
using System.Text;
using MisaTix.Library.Client;

namespace MisaTix.Library.Entities
{
	public class Mines : PlayerCombatEntity
	{
		public override EntityType Type
		{
			get { return EntityType.Mines; }
		}

		public override string Title
		{
			get { return "Mines"; }
		}

		public override string SubTitle
		{
			get
			{
				StringBuilder sb = new StringBuilder(50);
				sb.Append("<");
				// The owner is looked up in the order alliance, corporation, player, and
				// "?Unknown" is used only when all three are null.
				if (Alliance != null)
				{
					Alliance.AppendName(sb, false);
				}
				else if (Corporation != null)
				{
					Corporation.AppendName(sb, false);
				}
				else if (Player != null)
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

		public Mines(IGameState state, Int32 id) : base(state, id)
		{
		}

		public override Int32 MaxHull
		{
			get { return 100; }
		}

		public override void OnClick()
		{
			// do nothing
		}

		public override void OnLongPress()
		{
			OnClick();
		}

		/// <summary>
		/// With markup, the fixed text "Mines" sits between the opening tag for the relation and
		/// the closing "[-]".
		/// </summary>
		public override void AppendName(StringBuilder sb, Boolean markup)
		{
			if (markup)
			{
				sb.Append(Library.Extensions.GetMarkup(Relation));
			}

			sb.Append("Mines");

			if (markup)
			{
				sb.Append("[-]");
			}
		}
	}
}
