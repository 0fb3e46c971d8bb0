/*
 * Holds the four column filters and the display options, with Default restoring all of them in
 * place.
 */
namespace MisaTix.Library.Client.Settings
{
    /// <summary>
    /// The four entity columns; by default only column A is on.
    /// </summary>
    public class EntityListSettings
    {
        public EntityListSettings()
        {
            Default();
        }

        public SortedUnitFilter ColumnA { get; set; } = new SortedUnitFilter();
        public SortedUnitFilter ColumnB { get; set; } = new SortedUnitFilter();
        public SortedUnitFilter ColumnC { get; set; } = new SortedUnitFilter();
        public SortedUnitFilter ColumnD { get; set; } = new SortedUnitFilter();
        public float Scale { get; set; }
        public bool HideOnMapScroll { get; set; }
        public bool TapToAttack { get; set; }
        public bool TapToRepair { get; set; }

        internal void Default()
        {
            foreach (SortedUnitFilter column in new[] { ColumnA, ColumnB, ColumnC, ColumnD })
            {
                column.Default();
                // Each column gets its own defaults first, then Enabled is true for column A
                // alone, found by reference comparison.
                column.Enabled = column == ColumnA;
            }
            // Scale goes back to 1, map-scroll hiding off, and both tap actions on.
            Scale = 1f;
            HideOnMapScroll = false;
            TapToAttack = true;
            TapToRepair = true;
        }
    }
}
