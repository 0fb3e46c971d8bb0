// Stand-in for Unity IAP's PurchaseProcessingResult: a plain stand-in enum.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
