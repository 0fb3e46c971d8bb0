/*
 * Describes a special equipment item whose stat effects are computed from its special class and
 * rarity. Each stat override switches on the class and scales with, or tiers by, the rarity,
 * returning zero for classes that grant nothing. SpecialCache creates and shares the instances and
 * also serves GetUpgrade. Write appends class and ship after the base fields for
 * SpecialCache.Get(IByteBuffer) to read back. The Append methods build name, subtitle and
 * description text into a caller-supplied StringBuilder.
 */
using System;
using System.Text;
using MisaTix.Library.Entities;


namespace MisaTix.Library.Items
{
    public class SpecialItem : EquipmentItem
    {
        public override ItemType Type
        {
            get { return ItemType.Special; }
        }

        /// <summary>
        /// Common items are worth a flat 2900; other rarities scale with the cube of the rarity's
        /// integer value, so a value of 2 gives 2*2*2*5800 = 46400.
        /// </summary>
        public override int MaxCreditValue
        {
            get
            {
                if(Rarity == ItemRarity.COMMON)
                    return 2900;
                int rarity = (int) Rarity;
                return rarity * rarity * rarity * 5800;
            }
        }

        public override int EPCost
        {
            get { return 0; }
        }

        public override string IconTag
        {
            get
            {
                // The icon comes from the special class alone, so rarity and ship never change it.
                return _class.IconTag();
            }
        }

