// Stand-in for the app store's billing (InAppPurchase): it is told the products, but no payment can be made
// here, so a purchase request is left unpaid and credits nothing, and a restore finds no purchases.
using System.Collections.Generic;
using UnityEngine;

public static class InAppPurchase
{
    public delegate void CreditHandler(string id);
    public static event CreditHandler CreditPurchaseById;

    public static void Init<T>(List<string> productIds, Dictionary<string, T> items)
    {
        EngineHost.Print("[billing] " + productIds.Count + " products: " + string.Join(", ", productIds));
    }

    public static void SendPurchaseRequest(string productId)
    {
        EngineHost.Print("[billing] purchase of " + productId + " asked: not paid, nothing credited");
    }

    public static void RestorePurchases() { EngineHost.Print("[billing] restore: no purchases found"); }
}
