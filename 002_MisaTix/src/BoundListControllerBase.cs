/*
 * Keeps a list of cell GameObjects in step with a bound List<T>. Bind creates one prefab instance
 * under itemsRoot for each existing item, and Add and Remove change the data list and the cells
 * together. Each change raises the NGUI EventDelegate lists so that listeners can refresh. Each
 * cell gets a reference back to the controller through Initialize, and at most one cell holds
 * focus at a time. Bind must run before Add or Remove, because both of them use bindingSource.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BoundListControllerBase<T> : MonoBehaviour where T : class, new()
{
    public GameObject itemPrefab;
    public GameObject itemsRoot;

    [HideInInspector]
    public List<EventDelegate> onRefreshView;
    [HideInInspector]
    public List<EventDelegate> onItemAdded;
    [HideInInspector]
    public List<EventDelegate> onItemRemoved;
    [HideInInspector]
    public List<EventDelegate> onSelectionChanged;
    /// <summary>
    /// Holds the cell objects in creation order, apart from bindingSource, so Reset can empty it
    /// while the data list stays as it is.
    /// </summary>
    protected List<GameObject> cells = new List<GameObject>();

    protected List<T> bindingSource;
    protected ListCellViewBase<T> mFocusedCellView;

    /// <summary>
    /// The new() constraint lets T's parameterless constructor make a blank item. Add appends it to
    /// the data and builds its cell, and that new cell then takes focus.
    /// </summary>
    public virtual void CreateNewCell()
    {
        var newCell = Add(new T());
        SetFocused(newCell);
    }

    /// <summary>
    /// There are four cases. Null drops any current focus. With no current focus, the given cell
    /// gains it. A different cell takes focus after the old one's flag is turned off. The same
    /// cell, compared with Equals, changes nothing.
    /// </summary>
    public void SetFocused(ListCellViewBase<T> cellView)
    {
        Debug.Log("BoundListControllerBase.SetFocused()");

        if (cellView == null)
        {
            if (mFocusedCellView != null)
            {
                mFocusedCellView.hasFocus = false;
                mFocusedCellView = null;
            }

            return;
        }

        if (mFocusedCellView==null)
        {
            mFocusedCellView = cellView;
            mFocusedCellView.hasFocus = true;

            return;
        }

        if (!mFocusedCellView.Equals(cellView))
        {
            Debug.Log("BoundListControllerBase.SetFocused() - Changing focused element");

            mFocusedCellView.hasFocus = false;
            mFocusedCellView = cellView;
            mFocusedCellView.hasFocus = true;
        }
    }

    public void ClearFocus()
    {
    }

    public void RefreshView()
    {
        EventDelegate.Execute(onRefreshView);
    }

    /// <summary>
    /// Only the cell objects are destroyed, and at once rather than at frame end. bindingSource
    /// keeps its items and no event is raised.
    /// </summary>
    public void Reset()
    {
        foreach (var item in cells)
            NGUITools.DestroyImmediate(item);

        cells.Clear();
    }

    /// <summary>
    /// Create adds the returned object through Add, and Save only refreshes. Delete removes the
    /// focused cell and its data, then clears the focus reference.
    /// </summary>
    protected virtual void HandleResponse(object data, EditDialogBase.EditDialogAction action)
    {
        switch (action)
        {
            case EditDialogBase.EditDialogAction.Create:
                Add((T)data);
                EventDelegate.Execute(onItemAdded);
                break;
            case EditDialogBase.EditDialogAction.Save:
                EventDelegate.Execute(onRefreshView);
                break;
            case EditDialogBase.EditDialogAction.Delete:
                Remove(mFocusedCellView.gameObject, mFocusedCellView.data);
                mFocusedCellView = null;

                EventDelegate.Execute(onItemRemoved);
                break;
            case EditDialogBase.EditDialogAction.Cancel:
                break;
        }
    }

    public void Bind(List<T> obj)
    {
        bindingSource = obj;

        foreach (var data in bindingSource)
        {
            var cell = NGUITools.AddChild(itemsRoot, itemPrefab);
            var cellView = cell.GetComponent<ListCellViewBase<T>>();

            cells.Add(cellView.gameObject);

            cellView.Initialize(data, this);

            // the Draggable Panel seems to try re-enabling all child Objects during updates
            // but it refuses to enable whatever controller would enable this one...
            if (!NGUITools.GetActive(cell))
                NGUITools.SetActiveSelf(cell, true);
        }
        
        // Bind raises these events once, after all cells exist, while Add raises them once per
        // item.
        EventDelegate.Execute(onItemAdded);
        EventDelegate.Execute(onRefreshView);
    }

    public ListCellViewBase<T> Add(T data)
    {
        var cell = NGUITools.AddChild(itemsRoot, itemPrefab);
        var cellView = cell.GetComponent<ListCellViewBase<T>>();

        cells.Add(cellView.gameObject);
        bindingSource.Add(data);

        cellView.Initialize(data, this);

        if (!NGUITools.GetActive(cell))
            NGUITools.SetActiveSelf(cell, true);

        EventDelegate.Execute(onItemAdded);
        EventDelegate.Execute(onRefreshView);

        return cellView;
    }

    public void Remove(GameObject cell, T data)
    {
        // A cell is taken down only when its data was found and removed from bindingSource.
        // Unknown data leaves the cells and events untouched.
        if (bindingSource.Remove(data))
        {
            NGUITools.SetActiveSelf(cell, false);
            cells.Remove(cell);

            NGUITools.Destroy(cell);

            EventDelegate.Execute(onItemRemoved);
        }
    }
}
