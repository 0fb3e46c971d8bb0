/*
 * Binds equipment items to pooled cards for the generic scroll view. Each spawned card's
 * EquipmentItemCardBase gets the item plus the context's view context, and after each rebuild the
 * table is flagged to lay out its cards again.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using PathologicalGames;

public abstract class GeneralItemScrollViewBase<T> : GeneralScrollViewBase<EquipmentItem, T>
    where T : IItemScrollViewContext
{
    public UITable cardTableRoot;

    protected override void OnRefreshView()
    {
        cardTableRoot.repositionNow = true;
    }

    protected override GeneralScrollViewCardBase InitializeCard(Transform cardTrans, EquipmentItem item)
    {
        EquipmentItemCardBase returnCard = cardTrans.GetComponent<EquipmentItemCardBase>();
        returnCard.InitializeCard(item, context.viewContext);
        return returnCard;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Resources.UnloadUnusedAssets();
    }
}
