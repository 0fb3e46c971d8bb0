using UnityEngine.Purchasing;

/// <summary>
/// Receives the store's answers: set-up done or failed, a purchase to process, a purchase failed.
/// </summary>
public interface IIapOrderManager
{
    void OnInitalizedCallback();

    void OnInitializeFailedCallback(InitializationFailureReason initializationFailureReason);

    void OnProcessPurchaseCallback(PurchaseEventArgs purchaseEventArgs);

    void OnPurchaseFailedCallback(Product product, PurchaseFailureReason purchaseFailureReason);
}
