using System;
using UnityEngine;

/// <summary>
/// What the player holds and does with it: blocks, tools, weapons, magic.
/// </summary>
public class HandHolder : MonoBehaviour
{
    public static HandHolder _instance;

    public GameObject ojHand;
    public GameObject[] ojTools;
    public int currentHoldItemId;
    public HandHolderState state;
    public float MagicCoolTimeRatio;
    public float GainCoolTimeRatio;

    public bool IsDurability() { throw new NotImplementedException(); }

    public int GetCurrentHoldItemCount() { throw new NotImplementedException(); }

    public void ChangeCurrentHoldItem(int itemID) { throw new NotImplementedException(); }

    public void ChangeCurrentHoldItemMaterial() { throw new NotImplementedException(); }

    public void RemoveCurrentHoldItem() { throw new NotImplementedException(); }

    public void SetHoldItem(ItemPackageEntry entry) { throw new NotImplementedException(); }

    public void CancelDropItem() { throw new NotImplementedException(); }

    public void ResetStates() { throw new NotImplementedException(); }
}
