/*
 * Decides which kinds of unit pass a filter. NPCs, asteroids, cargo, capture points and starports
 * have a plain flag each, and eight other kinds have a RelationFilter. A new filter lets
 * everything pass.
 */
namespace MisaTix.Library.Client.Settings
{
    public class UnitFilter
    {
        public UnitFilter()
        {
            Reset(true);
        }

        public bool NPC { get; set; }
        public bool Asteroid { get; set; }
        public bool Cargo { get; set; }
        public bool CapturePoint { get; set; }
        public bool StarPort { get; set; }
        public RelationFilter Ship { get; set; } = new RelationFilter();
        public RelationFilter Planet { get; set; } = new RelationFilter();
        public RelationFilter Garrison { get; set; } = new RelationFilter();
        public RelationFilter Mines { get; set; } = new RelationFilter();
        public RelationFilter Fighter { get; set; } = new RelationFilter();
        public RelationFilter Intradictor { get; set; } = new RelationFilter();
        public RelationFilter DefensePlatform { get; set; } = new RelationFilter();
        public RelationFilter RepairDrone { get; set; } = new RelationFilter();

        internal void Reset(bool value)
        {
            NPC = Asteroid = Cargo = CapturePoint = StarPort = value;
            // Reset passes the value on to every RelationFilter, so Reset(false) hides every
            // relation of every kind at once. The constructor's Reset(true) works because the
            // property initializers create these filters before the constructor body runs.
            foreach (RelationFilter f in new[] { Ship, Planet, Garrison, Mines, Fighter, Intradictor, DefensePlatform, RepairDrone })
            {
                f.Reset(value);
            }
        }
    }
}
