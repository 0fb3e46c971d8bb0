/*
 * Special item classes. None sits at sbyte.MinValue and the rest count up from 0; their names are
 * title-cased for display.
 */
namespace MisaTix.Library.Items
{
    public enum SpecialClass
    {
        None = sbyte.MinValue,
        TECHNICIAN = 0,
        TANK,
        NOVA,
        ADVANCED_MUNITIONS,
        ADVANCED_SHIELDS,
        ADVANCED_PROPULSION,
        ADVANCED_ELECTRONICS,
        ADVANCED_CONSTRUCT,
        SCOUT,
        TRACTOR,
        GRAPPLING_HOOK,
        PROSPECTOR,
        ALIEN_HUNTER,
        BOUNTY_HUNTER,
        DEFLECTOR,
        BATTLE_RAM,
        WEIRD_ALIEN_ARTIFACT
    }
}
