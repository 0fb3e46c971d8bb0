// Stand-in for Unity IAP's UnityPurchasing: a plain stand-in with no store behind it; setup always succeeds at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Hands the listener a controller over the builder's products right away. Nothing is owned,
        /// so no product has a receipt.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, new ProductCollection(builder.productIds));
            listener.OnInitialized(controller, controller);
        }
    }
}
