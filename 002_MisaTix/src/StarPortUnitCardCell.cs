/// <summary>
/// Card cell for a StarPort. A starport is not a combat entity (no hull or relation), so it shows
/// only the title and subtitle of UnitCardCellBase.
/// </summary>
public class StarPortUnitCardCell : UnitCardCellBase
{
}
