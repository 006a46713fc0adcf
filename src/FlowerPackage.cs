using System;

/// <summary>
/// The package of flowers and petals, the creatures' feed.
/// </summary>
public class FlowerPackage
{
    public ItemPackageEntry[] flowerEntrys;

    public void AddItem(int itemID, int count) { throw new NotImplementedException(); }
}
