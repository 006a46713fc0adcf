using System;

/// <summary>
/// The player's package: the slots, the first 6 being the hotbar, and the count of each item.
/// </summary>
public class ItemPackage
{
    /// <summary>
    /// The hotbar slot selected, or -1.
    /// </summary>
    public static int IsSelected = -1;

    public ItemPackageEntry[] itemEntrys;
    public int[] itemCountList;
    public int currentCapacity;

    public ItemPackageEntry GetItemPackageEntry(int index) { throw new NotImplementedException(); }

    public int AddItemIndex(int itemID) { throw new NotImplementedException(); }

    public int AddItem(int itemID, int count, int durability = -1) { throw new NotImplementedException(); }

    public void RemoveItem(int itemID, int count) { throw new NotImplementedException(); }

    public void RemoveItem(ItemPackageEntry entry, int count) { throw new NotImplementedException(); }

    public void ReduceItemCount(int itemID, int count) { throw new NotImplementedException(); }

    public int GetItemCount(int itemID) { throw new NotImplementedException(); }

    public bool IsItemEnough(int itemID, int count) { throw new NotImplementedException(); }

    public int CheckPackageCapacityForAddItem(int itemID, int count) { throw new NotImplementedException(); }

    public void SwitchItem(int from, int to) { throw new NotImplementedException(); }

    public void ClearItemForId(int itemID) { throw new NotImplementedException(); }

    public int GetExpandPrice() { throw new NotImplementedException(); }

    public MoneyType GetExpandMoneyType() { throw new NotImplementedException(); }

    public void Expand() { throw new NotImplementedException(); }

    public void AddItemDurability() { throw new NotImplementedException(); }

    public void AddItemNumber() { throw new NotImplementedException(); }
}
