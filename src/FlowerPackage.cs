/// <summary>
/// The package of flowers and petals, the creatures' feed: one stack per item.
/// </summary>
public class FlowerPackage
{
    public const int CAPACITY = ItemPackage.MAX_CAPACITY;

    public ItemPackageEntry[] flowerEntrys;

    public FlowerPackage()
    {
        flowerEntrys = new ItemPackageEntry[CAPACITY];
        for (int i = 0; i < CAPACITY; i++)
        {
            flowerEntrys[i] = new ItemPackageEntry(-1, 0);
        }
    }

    /// <summary>
    /// Stacks on the entry that holds the item, or else takes the first empty one; a full package
    /// takes nothing.
    /// </summary>
    public void AddItem(int itemID, int count)
    {
        ItemPackageEntry free = null;
        for (int i = 0; i < flowerEntrys.Length; i++)
        {
            if (flowerEntrys[i].id == itemID)
            {
                flowerEntrys[i].count += count;
                return;
            }
            if (free == null && flowerEntrys[i].id < 0)
            {
                free = flowerEntrys[i];
            }
        }
        if (free != null)
        {
            free.id = itemID;
            free.count = count;
        }
    }
}
