/*
 * Describes one entity-list column: an Enabled flag and twenty-two toggles, each saying whether a
 * kind of unit is listed and where it sorts. Ships, fighters and repair drones get one toggle per
 * relation; the other kinds get a single toggle. Default, which the constructor runs, turns every
 * toggle on and numbers them in order. For picks the toggle for a given entity from its type, and
 * passes the three relation-split kinds through ByRelation to pick by relation.
 */
using MisaTix.Library.Entities;

namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// One entity-list column: whether it is shown, and a toggle with sort order per kind of unit.
    /// </summary>
    public class SortedUnitFilter
    {
        public SortedUnitFilter()
        {
            Default();
        }

        public bool Enabled { get; set; }
        public SortedToggleFilter ShipSelf { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter ShipFriend { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter ShipEnemy { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter ShipNeutral { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter FighterSelf { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter FighterFriend { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter FighterEnemy { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter FighterNeutral { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter RepairDroneSelf { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter RepairDroneFriend { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter RepairDroneEnemy { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter RepairDroneNeutral { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Asteroid { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter CapturePoint { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Cargo { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter DefensePlatform { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Garrison { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Intradictor { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Mines { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter NPC { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter Planet { get; set; } = new SortedToggleFilter();
        public SortedToggleFilter StarPort { get; set; } = new SortedToggleFilter();

        /// <summary>
        /// Everything listed, in declaration order.
        /// </summary>
        internal void Default()
        {
            Enabled = true;
            // The array order sets the default sort: ShipSelf gets 0, ShipFriend 1, and so on up
            // to StarPort at 21. A toggle that is not listed here keeps the values of a fresh
            // SortedToggleFilter, which are false and 0.
            SortedToggleFilter[] all = { ShipSelf, ShipFriend, ShipEnemy, ShipNeutral, FighterSelf, FighterFriend, FighterEnemy, FighterNeutral,
                RepairDroneSelf, RepairDroneFriend, RepairDroneEnemy, RepairDroneNeutral, Asteroid, CapturePoint, Cargo, DefensePlatform,
                Garrison, Intradictor, Mines, NPC, Planet, StarPort };
            for (int i = 0; i < all.Length; i++)
            {
                all[i].Value = true;
                all[i].SortOrder = i;
            }
        }

        /// <summary>
        /// The toggle for the entity's kind and relation.
        /// </summary>
        internal SortedToggleFilter For(Entity entity)
        {
            // Cargo_Item, Cargo_Money and Cargo_Resources have no case of their own, so they reach
            // the default and share the Cargo toggle. Any other unlisted type lands there as well.
            switch (entity.Type)
            {
                // ByRelation takes neutral before enemy, which is not the order the properties are
                // declared in. Each call must pass its toggles in that parameter order.
                case EntityType.Ship: return ByRelation(entity.Relation, ShipSelf, ShipFriend, ShipNeutral, ShipEnemy);
                case EntityType.Fighter: return ByRelation(entity.Relation, FighterSelf, FighterFriend, FighterNeutral, FighterEnemy);
                case EntityType.Repair: return ByRelation(entity.Relation, RepairDroneSelf, RepairDroneFriend, RepairDroneNeutral, RepairDroneEnemy);
                case EntityType.Npc: return NPC;
                case EntityType.Planet: return Planet;
                case EntityType.Mines: return Mines;
                case EntityType.Starport: return StarPort;
                case EntityType.Garrison: return Garrison;
                case EntityType.Asteroid: return Asteroid;
                case EntityType.DefensePlatform: return DefensePlatform;
                case EntityType.Intradictor: return Intradictor;
                default: return Cargo;
            }
        }

        /// <summary>
        /// Works like RelationFilter.Get: SELF, FRIEND and Neutral each pick their own toggle, and
        /// every other relation value picks enemy.
        /// </summary>
        private static SortedToggleFilter ByRelation(RelationType relation, SortedToggleFilter self, SortedToggleFilter friend, SortedToggleFilter neutral, SortedToggleFilter enemy)
        {
            switch (relation)
            {
                case RelationType.SELF: return self;
                case RelationType.FRIEND: return friend;
                case RelationType.Neutral: return neutral;
                default: return enemy;
            }
        }
    }
}
