/*
 * Names the three territory classes a sector can have, in declared order.
 */
namespace MisaTix.Library
{
    public enum SectorClass
    {
        SafeTerritory,
        OpenTerritory,
        Frontier
    }
}