        public override float MetalRepairMod
        {
            get
            {
                // Only technicians change metal repair: 0.8 at integer rarity 1, rising 0.1 per
                // step, so a value of 3 gives 1.0.
                return _class == SpecialClass.TECHNICIAN ?
                    (0.8f + (((int) Rarity) - 1f) * 0.1f) :
                    0f;
            }
        }

        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TECHNICIAN:
                    case SpecialClass.TANK:
                        // Technician and tank share a large negative modifier that shrinks by 0.05
                        // per rarity step: integer rarity 3 gives -0.8 + 2 * 0.05 = -0.7.
                        return (-0.8f + (((int) Rarity) - 1f) * 0.05f);
                    case SpecialClass.NOVA:
                        // Nova and munitions instead give a small positive bonus per step, e.g.
                        // 0.06 and 0.051 at integer rarity 3.
                        return ((int)Rarity) * 0.02f;
                    case SpecialClass.ADVANCED_MUNITIONS:
                        return ((int)Rarity) * 0.017f;
                }
                return 0f;
            }
        }

        public override float IncomingDamageMod
        {
            get
            {
                switch(_class)
                {
                    case SpecialClass.TANK:
                        // Tank reduction deepens with rarity: integer rarity 3 gives -0.5 - 2 *
                        // 0.02 = -0.54, while shields give -0.015 per step.
                        return (-0.5f - (((int)Rarity)-1f) * 0.02f);
                    case SpecialClass.ADVANCED_SHIELDS:
                        return ((int)Rarity) * -0.015f;
                }
                return 0f;
            }
        }
        public override int MoveSpeedMSAdjust
        {
            get
            {
                // Values are negative millisecond adjustments; at integer rarity 2 a scout returns
                // -500 and advanced propulsion -286.
                switch (_class)
                {
                    case SpecialClass.SCOUT:
                        return ((int)Rarity) * -250;
                    case SpecialClass.ADVANCED_PROPULSION:
                        return ((int)Rarity) * -143;
                }
                return 0;
            }
        }

        public override int EPBonus
        {
            get
            {
                // Every branch compares rarities by ItemRarity's declared member order, so the
                // tier thresholds depend on that ordering.
                switch (_class)
                {
                    case SpecialClass.TANK:
                        // Tank gains one bonus point only at exactly ULTIMATE.
                        return Rarity == ItemRarity.ULTIMATE ?
                                1 :
                                0;
                    case SpecialClass.ADVANCED_MUNITIONS:
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        // Munitions and electronics give 0 below LEGENDARY, 1 from LEGENDARY up to
                        // ULTIMATE and 2 at ULTIMATE or above.
                        return Rarity < ItemRarity.LEGENDARY ?
                                0 :
                                Rarity < ItemRarity.ULTIMATE ?
                                    1 :
                                    2;
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        // Construct always gives at least 2: 2 below PRECURSOR, 3 from PRECURSOR
                        // up to ULTIMATE, 4 at ULTIMATE or above.
                        return Rarity < ItemRarity.PRECURSOR ?
                                2 :
                                Rarity < ItemRarity.ULTIMATE ?
                                    3 :
                                    4;
                    case SpecialClass.ALIEN_HUNTER:
                    case SpecialClass.BOUNTY_HUNTER:
                    case SpecialClass.DEFLECTOR:
                        return Rarity < ItemRarity.PRECURSOR ?
                                0 :
                                Rarity < ItemRarity.ULTIMATE ?
                                    1 :
                                    2;
                    case SpecialClass.BATTLE_RAM:
                        // Battle ram has four tiers: 0 below LEGENDARY, 1 up to PRECURSOR, 2 up to
                        // ULTIMATE, 3 at ULTIMATE or above.
                        return Rarity < ItemRarity.LEGENDARY ?
                                0 :
                                Rarity < ItemRarity.PRECURSOR ?
                                    1 :
                                    Rarity < ItemRarity.ULTIMATE ?
                                        2 :
                                        3;
                    case SpecialClass.ADVANCED_SHIELDS:
                    case SpecialClass.ADVANCED_PROPULSION:
                        // Shields and propulsion start earlier than the others, giving 1 from
                        // ULTRA_RARE and 2 at ULTIMATE or above.
                        return Rarity < ItemRarity.ULTRA_RARE ?
                                0 :
                                Rarity < ItemRarity.ULTIMATE ?
                                    1 :
                                    2;
                }
                return 0;
            }
        }

        public override int ResourceCapacity
        {
            get
            {
                // Advanced construct adds 3 capacity per rarity step, e.g. 12 at integer rarity 4.
                return _class == SpecialClass.ADVANCED_CONSTRUCT ? ((int)Rarity) * 3 : 0;
            }
        }

        public override float CriticalChance
        {
            get
            {
                // Same formula as HitChance: 1.5 per rarity step, for advanced electronics only.
                return _class == SpecialClass.ADVANCED_ELECTRONICS ? ((int)Rarity) * 1.5f : 0f;
            }
        }

        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                    case SpecialClass.ADVANCED_PROPULSION:
                        // Shields and propulsion give one point of evasion per rarity step; scouts
                        // give two.
                        return (int) Rarity;
                    case SpecialClass.SCOUT:
                        return ((int)Rarity) * 2f;
                }
                return 0f;
            }
        }

        public override float HitChance
        {
            get
            {
                return _class == SpecialClass.ADVANCED_ELECTRONICS ? ((int)Rarity) * 1.5f : 0f;
            }
        }

        public override int MaxHullBonus
        {
            get
            {
                switch(_class)
                {
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        // Construct adds 143 hull per step and shields 50, so integer rarity 3
                        // gives 429 or 150.
                        return 143 * ((int)Rarity);
                    case SpecialClass.ADVANCED_SHIELDS:
                        return 50 * ((int)Rarity);
                }
                return 0;
            }
        }

        public override float SplashChance
        {
            get
            {
                return _class == SpecialClass.ADVANCED_MUNITIONS ? ((int)Rarity) * 2.5f : 0f;
            }
        }

        public override float StunChance
        {
            get
            {
                // Tractors start at 2 and add 3 per step: integer rarity 2 gives 8.
                return _class == SpecialClass.TRACTOR ? 2f + ((int)Rarity) * 3f : 0f;
            }
        }

        public override int StunDurationMSAdjust
        {
            get
            {
                // Tractor stun lasts 1000 ms plus 750 per step, so integer rarity 2 adds 2500.
                return _class == SpecialClass.TRACTOR ? 1000 + ((int)Rarity) * 750 : 0;
            }
        }

        public override float GrappleChance
        {
            get
            {
                // Grappling hooks give 7 per rarity step, e.g. 21 at integer rarity 3.
                return _class == SpecialClass.GRAPPLING_HOOK ? ((int)Rarity) * 7f : 0f;
            }
        }

        public override float XpMod
        {
            get
            {
                // Construct adds 0.01 per step, so integer rarity 5 gives 0.05.
                return _class == SpecialClass.ADVANCED_CONSTRUCT ? ((int)Rarity) * .01f : 0f;
            }
        }

        public override float CriticalDamageMod
        {
            get
            {
                switch(_class)
                {
                    // Munitions scale critical damage at twice the electronics rate: 0.12 against
                    // 0.06 at integer rarity 2.
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        return ((int)Rarity) * 0.03f;
                    case SpecialClass.ADVANCED_MUNITIONS:
                        return ((int)Rarity) * 0.06f;
                }
                return 0f;
            }
        }

        public override float StunResist
        {
            get
            {
                // At integer rarity 2, propulsion resists stun at 14.4, shields at 5 and scouts at
                // 4.
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                        return ((int)Rarity) * 2.5f;
                    case SpecialClass.SCOUT:
                        return ((int)Rarity) * 2f;
                    case SpecialClass.ADVANCED_PROPULSION:
                        return ((int)Rarity) * 7.2f;
                }
                return 0f;
            }
        }

        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    // Deflectors resist grapple by one point per rarity step, hooks by two,
                    // shields by 2.5 and propulsion by 7.2.
                    case SpecialClass.DEFLECTOR:
                        return ((int) Rarity);
                    case SpecialClass.GRAPPLING_HOOK:
                        return ((int)Rarity) * 2f;
                    case SpecialClass.ADVANCED_SHIELDS:
                        return ((int)Rarity) * 2.5f;
                    case SpecialClass.ADVANCED_PROPULSION:
                        return ((int)Rarity) * 7.2f;
                    case SpecialClass.TANK:
                        // Tank grapple resist is tiered rather than scaled: 0 below PRECURSOR, 15
                        // from PRECURSOR to just below ULTIMATE, 30 at ULTIMATE or above.
                        return Rarity < ItemRarity.ULTIMATE ?
                                Rarity < ItemRarity.PRECURSOR ?
                                    0f :
                                    15f :
                                30f;
                }
                return 0f;
            }
        }

        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                        return ((int) Rarity) * 2.5f;
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        return ((int) Rarity) * 3f;
                }
                return 0f;
            }
        }

        public override float SplashResist
        {
            get
            {
                return _class == SpecialClass.ADVANCED_SHIELDS ? ((int)Rarity) * 2.5f : 0f;
            }
        }

        public override bool CanBeRepaired
        {
            get
            {
                // The weird alien artifact can never be repaired, whatever the base class allows.
                return base.CanBeRepaired && _class != SpecialClass.WEIRD_ALIEN_ARTIFACT;
            }
        }

        /// <summary>
        /// Together with the base fields these form the SpecialCache key. They are readonly, which
        /// matters because the cache hands one instance to every caller asking for that
        /// combination.
        /// </summary>
        private readonly SpecialClass _class;
        public SpecialClass Class { get { return _class; } }
        private readonly ShipClass _requiredShip;
        public ShipClass RequiredShip { get { return _requiredShip; } }

        /// <summary>
        /// Protected internal, so code outside the assembly can only reach it from a subclass;
        /// SpecialCache calls it once per distinct combination.
        /// </summary>
        protected internal SpecialItem( SpecialClass specialClass, ShipClass requiredShipClass, ItemRarity rarity, 
                          sbyte durability, bool noDrop, bool bindOnEquip ) : base( rarity, durability, noDrop, bindOnEquip )
        {
            _class = specialClass;
            _requiredShip = requiredShipClass;
        }

        public override void Write(IByteBuffer output)
        {
            // SpecialCache.Get(IByteBuffer) reads class and then ship after the binding flags, so
            // these two writes must follow the base write in this order. Each enum is narrowed to
            // one signed byte.
            base.Write( output );

            output.Write( (sbyte) _class );
            output.Write( (sbyte) _requiredShip );
        }

        public bool WorksInShip(ShipClass shipClass)
        {
            // The artifact ignores the required ship and fits any ship; other classes defer to the
            // ship class's equipment rule.
            return _class == SpecialClass.WEIRD_ALIEN_ARTIFACT ||
                _requiredShip.CanUseEquipment(shipClass);
        }

        public override void AppendName(StringBuilder sb)
        {
            // The name is only the class's display name; rarity and ship go to the subtitle and
            // description.
            sb.Append( _class.Name() );
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            // Delegates so that the upgraded item comes from the shared cache rather than a new
            // instance.
            return SpecialCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Artifacts and items at COMMON or below refuse every engineering type, deconstruct
            // included.
            if (_class == SpecialClass.WEIRD_ALIEN_ARTIFACT ||
                Rarity <= ItemRarity.COMMON)
                return false;

            switch(type)
            {
                case EngineeringType.REPAIR:
                    // Repair is allowed only for durability 2 to 99; it is refused at 1 or below
                    // and at 100.
                    return Durability <= 1 || Durability >= 100 ? false : true;
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.CLASS_UP:
                    // Class changes are bounded by ENKI above and OTIS below, which keeps
                    // SpecialCache's one-step change from moving past either.
                    return _requiredShip < ShipClass.ENKI;
                case EngineeringType.CLASS_DOWN:
                    return _requiredShip > ShipClass.OTIS;
                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Unbinding is offered only for no-drop items.
                    return NoDrop;
            }
            // Any engineering type not listed, such as rank changes, is refused.
            return false;
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Special");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            // The artifact shows no ship line, matching WorksInShip letting it fit anywhere.
            if (_class != SpecialClass.WEIRD_ALIEN_ARTIFACT)
            {
                sb.Append(_requiredShip.Name());
                sb.Append("-Class Ships");

                // A second ship line appears only when the required class has a Wyrd equivalent
                // other than None.
                ShipClass wyrd = _requiredShip.GetWyrdEquiv();
                if (wyrd != ShipClass.None)
                {
                    sb.Append("\n");
                    sb.Append(wyrd.Name());
                    sb.Append(" Ships");
                }
            }

            switch(_class)
            {
                case SpecialClass.TECHNICIAN:
                    sb.Append("\nFree GRAPPLED ships on repair");
                    break;
                case SpecialClass.PROSPECTOR:
                    sb.Append("\n");
                    // Prospector figures scale with integer rarity: at 2 the text shows a 10%
                    // no-deplete chance, a 10% resource bonus chance and a 2x harvesting
                    // experience bonus.
                    sb.Append( 2 + ((int)Rarity) * 4 );
                    sb.Append( "% chance to not deplete asteroids\n" );
                    sb.Append( 5 * ((int) Rarity) );
                    sb.Append( "% chance of resource bonus from kills\n" );
                    sb.Append( (int) Rarity );
                    sb.Append( "x experience bonus from harvesting" );
                    break;
                case SpecialClass.SCOUT:
                    sb.Append( "\nDetects moving ships nearby\nReveals stealth movement direction" );
                    break;
                case SpecialClass.NOVA:
                    sb.Append("\nDamage killers for ");
                    sb.Append( 40 + ((int)Rarity) * 5 );
                    sb.Append("% of their max hull\nImmune to Nova Device damage");
                    break;
                case SpecialClass.BATTLE_RAM:
                    sb.Append("\n");
                    sb.Append( ((int)Rarity) * 5 );
                    sb.Append("% chance to RAM hostiles when moving");
                    break;
                case SpecialClass.ALIEN_HUNTER:
                    // Picks a wording tier by rarity, each ending in a newline and plus sign that
                    // the damage percentage below continues. A rarity with no case here adds no
                    // lead-in, so the number follows the previous text directly.
                    switch(Rarity)
                    {
                        case ItemRarity.COMMON:
                        case ItemRarity.UNCOMMON:
                            sb.Append( "\nMinor Resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.RARE:
                            sb.Append("\nResource and loot drop bonus\n+");
                            break;
                        case ItemRarity.ULTRA_RARE:
                            sb.Append("\nEnhanced resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.LEGENDARY:
                            sb.Append("\nMajor resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.PRECURSOR:
                            sb.Append("\nSuperior resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.ULTIMATE:
                            sb.Append("\nUltimate resource and loot drop bonus\n+");
                            break;
                    }
                    // Integer rarity 3 gives +6% damage versus aliens.
                    sb.Append( ((int)Rarity) * 2 );
                    sb.Append("% damage versus aliens");
                    break;
                case SpecialClass.BOUNTY_HUNTER:
                    sb.Append( "\n+" );
                    sb.Append( ((int) Rarity) * 2 );
                    sb.Append( "% damage versus Players and Pirates\n+XP for killing players\nRepairs your items on player kill" );
                    break;
                case SpecialClass.DEFLECTOR:
                    sb.Append("\nSTUN deflected back at attackers\n");
                    // The deflector returns 3% of damage per rarity step, e.g. 12% at integer
                    // rarity 4.
                    sb.Append( ((int)Rarity) * 3 );
                    sb.Append("% damage deflected back at attackers");
                    break;
                case SpecialClass.WEIRD_ALIEN_ARTIFACT:
                    sb.Append( "\nIt emits a deep hum...\n...Curious." );
                    break;
            }
        }
    }
}
