using System;
using UnityEngine.Purchasing;

/// <summary>
/// A product as set in the inspector list of InAppPurchaseManager.
/// </summary>
[Serializable]
public class ProductInfo : IProductInfo
{
    public string billerProductId;
    public string productName;
    public string appleAppStoreId;
    public string googlePlayId;
    public string steamProductId;

    string IProductInfo.billerProductId
    {
        get { return billerProductId; }
    }

    string IProductInfo.productName
    {
        get { return productName; }
    }

    string IProductInfo.appleAppStoreId
    {
        get { return appleAppStoreId; }
    }

    string IProductInfo.googlePlayId
    {
        get { return googlePlayId; }
    }

    /// <summary>
    /// The store knows the product by its biller id, which purchases and name look-ups use.
    /// </summary>
    public void AddProductConfig(ConfigurationBuilder builder)
    {
        builder.AddProduct(billerProductId);
    }
}
