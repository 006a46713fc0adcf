using System;
using UnityEngine;

/// <summary>
/// One side of the chest window: a grid of item entries.
/// </summary>
public class NewUIChestPackage : MonoBehaviour
{
    public NewUIItemPackageEntry[] itemEntrys;
    public int currentSelect;

    public NewUIItemPackageEntry GetItemEntry(int itemID) { throw new NotImplementedException(); }

    public NewUIItemPackageEntry GetEmptyEntry() { throw new NotImplementedException(); }
}
