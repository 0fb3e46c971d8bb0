/*
 * Turns a list of equipment items into the flat sequence of rows that the pooled scroll view
 * draws: a heading row for each item type, followed by that type's item rows. The sequence is
 * rebuilt lazily, at most once per frame, whenever values, Count, first or last is read. Rows are
 * sorted by type and then by long name. Data arrives only through UpdateWith and Clear, and Add
 * and Remove are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Items;
using UnityEngine;

public class GeneralEquipmentItemCellInfoCollection : IPooledScrollViewCellInfoCollection
{
    private readonly List<IScrollViewCellInfo> _evaluatedValues = new List<IScrollViewCellInfo>(100);
    /// <summary>
    /// Per-item helpers keyed by the item. Clear only empties each entry and keeps the key, so the
    /// same helper objects are reused.
    /// </summary>
    private readonly Dictionary<EquipmentItem, ItemCopyCellInfos> _itemCopyCellInfos = new Dictionary<EquipmentItem, ItemCopyCellInfos>(100); 

    public Transform prefHeading;
    public Transform prefItemCell;
    private int _dataResetFrame;

    private int _dataModifiedFrame;

    private List<EquipmentItem> _itemsData;
    private int _lastFrameEvaluated;

    private readonly Dictionary<string, GeneralEquipmentItemScrollGroupHeadingCellInfo> _headingPool;

    public GeneralEquipmentItemCellInfoCollection(Transform cellPrefab, Transform headingPrefab)
    {
        this.prefItemCell = cellPrefab;
        this.prefHeading = headingPrefab;
        this.dataWasReset = false;
        _headingPool = new Dictionary<string, GeneralEquipmentItemScrollGroupHeadingCellInfo>(100);
    }

    public int Count
    {
        get { return this.values.Count(); }
    }

    public IScrollViewCellInfo first
    {
        get { return this.values.FirstOrDefault(); }
    }

    public IScrollViewCellInfo last
    {
        get { return this.values.LastOrDefault(); }
    }

    public bool dataWasReset
    {
        // True only in the frame right after Clear: a Clear on frame 100 reads true on frame 101,
        // and false on frame 100 or 102. Setting it to false does nothing.
        get { return _dataResetFrame == Time.frameCount - 1; }

        private set
        {
            if (value) _dataResetFrame = Time.frameCount;
        }
    }

    public bool dataWasModified
    {
        get { return true; }

        private set
        {
            if (value) _dataModifiedFrame = Time.frameCount;
        }
    }

    public IEnumerable<IScrollViewCellInfo> values
    {
        get
        {
            this.EvaluateValuesExpression();
            return _evaluatedValues;
        }
    }

    public void DumpDictionaryData()
    {
    }

    private void EvaluateValuesExpression()
    {
        // With no data, the cached list is returned unchanged, and it is empty after Clear.
        if (this._itemsData == null) return;

        if (_lastFrameEvaluated != Time.frameCount)
        {
            // Seeds the last-seen type, so the first item with entries gets a heading unless its
            // type equals this value.
            var itemType = unchecked((ItemType) (-128)); 
            for (var i = 0; i < _itemsData.Count; i++)
            {
                if (!_itemCopyCellInfos.ContainsKey( _itemsData[i] ) ) _itemCopyCellInfos.Add(_itemsData[i], new ItemCopyCellInfos(_itemsData[i], prefItemCell));
                // Each occurrence in the data list is passed to that item's helper, so an item
                // listed twice reaches it twice.
                _itemCopyCellInfos[_itemsData[i]].Add();
            }

            this._evaluatedValues.Clear();
            // The keys can include items that are no longer in the data, but only helpers
            // reporting items add rows.
            foreach (var item in _itemCopyCellInfos.Keys.OrderBy(equipmentItem => equipmentItem.Type).ThenBy(equipmentItem => equipmentItem.LongName))
            {

                if (_itemCopyCellInfos[item].hasItems)
                {
                    // Because the keys are ordered by type, a heading is emitted each time the
                    // type changes: types A, A, B give heading A, two rows, heading B, one row.
                    if (itemType != item.Type)
                    {
                        itemType = item.Type;
                        this._evaluatedValues.Add(GetHeadingInfo(itemType));
                    }
                    _itemCopyCellInfos[item].AddTo(_evaluatedValues);
                }
            }
        }

        this._lastFrameEvaluated = Time.frameCount;
    }

    private GeneralEquipmentItemScrollGroupHeadingCellInfo GetHeadingInfo(ItemType itemType)
    {
        // Headings are cached by the type's name, so each type reuses one heading info across
        // rebuilds.
        var headingText = itemType.ToString();

        if (!_headingPool.ContainsKey(headingText))
        {
            var heading = new GeneralEquipmentItemScrollGroupHeadingCellInfo(prefHeading);
            heading.headingText = headingText;

            this._headingPool.Add(headingText, heading);
        }

        return _headingPool[headingText];
    }

    public void Add(IScrollViewCellInfo cellInfo)
    {
        throw new NotSupportedException();
    }

    public void Remove(IScrollViewCellInfo cellInfo)
    {
        throw new NotSupportedException();
    }

    public void UpdateWith(List<EquipmentItem> items)
    {
        // A new sorted list is stored, and the caller's list is left as it was.
        this._itemsData = items.OrderBy(i => i.Type).ToList();
    }

    public void Clear()
    {
        this._itemsData = null;
        foreach (var key in _itemCopyCellInfos.Keys)
        {
            _itemCopyCellInfos[key].Clear();
        }
        _evaluatedValues.Clear();
        this.dataWasReset = true;
    }
}
