/*
 * A scroll view that lists equipment items under type headings, built on the pooled scroll view
 * base. SetData hands the item list and the action context to a cell info collection, which it
 * creates on first use. Every frame the cells read that context to decide whether they show as
 * equipped and whether they can be selected. Each cell's toggle reports to OnItemSelectionChanged,
 * which tracks the selected cell and shows or hides the action bar for it.
 */
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;
using System.Linq;
using System;

public class GeneralEquipmentItemScrollView : PooledScrollViewBase
{
    public Transform prefCellPrefab;
    public Transform prefItemTypeHeading;
    public EquipmentItemActionBar itemActionBar;
    public int itemCellToggleGroup;
    public GameObject selectedGameObject;

    private EquipmentItemActionContext _itemActionContext;

    public EquipmentItemActionContext itemActionContext
    {
        get { return _itemActionContext; }
    }

    [ContextMenu("Dump Item Count")]
    public void DumpItemCount()
    {
        this.LogD(string.Format("Item Count: {0}", this.data.Count));
    }

    [ContextMenu("Dump Item List")]
    public void DumpItems()
    {
        this.LogD(string.Format("GameState Inventory Count: {0}", TibProxy.gameState.MyShip.Inventory.Count));
        this.LogD(string.Format("GameState Bank Count: {0}", TibProxy.gameState.Bank.Items.Count()));
        var items = this.data.values.ToList();
        foreach (var o in items)
        {
            var itemCellInfo = o as GeneralEquipmentItemCellInfo;
            if (itemCellInfo == null)
            {
                var gevb = o as GeneralEquipmentItemScrollGroupHeadingCellInfo;
                // Rows are either item infos or heading infos, and anything else throws.
                if (gevb == null) throw new InvalidCastException();
                this.LogD(gevb.headingText);
                continue;
            }

            this.LogD(string.Format("{0} - BOE:{1} NoDrop:{2}", itemCellInfo.item.LongName, itemCellInfo.item.BindOnEquip, itemCellInfo.item.NoDrop));
        }
    }

    [ContextMenu("Dump Item Dictionary")]
    public void DumpDictionary()
    {
        ((GeneralEquipmentItemCellInfoCollection)this.data).DumpDictionaryData();
    }

    public void SetData(List<EquipmentItem> itemList, EquipmentItemActionContext actionContext)
    {
        if (this.data == null) this.data = new GeneralEquipmentItemCellInfoCollection(prefCellPrefab, prefItemTypeHeading);

        // A change of context discards the cached rows before the new list is stored.
        if (_itemActionContext != actionContext) this.data.Clear();

        _itemActionContext = actionContext;
        ((GeneralEquipmentItemCellInfoCollection)this.data).UpdateWith(itemList);
    }

    public void ClearData()
    {
        if (this.data == null) this.data = new GeneralEquipmentItemCellInfoCollection(prefCellPrefab, prefItemTypeHeading);

        // Visible rows are released while the old data is still present, and the position is reset
        // both before and after the clear.
        this.ResetPosition();
        this.ResetVisibleInfos();
        this.data.Clear();
        this.ResetPosition();
    }

    public void OnItemSelectionChanged()
    {
        // UIToggle.current is the toggle raising the change event; outside such an event there is
        // nothing to handle.
        if (UIToggle.current == null) return;

        var itemSelected = UIToggle.current.GetComponent<GeneralEquipmentItemCell>().item;
        // A cell without an item, such as one just reset, clears the selection.
        if (itemSelected == null)
        {
            this.selectedGameObject = null;
            if (this.itemActionBar != null) this.itemActionBar.HideActionBar();
        }
        else
        {
            // A newly checked cell other than the remembered one becomes selected, and the bar is
            // shown for its item in the current context.
            if (UIToggle.current.value && UIToggle.current.gameObject != this.selectedGameObject)
            {
                this.selectedGameObject = UIToggle.current.gameObject;
                if (this.itemActionBar != null)
                    this.itemActionBar.ShowActionBar(itemSelected, _itemActionContext);
            }
            else
            {
                // Otherwise an event from the remembered cell, such as clicking it again to
                // uncheck it, clears the selection. Events from other cells are ignored.
                if (UIToggle.current.gameObject == this.selectedGameObject)
                {
                    this.selectedGameObject = null;

                    if (this.itemActionBar != null)
                        this.itemActionBar.HideActionBar();
                }
            }
        }
    }
}
