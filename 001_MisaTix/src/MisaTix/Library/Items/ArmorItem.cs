/*
 * Armor equipment whose stats are all worked out on demand from its class, base EP and rarity,
 * using the integer value of the ItemRarity enum. Several properties pick out a group of classes
 * with a range test such as CITADEL_GAMBIT..KISMET_GAMBIT, which compares underlying enum values
 * and so depends on the declaration order of ArmorClass. Instances are made only by ArmorCache,
 * and Write emits the class and EP after the base fields in the order ArmorCache.Get(IByteBuffer)
 * reads them back. CanUpgrade decides which engineering actions are allowed, and GetUpgrade passes
 * the request to ArmorCache.
 */
using System.Text;

namespace MisaTix.Library.Items
{
	public class ArmorItem : EquipmentItem
	{
		private readonly ArmorClass _class;
		private readonly sbyte _baseEp;

		public override ItemType Type
		{
			get { return ItemType.Armor; }
		}

		/// <summary>
		/// Gambit classes use larger constants than other armor; for example a non-common item with
		/// rarity value 2 and EP 5 is worth 8·4400 + 5·100·2 = 36200 as a gambit and 8·2400 + 1000
		/// = 20200 otherwise.
		/// </summary>
		public override int MaxCreditValue
		{
			get
			{
				if ( _class >= ArmorClass.CITADEL_GAMBIT && _class <= ArmorClass.KISMET_GAMBIT)
				{
					// Common rarity is handled apart from the cubic formula, so a common gambit
					// with EP 3 is worth 2200 + 150 = 2350.
					if ( Rarity == ItemRarity.COMMON )
					{
						return 2200 + ( _baseEp * 50 );
					}
					int r = ( int ) Rarity;
					return ( r * r * r * 4400 + _baseEp * 100 * r );
				}
				if ( Rarity == ItemRarity.COMMON )
				{
					return 1200 + ( _baseEp * 50 );
				}
				int level = ( int ) Rarity;
				return ( level * level * level * 2400 + _baseEp * 100 * level );
			}
		}

		public override int EPCost
		{
			get
			{
				// Higher rarity lowers the cost by one per level, with a floor of zero; EP 5 at
				// rarity value 3 costs 5 − 3 + 1 = 3.
				int ep = _baseEp - ( int ) Rarity + 1;
				return ep >= 0 ? ep : 0;
			}
		}

		public override string IconTag
		{
			get
			{
				return _class.IconTag( _baseEp );
			}
		}

		public override int EPBonus
		{
			get
			{
				return ( _class >= ArmorClass.CITADEL_GAMBIT && _class <= ArmorClass.KISMET_GAMBIT) ? 1 : 0;
			}
		}

		public override int MoveSpeedMSAdjust
		{
			get
			{
				switch ( _class )
				{
					case ArmorClass.TITANIUM_HULL:
					case ArmorClass.EXOPRENE_SHIELD:
					case ArmorClass.DIAMOND_ARMOR:
						// Each EP changes move time by 250 ms, for example −1000 at EP 4 for the
						// first group and +1000 for the second.
						return _baseEp * -250;
					case ArmorClass.CARBIDE_HULL:
					case ArmorClass.HOLOCRINE_SHIELD:
					case ArmorClass.OSMIUM_ARMOR:
						return _baseEp * 250;
				}
				return 0;
			}
		}

		public override float MetalRepairMod
		{
			get { return ( _class >= ArmorClass.EXOPRENE_SHIELD && _class <= ArmorClass.HOLOCRINE_SHIELD) ? ( ( int ) Rarity * 0.07f ) : 0f; }
		}

		public override float OutgoingDamageMod
		{
			// The division is done in floats, so EP 20 with rarity value 7 gives 27/270 = 0.1.
			get { return _class == ArmorClass.AEGIS_GAMBIT ? ( ( _baseEp + ( int ) Rarity ) / 270f ) : 0f; }
		}

