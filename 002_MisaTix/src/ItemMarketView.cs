/*
 * Shows a starport's stock: while active, Update copies the starport inventory from context every
 * frame and hands it to the scroll view with the Starport context. context must be set before the
 * view is active, since Update reads it.
 */
using System.Collections.Generic;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;
using UnityEngine;

public class ItemMarketView : MonoBehaviour
{
    // ui members
    public GeneralEquipmentItemScrollView itemScrollView;

    public StarportDialogContext context { get; set; }
    private readonly List<EquipmentItem> _currentItemList = new List<EquipmentItem>(50);

    public void Show()
    {
        _currentItemList.Clear();
        NGUITools.SetActiveSelf(gameObject, true);
    }

    public void Hide()
    {
        _currentItemList.Clear();
        itemScrollView.ClearData();
        NGUITools.SetActiveSelf(gameObject, false);
    }

    private void Update()
    {
        _currentItemList.Clear();
        _currentItemList.AddRange(context.starport.Inventory);
        itemScrollView.SetData(_currentItemList, EquipmentItemActionContext.Starport);
    }
}
