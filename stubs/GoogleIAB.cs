// Stand-in for the Google billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase): it always
// answers unpaid, as there is no billing on this machine; not the plug-in's code.
using System;

public class GooglePurchase
{
    public string productId;
}

public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;

    /// <summary>Never called by the stand-in itself: only for a test's own call.</summary>
    public static void purchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);

    public static void purchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
}

public static class GoogleIAB
{
    /// <summary>Answers unpaid at once through purchaseFailedEvent.</summary>
    public static void purchaseProduct(string sku) => GoogleIABManager.purchaseFailed("unpaid: no billing on this machine", 1);
}
