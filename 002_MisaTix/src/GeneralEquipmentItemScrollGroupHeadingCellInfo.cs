/*
 * Describes one item-type heading row and binds it to a pooled heading cell. Its size comes from
 * the heading prefab and its text from headingText, and binding places the instance at the stored
 * position and writes the title.
 */
using System;
using UnityEngine;

public class GeneralEquipmentItemScrollGroupHeadingCellInfo : IScrollViewCellInfo
{
    private Vector3 _localPosition;
    private GeneralEquipmentItemScrollGroupHeadingCell _cellInstance;

    #region IScrollViewCellInfo implementation

    public Vector3 localPosition
    {
        get { return _localPosition; }
        set
        {
            _localPosition = value;

            if (_cellInstance != null) _cellInstance.transform.localPosition = _localPosition;
        }
    }

    public Vector3 extents { get; protected set; }

    public virtual object cellData
    {
        get { return headingText; }
    }

    public virtual Type cellType
    {
        get { return typeof (GeneralEquipmentItemScrollGroupHeadingCellInfo); }
    }

    public bool isBound
    {
        get { return _cellInstance != null; }
    }

    public Transform cellPrefab { get; private set; }

    public Transform cellTransform
    {
        get
        {
            if (_cellInstance != null)
                return _cellInstance.transform;

            return null;
        }
    }
    public string headingText { get; set; }


    public GeneralEquipmentItemScrollGroupHeadingCellInfo(Transform prefab)
    {
        cellPrefab = prefab;
        var cell = cellPrefab.gameObject.GetComponent<GeneralEquipmentItemScrollGroupHeadingCell>();
        // Half the prefab's width and height; a 400 by 40 prefab gives extents of (200, 20, 0).
        extents = new Vector3(cell.width * 0.5f, cell.height * 0.5f);
    }

    public bool IsContainedIn(Bounds bounds)
    {
        // True if either corner, at the position plus or minus the extents, lies inside the
        // bounds.
        return bounds.Contains(localPosition + extents) || bounds.Contains(localPosition - extents);
    }

    public virtual void BindCell(Transform cellTrans)
    {
        _cellInstance = cellTrans.GetComponent<GeneralEquipmentItemScrollGroupHeadingCell>();
        _cellInstance.transform.localPosition = localPosition;
        // headingText is set by the owning collection right after construction, before any
        // binding.
        _cellInstance.title.text = headingText;
    }

    public void Unbind()
    {
        _cellInstance.ResetVisuals();
        // Must only be called while bound.
        _cellInstance = null;
    }

    #endregion IScrollViewCellInfo implementation
}
