// Stand-in for Unity IAP's InitializationFailureReason: a plain stand-in; the stand-in store never fails to set up.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
