// Stand-in for the in-app billing library (SIS). No store is reached: a purchase completes nothing,
// and a product counts as bought only when a test marks it with DBManager.SetPurchase.
using UnityEngine;

namespace SIS {
public static class DBManager {
    public static bool isPurchased(string productId) { return PlayerPrefs.GetInt("SIS." + productId) == 1; }
    public static void SetPurchase(string productId) { PlayerPrefs.SetInt("SIS." + productId, 1); }
}

public static class IAPManager {
    public static void PurchaseProduct(string productId) { Debug.Log("purchase of " + productId + " not paid"); }
}
}
