// Stand-in for the block world's native helper HomeKey: the interstitial-ad flag and toasts (printed).
using UnityEngine;

public static class HomeKey
{
    public static bool handAd;
    public static void showToast(string message) => Debug.Log("[Toast] " + message);
}
