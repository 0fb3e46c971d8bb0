// Stand-in for Unity IAP's IStoreController: a plain stand-in interface.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
    }
}
