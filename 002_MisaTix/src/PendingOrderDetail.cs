/// <summary>
/// One order read from a store receipt; the processor that read it decides which fields it fills.
/// </summary>
public class PendingOrderDetail
{
    public string characterName;
    public string orderId;
    public string packageName;
    public string productId;
    public string purchaseToken;
    public string json;
    public string signature;

    public override string ToString()
    {
        return "Order " + orderId + " of " + productId + " for " + characterName;
    }
}
