/*
 * Scroll view typed to the engineering listing context. Card setup is left entirely to the generic
 * base.
 */
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Items;

public class EngineeringItemScrollView : GeneralItemScrollViewBase<EngineeringItemListingViewContext> {
    protected override GeneralScrollViewCardBase InitializeCard( Transform cardTrans, EquipmentItem item ) {
        return base.InitializeCard( cardTrans, item );
    }
}
