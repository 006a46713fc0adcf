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

    /// <summary>
    /// The item's price (Item.GetItemPrice): 0 for an empty slot or an unknown item.
    /// </summary>
    public int Price
    {
        get { return Item.GetItemPrice(id); }
    }

    public void Clone(ItemPackageEntry entry)
    {
        this.id = entry.id;
        this.count = entry.count;
        this.durability = entry.durability;
        this.maxDurability = entry.maxDurability;
    }

    /// <summary>
    /// One use of a tool: durability goes down by one and stops at 0. Callers take the item away
    /// when it reaches 0.
    /// </summary>
    public void ReduceDurability()
    {
        if (durability > 0)
        {
            durability--;
        }
    }
}
