/// <summary>
/// The store a purchase is started in.
/// </summary>
public interface IStoreInterface
{
    bool IsInitialized { get; }

    /// <summary>
    /// Starts buying productId; payload travels with the purchase into its receipt.
    /// </summary>
    void InitiatePurchase(string productId, string payload);

    string GetProductName(string productId);
}
