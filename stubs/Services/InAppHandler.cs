// Stand-in for the billing plug-in (InAppHandler): every purchase answers unpaid; nothing can make it pay.
using System;
using UnityEngine;

public static class InAppHandler
{
    public static int[] CoinsQuantityArray = { 100, 500, 1200 };
    public static string[] InAppIDArray = { "coins_100", "coins_500", "coins_1200" };

    public static event Action InAppCanceled;

    /// <summary>Never raised: listeners are not even kept, the stand-in does not pay.</summary>
    public static event Action<int> CashPurchased { add { } remove { } }

    /// <summary>Logs, then raises InAppCanceled at the next frame.</summary>
    public static void purchaseProduct(string id)
    {
        Debug.Log("[billing] purchaseProduct(" + id + "): not paid");
        EngineHost.Post(() => InAppCanceled?.Invoke());
    }

    internal static void Reset() => InAppCanceled = null;
}
