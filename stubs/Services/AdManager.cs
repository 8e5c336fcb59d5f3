// Stand-in for the ads plug-in (AdManager): logs the placement, shows nothing.
using UnityEngine;

public static class AdManager
{
    public static void RequestAdMobInterstitial() => Debug.Log("[ads] RequestAdMobInterstitial()");
    public static void ShowPHContent(string placement) => Debug.Log("[ads] ShowPHContent(" + placement + ")");
    public static void ShowAdmonInterstitial() => Debug.Log("[ads] ShowAdmonInterstitial()");
}
