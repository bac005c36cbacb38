// Stand-in for the store (IAP button) manager: billing answers unpaid. InitiatePurchase logs,
// reports the purchase as declined through the registered fail callbacks and returns false.
// Only a test's own call to CompletePurchase reports a purchase as paid.
using System;
using UnityEngine.Purchasing;

public class IAPButtonStoreManager
{
    public static IAPButtonStoreManager Instance { get; } = new IAPButtonStoreManager();

    static Action<string, string, string> onSuccess;
    static Action<Product, PurchaseFailureReason> onFail;

    public static void RegisterOnProcessPurchaseSuccess(Action<string, string, string> cb) { onSuccess += cb; }
    public static void UnRegisterOnProcessPurchaseSuccess(Action<string, string, string> cb) { onSuccess -= cb; }
    public static void RegisterOnProcessPurchaseFail(Action<Product, PurchaseFailureReason> cb) { onFail += cb; }
    public static void UnRegisterOnProcessPurchaseFail(Action<Product, PurchaseFailureReason> cb) { onFail -= cb; }

    public bool InitiatePurchase(string productID)
    {
        Console.WriteLine("[iap] InitiatePurchase(" + productID + "): declined");
        if (onFail != null) onFail(new Product(new ProductDefinition(productID, ProductType.Consumable)), PurchaseFailureReason.PaymentDeclined);
        return false;
    }

    public void OnReceiveGameServerPurchaseValidation(string productID)
    {
        Console.WriteLine("[iap] OnReceiveGameServerPurchaseValidation(" + productID + ")");
    }

    // For tests only: reports a paid purchase as the store would.
    internal void CompletePurchase(string productID, string transactionID, string receipt)
    {
        Console.WriteLine("[iap] CompletePurchase(" + productID + ", " + transactionID + ")");
        if (onSuccess != null) onSuccess(productID, transactionID, receipt);
    }
}
