using MisaTix.Library.Items;

/// <summary>
/// An item list context that also names the screen its cards are shown on.
/// </summary>
public interface IItemScrollViewContext : IGeneralScrollViewContext<EquipmentItem>
{
    ItemViewContext viewContext { get; }
}
