using System.Collections.Generic;

/// <summary>
/// The chests of the world and their contents, by block position. A chest's slots are made empty
/// the first time it is asked for.
/// </summary>
public class ChestPackageController
{
    public const int CHEST_CAPACITY = 21;

    private Dictionary<Vector3i, ItemPackageEntry[]> chests = new Dictionary<Vector3i, ItemPackageEntry[]>();

    public Dictionary<Vector3i, ItemPackageEntry[]> GetChests()
    {
        return chests;
    }

    public ItemPackageEntry[] GetChestPackage(Vector3i pos)
    {
        ItemPackageEntry[] entrys;
        if (!chests.TryGetValue(pos, out entrys))
        {
            entrys = new ItemPackageEntry[CHEST_CAPACITY];
            for (int i = 0; i < entrys.Length; i++)
            {
                entrys[i] = new ItemPackageEntry(-1, 0);
            }
            chests[pos] = entrys;
        }
        return entrys;
    }

    /// <summary>
    /// The whole stack in the chest slot goes into the package, as much as fits.
    /// </summary>
    public void MoveToPackage(ItemPackageEntry chestEntry, ItemPackage itemPackage)
    {
        if (chestEntry.id < 0 || chestEntry.count <= 0)
        {
            return;
        }
        int added = itemPackage.AddItem(chestEntry.id, chestEntry.count, chestEntry.maxDurability > 0 ? chestEntry.durability : -1);
        chestEntry.count -= added;
        if (chestEntry.count <= 0)
        {
            chestEntry.Clone(ItemPackageEntry.emptyPackageEntry);
        }
    }

    /// <summary>
    /// The whole stack in the package slot goes into the chest: onto the slot with the same item
    /// when it stacks, or else into the first empty slot; a full chest takes nothing.
    /// </summary>
    public void MoveToChest(ItemPackageEntry packageEntry, ItemPackageEntry[] chestEntrys, ItemPackage itemPackage)
    {
        if (packageEntry.id < 0 || packageEntry.count <= 0)
        {
            return;
        }
        Item item = Item.GetItem(packageEntry.id);
        bool canOverlap = item == null || item.canOverlap;
        ItemPackageEntry target = null;
        for (int i = 0; i < chestEntrys.Length && target == null; i++)
        {
            if (canOverlap && chestEntrys[i].id == packageEntry.id)
            {
                target = chestEntrys[i];
            }
        }
        for (int i = 0; i < chestEntrys.Length && target == null; i++)
        {
            if (chestEntrys[i].id < 0)
            {
                target = chestEntrys[i];
                target.Clone(packageEntry);
                target.count = 0;
            }
        }
        if (target == null)
        {
            return;
        }
        target.count += packageEntry.count;
        itemPackage.RemoveItem(packageEntry, packageEntry.count);
    }
}
