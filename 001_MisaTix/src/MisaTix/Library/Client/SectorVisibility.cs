/*
 * The three levels Sector.Visibility returns, from undescribed to in view.
 */
namespace MisaTix.Library.Client
{
    public enum SectorVisibility
    {
        Unknown,
        Past,
        Present
    }
}
