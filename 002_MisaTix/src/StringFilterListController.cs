using System.Collections.Generic;
using UnityEngine;
using MisaTix.Library.Client.Settings;

/// <summary>
/// The editable friend or ignore list: one StringFilterListCellView per name. Typing in a cell
/// writes the name straight back to its StringFilter, so a settings save at any time keeps it.
/// </summary>
public class StringFilterListController : BoundListControllerBase<StringFilter>
{
    /// <summary>
    /// Drops the cells of the list shown before and builds one cell for each filter.
    /// </summary>
    public void Show(List<StringFilter> filters)
    {
        SetFocused(null);
        Reset();
        Bind(filters);
        foreach (var cell in cells)
        {
            WriteBackOnChange(cell);
        }
        NGUITools.SetActiveSelf(gameObject, true);
    }

    /// <summary>
    /// Writes every cell's text back to its filter, then drops the cells.
    /// </summary>
    public void Hide()
    {
        foreach (var cell in cells)
        {
            cell.GetComponent<StringFilterListCellView>().dataBinding.UpdateDataSource();
        }
        SetFocused(null);
        Reset();
        NGUITools.SetActiveSelf(gameObject, false);
    }

    /// <summary>
    /// Adds an empty name to the list and focuses its cell for typing.
    /// </summary>
    public override void CreateNewCell()
    {
        var cellView = Add(new StringFilter { Value = string.Empty });
        WriteBackOnChange(cellView.gameObject);
        SetFocused(cellView);
    }

    private void WriteBackOnChange(GameObject cell)
    {
        var binding = cell.GetComponent<StringFilterListCellView>().dataBinding;
        EventDelegate.Add(binding.stringValue.onChange, binding.UpdateDataSource);
    }
}
