using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// The processor used in the editor: products go by their biller id, and a receipt's payload is
/// kept whole as the purchase token of an order made out to the purchaser.
/// </summary>
public class MockPurchaseProcessor : IPurchaseProcessor
{
    public string GetProductId(IProductInfo product)
    {
        return product.billerProductId;
    }

    public void ConfigureBuilder(ConfigurationBuilder builder)
    {
        // Products are registered by their biller id already; no store-specific setup exists.
    }

    /// <summary>
    /// Reads the unified receipt {Store, TransactionID, Payload}; a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    public PendingOrderDetail ParseReceipt(IInAppPurchasingContext context, string strReceipt)
    {
        Dictionary<string, object> receipt = PurchasingJsonCompat.HashtableFromJson(strReceipt);

        return new PendingOrderDetail
        {
            characterName = context.purchaserName,
            orderId = receipt["TransactionID"] as string,
            packageName = receipt["Store"] as string,
            productId = string.Empty,
            purchaseToken = receipt["Payload"] as string
        };
    }

    /// <summary>
    /// The order as XML; false with an empty string while no character name is set.
    /// </summary>
    public bool TryGetPostString(PendingOrderDetail order, out string postString)
    {
        postString = string.Empty;
        if (string.IsNullOrEmpty(order.characterName))
        {
            return false;
        }
        postString = XMLMan.Serialize(order);
        return true;
    }
}
