/// <summary>
/// The screen an item card list is shown on; decides which card actions are offered.
/// </summary>
public enum ItemViewContext
{
    InventorySelf,
    InventoryOther,
    Bank,
    Starport
}
