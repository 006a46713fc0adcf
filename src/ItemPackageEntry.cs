using System;

/// <summary>
/// One slot of a package: an item id (below 0 when empty), its count and durability.
/// </summary>
public class ItemPackageEntry
{
    public static ItemPackageEntry emptyPackageEntry = new ItemPackageEntry(-1, 0);

    public int id;
    public int count;
    public int durability;
    public int maxDurability;

    public ItemPackageEntry(int id, int count)
    {
        this.id = id;
        this.count = count;
    }

    public int Price
    {
        get { throw new NotImplementedException(); }
    }

    public void Clone(ItemPackageEntry entry)
    {
        this.id = entry.id;
        this.count = entry.count;
        this.durability = entry.durability;
        this.maxDurability = entry.maxDurability;
    }

    public void ReduceDurability() { throw new NotImplementedException(); }
}
