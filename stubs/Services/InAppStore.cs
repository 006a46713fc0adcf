// Stand-in for the app store's in-app purchase: no store here, so every purchase answers unpaid.
using System;
using UnityEngine;

public static class InAppStore
{
    public static void Purchase(string productId, Action<bool> onResult)
    {
        Debug.Log("[InAppStore] " + productId + ": unpaid");
        onResult(false);
    }
}
