using UnityEngine.Purchasing;

/// <summary>
/// The store-specific part of billing: product ids, store setup, reading a store receipt into an
/// order and turning an order into the body posted to the payment service.
/// </summary>
public interface IPurchaseProcessor
{
    string GetProductId(IProductInfo product);

    void ConfigureBuilder(ConfigurationBuilder builder);

    PendingOrderDetail ParseReceipt(IInAppPurchasingContext context, string strReceipt);

    /// <summary>
    /// False when the order cannot be posted (yet).
    /// </summary>
    bool TryGetPostString(PendingOrderDetail order, out string postString);
}
