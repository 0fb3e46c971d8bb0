/*
 * Lists the kinds of sector entity. Each Entity subclass reports its kind through Type, and the
 * list filters switch on it.
 */
namespace MisaTix.Library.Entities
{
    public enum EntityType
    {
        Ship,
        Npc,
        Planet,
        Mines,
        Repair,
        Starport,
        Garrison,
        Asteroid,
        Cargo_Item,
        Cargo_Money,
        Cargo_Resources,
        DefensePlatform,
        Fighter,
        Intradictor
    }
}
