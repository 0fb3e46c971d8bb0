/*
 * Precomputes everything one equipment item's row needs, so that a pooled cell can be filled
 * quickly whenever it scrolls into view. The constructor measures the item against the cell
 * prefab, then colours and formats the texts once and stores them together with the size. BindCell
 * copies them onto whichever cell instance it is handed, and Unbind wipes that instance and
 * releases it. While the info is bound, changing localPosition moves the instance as well.
 */
using System;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Items;
using UnityEngine;

public class GeneralEquipmentItemCellInfo : IScrollViewCellInfo
{
    private Vector3 _localPosition;
    private readonly EquipmentItem _item;
    private GeneralEquipmentItemCell _cellInstance;
    private int _cellHeight;
    private int _cellWidth;
    private string _titleText;
    private string _subtitleText;
    private string _descriptionText;
    private string _itemProsText;
    private string _itemConsText;
    private string _equipPointsText;
    private string _durabilityText;
    private string _creditValueText;
    private string _actualBlackDollarValueText;
    private string _actualCreditValueText;

    #region IScrollViewCellInfo implementation

    public Vector3 localPosition
    {
        get { return _localPosition; }
        set
        {
            _localPosition = value;
            // A position change reaches the bound instance at once; when unbound, only the stored
            // value changes.
            if (_cellInstance != null) _cellInstance.transform.localPosition = _localPosition;        
        }
    }

    public Vector3 extents { get; private set; }

    public object cellData
    {
        get { return _item; }
    }

    public Type cellType
    {
        get { return typeof (GeneralEquipmentItemCell); }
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

    #endregion IScrollViewCellInfo implementation

    public EquipmentItem item
    {
        get { return this._item; }
    }

    public GeneralEquipmentItemCellInfo(Transform prefab, EquipmentItem item)
    {
        cellPrefab = prefab;
        _item = item;
        StringBuilder title, subtitle, description, itemPros, itemCons;

        // CalculateExtents returns the half-size of the row, and returns the raw texts through the
        // out builders.
        extents =
            PooledScrollViewExtensions.CalculateExtents(prefab.GetComponent<GeneralEquipmentItemCell>(),
                this._item, out title, out subtitle, out description, out itemPros, out itemCons);

        title.GetNGUI();
        subtitle.Append("[-]");
        subtitle.GetNGUI();
        // These are NGUI colour tags: [rrggbb] starts a colour and [-] ends it, so the description
        // is light blue, the pros green and the cons orange-red.
        description.Insert(0, "[d1f1ff]");
        description.Append("[-]");
        itemPros.Insert(0, "[00ff00]");
        itemPros.Append("[-]");
        itemCons.Insert(0, "[ff4400]");
        itemCons.Append("[-]");


        // Extents are half-sizes, so the row size is twice them, rounded; a half-height of 40.3
        // gives 81.
        _cellWidth = Mathf.RoundToInt(extents.x * 2f);

        _cellHeight = Mathf.RoundToInt(extents.y * 2f);
       
        _titleText = title.ToString();
        _subtitleText = subtitle.ToString();
        _descriptionText = description.ToString();
        _itemProsText = itemPros.ToString();
        _itemConsText = itemCons.ToString();
        _equipPointsText = string.Format("{0}", _item.EPCost);
        _durabilityText = string.Format("{0}%", _item.Durability);
        _creditValueText = string.Format("${0}", _item.StarPortSellValue);
        // Both are custom formats with group separators: 1234567 becomes 1,234,567, and 2500 in
        // the credit format becomes $2,500. A value of 0 yields no digits.
        _actualBlackDollarValueText = string.Format("{0:###,###}", _item.ActualBlackDollarValue);
        _actualCreditValueText = string.Format("{0:$###,###}", _item.ActualCreditValue);
    }

    /// <summary>
    /// A row counts as inside if either opposite corner, the position plus or minus the extents,
    /// lies within the bounds, so a partly visible row still passes.
    /// </summary>
    public bool IsContainedIn(Bounds bounds)
    {
        return bounds.Contains(this.localPosition + this.extents) ||
               bounds.Contains(this.localPosition - this.extents);
    }
    
    public virtual void BindCell(Transform cellTrans)
    {
        _cellInstance = cellTrans.GetComponent<GeneralEquipmentItemCell>();
        _cellInstance.item = this.item;
        // The setter starts the icon load, using the icon's string form as the resource name.
        _cellInstance.itemIconName = this._item.Icon.ToString();
        _cellInstance.transform.localPosition = localPosition;
        if(_cellInstance.title) _cellInstance.title.text = _titleText;
        if(_cellInstance.subTitle) _cellInstance.subTitle.text = _subtitleText;
        if(_cellInstance.description) _cellInstance.description.text = _descriptionText;
        if(_cellInstance.itemPros) _cellInstance.itemPros.text = _itemProsText;
        if(_cellInstance.itemCons) _cellInstance.itemCons.text = _itemConsText;
        if(_cellInstance.equipPoints) _cellInstance.equipPoints.text = _equipPointsText;
        if(_cellInstance.durability) _cellInstance.durability.text = _durabilityText;
        if(_cellInstance.creditValue) _cellInstance.creditValue.text = _creditValueText;
        if(_cellInstance.actualCreditValue) _cellInstance.actualCreditValue.text = _actualCreditValueText;
        if(_cellInstance.actualBlackDollarValue) _cellInstance.actualBlackDollarValue.text = _actualBlackDollarValueText;
        // The special note is hidden on every row that binds through here.
        if (_cellInstance.specialNote) _cellInstance.specialNote.gameObject.SetActive(false);
        
        // Size is applied last and replaces whatever size the pooled instance had before.
        _cellInstance.height = _cellHeight;
        _cellInstance.width = _cellWidth;
    }

    public void Unbind()
    {
        // Must only be called while bound; afterwards isBound reports false.
        _cellInstance.ResetVisuals();
        _cellInstance = null;
    }
}