		public override float IncomingDamageMod
		{
			get
			{
				switch ( _class )
				{
					case ArmorClass.AEGIS_GAMBIT:
					case ArmorClass.AJAX_GAMBIT:
					{
						// overLevel is twice the EP minus the rarity, a whole number, so the tiny
						// threshold simply means "positive"; EP 4 at rarity value 3 gives 5 and a
						// result of 0.025.
						float overLevel = _baseEp * 2 - ( int ) Rarity;
						return overLevel > 0.0000001f ? overLevel * 0.005f : 0f;
					}
					case ArmorClass.CITADEL_GAMBIT:
					case ArmorClass.KISMET_GAMBIT:
					{
						float overLevel = _baseEp * 2 - ( int ) Rarity;
						// The same over-level doubled, so EP 4 at rarity value 3 gives 0.05 for
						// these two gambits.
						return overLevel > 0.0000001f ? overLevel * 0.01f : 0f;
					}
					case ArmorClass.TITANIUM_HULL:
					case ArmorClass.COMPOSITE_HULL:
					case ArmorClass.CARBIDE_HULL:
						// Hull armor gains a negative modifier of 0.02 for each rarity level above
						// 3; rarity value 5 gives −0.04.
						return ( int ) Rarity > 3f ? ( ( int ) Rarity - 3f ) * -0.02f : 0f;
				}
				return 0f;
			}
		}

		public override int MaxHullBonus
		{
			get
			{
				switch ( _class )
				{
					case ArmorClass.TITANIUM_HULL:
						return 215 * _baseEp;
					case ArmorClass.COMPOSITE_HULL:
						return 310 * _baseEp;
					case ArmorClass.CARBIDE_HULL:
						return 405 * _baseEp;
					case ArmorClass.EXOPRENE_SHIELD:
						return 210 * _baseEp;
					case ArmorClass.CYTOPLAST_SHIELD:
					case ArmorClass.CITADEL_GAMBIT:
					case ArmorClass.AJAX_GAMBIT:
						return 305 * _baseEp;
					case ArmorClass.HOLOCRINE_SHIELD:
						return 400 * _baseEp;
					case ArmorClass.DIAMOND_ARMOR:
						return 220 * _baseEp;
					case ArmorClass.THORIUM_ARMOR:
						return 315 * _baseEp;
					case ArmorClass.OSMIUM_ARMOR:
						return 410 * _baseEp;
					case ArmorClass.KISMET_GAMBIT:
						return 50 * _baseEp;
					case ArmorClass.AEGIS_GAMBIT:
						return 275 * _baseEp;
				}
				return 0;
			}
		}

		public override float CriticalDamageMod
		{
			get { return _class == ArmorClass.KISMET_GAMBIT ? ( ( _baseEp + ( int ) Rarity ) * 0.03f ) : 0f; }
		}

		public override float CriticalChance
		{
			get { return _class == ArmorClass.CITADEL_GAMBIT ? ( _baseEp + ( int ) Rarity ) : 0f; }
		}

		public override float EvasionChance
		{
			get
			{
				switch ( _class )
				{
					case ArmorClass.TITANIUM_HULL:
					case ArmorClass.EXOPRENE_SHIELD:
					case ArmorClass.DIAMOND_ARMOR:
						// Dividing by 2f keeps half points, so EP 5 gives 2.5; the heavier classes
						// below lose a full point for each EP.
						return _baseEp/2f;
					case ArmorClass.CARBIDE_HULL:
					case ArmorClass.HOLOCRINE_SHIELD:
					case ArmorClass.OSMIUM_ARMOR:
						return -_baseEp;
				}
				return 0f;
			}
		}

		public override float SplashChance
		{
			get
			{
				return _class == ArmorClass.AEGIS_GAMBIT ? ( _baseEp + ( int ) Rarity ) : 0f;
			}
		}

		public override float GrappleChance
		{
			get
			{
				return _class == ArmorClass.AJAX_GAMBIT ? ( ( _baseEp + ( int ) Rarity ) / 2f ) : 0f;
			}
		}

		public override float StunChance
		{
			get
			{
				return _class == ArmorClass.AJAX_GAMBIT ? ( ( _baseEp + ( int ) Rarity ) / 2.5f ) : 0f;
			}
		}

