// Stand-in for the in-app purchase plugin (outside service): only the members the game calls; the store answers unpaid.
using System;

/// <summary>
/// The store. No purchase ever succeeds by itself: onPurchaseSuccessfullEvent is raised only by
/// PurchaseSucceeded, the store's callback, which only a test calls.
/// </summary>
public static class IAPPlugin
{
    public static event Action<string> onPurchaseSuccessfullEvent;

    /// <summary>The store's callback for a paid purchase of the product sku.</summary>
    public static void PurchaseSucceeded(string sku)
    {
        onPurchaseSuccessfullEvent?.Invoke(sku);
    }
}
