/*
 * Lists a starport's stock in the shared item scroll view. While active, it re-reads
 * context.starport.Inventory every frame and tags the list with the Starport action context.
 * context must be assigned before the view is enabled, because Update uses it directly.
 */
using System.Collections.Generic;
using MisaTix.Library.Items;
using UnityEngine;

public class ItemMarketView : MonoBehaviour
{
    public StarportDialogContext context { get; set; }
    public GeneralEquipmentItemScrollView itemScrollView;

    private readonly List<EquipmentItem> _currentItemList = new List<EquipmentItem>(50);

    public void Show()
    {
        _currentItemList.Clear();
        NGUITools.SetActiveSelf(gameObject, true);
    }

    public void Hide()
    {
        _currentItemList.Clear();
        // Clears the scroll view so it keeps no stale starport items while hidden.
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