		public override float HitChance
		{
			get
			{
				switch ( _class )
				{
					case ArmorClass.CITADEL_GAMBIT:
					case ArmorClass.KISMET_GAMBIT:
						return ( _baseEp + ( int ) Rarity ) / 2f;
				}
				return 0f;
			}
		}

		public override float StunResist
		{
			get
			{
				// These resist properties test contiguous ranges of ArmorClass, so adding a class
				// inside a range changes which items receive the bonus.
				return _class >= ArmorClass.DIAMOND_ARMOR && _class <= ArmorClass.OSMIUM_ARMOR ? ( ( _baseEp + ( int ) Rarity ) / 2f ) : 0f;
			}
		}

		public override float GrappleResist
		{
			get
			{
				return _class >= ArmorClass.TITANIUM_HULL && _class <= ArmorClass.CARBIDE_HULL ? ( ( _baseEp + ( int ) Rarity ) / 2f ) : 0f;
			}
		}

		public override float CriticalResist
		{
			get
			{
				return _class >= ArmorClass.EXOPRENE_SHIELD && _class <= ArmorClass.HOLOCRINE_SHIELD ? ( ( _baseEp + ( int ) Rarity ) / 2f ) : 0f;
			}
		}

		public override float SplashResist
		{
			get
			{
				return _class >= ArmorClass.DIAMOND_ARMOR && _class <= ArmorClass.OSMIUM_ARMOR ? ( ( _baseEp + ( int ) Rarity ) / 2f ) : 0f;
			}
		}

		public ArmorClass Class
		{
			get { return _class; }
		}

		public sbyte BaseEP
		{
			get { return _baseEp; }
		}

		protected internal ArmorItem( ArmorClass armorClass, sbyte baseEp, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip ) : base( rarity, durability, noDrop, bindOnEquip )
		{
			_class = armorClass;
			_baseEp = baseEp;
		}

		public override void Write( IByteBuffer output )
		{
			base.Write(output);
			// Class and EP go out after the base fields, matching the read order in
			// ArmorCache.Get(IByteBuffer).
			output.Write( (sbyte) _class );
			output.Write( _baseEp );
		}

		public override void AppendName( StringBuilder sb )
		{
			sb.Append( _class.Name() );
			sb.Append( " " );
			// NUMERALS is indexed directly by _baseEp, so the EP must be a valid index into that
			// table.
			sb.Append( Util.NUMERALS[_baseEp] );
		}

		public override EquipmentItem GetUpgrade( EngineeringType type )
		{
			return ArmorCache.GetUpgrade( type, this );
		}

		/// <summary>
		/// Common rarity or below blocks every action; otherwise each action has its own limit, and
		/// class changes are never allowed for armor.
		/// </summary>
		public override bool CanUpgrade( EngineeringType type )
		{
			if ( Rarity <= ItemRarity.COMMON )
			{
				return false;
			}
			switch ( type )
			{
				case EngineeringType.DECONSTRUCT:
					return true;
				case EngineeringType.REPAIR:
					return Durability > 1 && Durability < 100;
				case EngineeringType.RANK_UP:
					// EP can rise only while it is below 30.
					return _baseEp < 30;
				case EngineeringType.RANK_DOWN:
					// EPCost > 1 means baseEp is greater than the rarity value, so ranking down
					// never drops the cost below 1.
					return EPCost > 1;
				case EngineeringType.CLASS_UP:
				case EngineeringType.CLASS_DOWN:
				{
					return false;
				}
				case EngineeringType.RARITY:
					// Rarity can rise until it reaches ASTRONOMICAL.
					return Rarity < ItemRarity.ASTRONOMICAL;
				case EngineeringType.UNBIND:
					return NoDrop;
			}
			return false;
		}

		public override void AppendSubTitle( StringBuilder sb )
		{
			sb.Append( Rarity.Name() );
			sb.Append( " Armor" );
		}

		public override void AppendDescription( StringBuilder sb)
		{
		}
	}
}
