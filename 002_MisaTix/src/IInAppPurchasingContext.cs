/// <summary>
/// What a purchase goes through: the receipt processor, the store and the name the purchase is
/// made for.
/// </summary>
public interface IInAppPurchasingContext
{
    IPurchaseProcessor iapProcessor { get; }

    IStoreInterface iapStore { get; }

    string purchaserName { get; }

    bool isBillingInitialized { get; }

    void TryPurchase(string productId);
}
