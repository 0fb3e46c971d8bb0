/// <summary>
/// Which list an equipment row is shown in; decides the actions its action bar offers.
/// </summary>
public enum EquipmentItemActionContext
{
    None,
    InventorySelf,
    InventoryOther,
    EquippedSelf,
    EquippedOther,
    Bank,
    GarrisonBank,
    Starport
}
