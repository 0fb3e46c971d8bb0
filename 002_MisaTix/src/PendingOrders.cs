using System.Collections.Generic;

/// <summary>
/// The orders not yet accepted by the payment service, as kept in the purchase history file.
/// </summary>
public class PendingOrders
{
    public List<PendingOrderDetail> orders = new List<PendingOrderDetail>();
}
