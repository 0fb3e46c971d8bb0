using System.Collections.Generic;

/// <summary>
/// What a GeneralScrollViewBase lists: the items, and whether they changed since last read.
/// </summary>
public interface IGeneralScrollViewContext<T>
{
    bool hasChanged { get; }

    IEnumerable<T> items { get; }
}
