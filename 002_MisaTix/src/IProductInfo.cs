using UnityEngine.Purchasing;

/// <summary>
/// One product for sale: the id the game buys it by, its display name and its id in each store.
/// </summary>
public interface IProductInfo
{
    string billerProductId { get; }

    string productName { get; }

    string appleAppStoreId { get; }

    string googlePlayId { get; }

    /// <summary>
    /// Registers the product with the store setup.
    /// </summary>
    void AddProductConfig(ConfigurationBuilder builder);
}
