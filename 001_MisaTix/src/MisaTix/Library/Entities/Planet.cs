/*
 * Represents a planet owned by a player, corporation or alliance. ID 0 is treated as Earth and
 * gets a fixed title and subtitle. Set reads the class and a progress float, and the class sets
 * the EP value and from it the hull. Clicking opens a detail view, while a long press opens it for
 * self or friend and attacks otherwise.
 */
using System;
using System.Text;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;

namespace MisaTix.Library.Entities
{
	public class Planet : PlayerCombatEntity
	{
		private PlanetClass _class;
		private Single _progress;

		public override EntityType Type
		{
			get { return EntityType.Planet; }
		}

		public override String Title
		{
			get
			{
				// ID 0 is special-cased as Earth here, in SubTitle, IsEarth and AppendName.
				if (ID == 0)
				{
					return "Earth";
				}
				return _class.Name();
			}
		}

		public override String SubTitle
		{
			get
			{
				if (ID == 0)
				{
					return "Human Home World";
				}
				StringBuilder sb = new StringBuilder(50);
				sb.Append("<");
				// Owners are checked in the order alliance, corporation, player.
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

		public Boolean IsEarth
		{
			get { return ID == 0; }
		}

		public override Int32 MaxHull
		{
			// The hull is the EP value times 480. For example, class value 2 gives EP 40 and a
			// hull of 19200.
			get { return EntityEPValue * 480; }
		}

		public Int32 EntityEPValue
		{
			// EP starts at 38 for class value 0 and rises by one for each step of the class enum.
			get { return 38 + (Int32)_class; }
		}

		public PlanetClass Class
		{
			get { return _class; }
		}

		public Single Progress
		{
			get { return _progress; }
		}

		public Planet(IGameState state, Int32 id) : base(state, id)
		{
		}

		public override void OnClick()
		{
			State.UI.Show(new ShowEntityDetailEventArgs(State, this));
		}

		public override void OnLongPress()
		{
			switch (Relation)
			{
				case RelationType.SELF:
				case RelationType.FRIEND:
					OnClick();
					break;
				default:
					State.DoAttack(this);
					break;
			}
		}

		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			// After the base fields, one byte holds the class and a float holds the progress, in
			// that order.
			_class = (PlanetClass)input.Get();
			_progress = input.GetFloat();
		}

		public override void AppendName(StringBuilder sb, Boolean markup)
		{
			if (markup)
			{
				sb.Append(Library.Extensions.GetMarkup(Relation));
			}

			sb.Append(IsEarth ? "Earth" : _class.Name());

			if (markup)
			{
				sb.Append("[-]");
			}
		}
	}
}
