// Stand-in for Unity IAP's PurchaseFailureReason: a plain stand-in; the stand-in store only ever answers unavailable.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable
    }
}
