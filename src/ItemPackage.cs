/// <summary>
/// The player's package. Slots from SHORT_PACKAGE_COUNT on are the grid and own their entries;
/// the first six are the hotbar and point at grid entries (World.InitShortPack relinks them after
/// loading), so a hotbar slot and its grid slot always show the same item and count. An entry is
/// changed in place, never replaced, so those links hold. A grid entry used up keeps its item while
/// a hotbar slot points at it, so the hotbar can offer more of it (World.OnSetItemSelect); otherwise
/// it is emptied. itemCountList keeps the total count of each item id.
/// </summary>
public class ItemPackage
{
    public const int SHORT_PACKAGE_COUNT = 6;

    /// <summary>
    /// The hotbar and three grid rows of seven (the tool tab lays seven to a row).
    /// </summary>
    public const int INITIAL_CAPACITY = 27;

    /// <summary>
    /// Seven grid rows; the tool tab removes its expand button at this size.
    /// </summary>
    public const int MAX_CAPACITY = 55;

    public const int EXPAND_COUNT = 7;

    public const int EXPAND_PRICE = 10;

    /// <summary>
    /// How many of an item one purchase adds (the purchase dialog shows "x 10").
    /// </summary>
    public const int PURCHASE_ITEM_NUMBER = 10;

    /// <summary>
    /// The hotbar slot selected in the tool tab; slot 0 until another is chosen.
    /// </summary>
    public static int IsSelected = 0;

    public ItemPackageEntry[] itemEntrys;
    public int[] itemCountList;
    public int currentCapacity;

    public ItemPackage()
    {
        currentCapacity = INITIAL_CAPACITY;
        itemCountList = new int[1024];
        itemEntrys = new ItemPackageEntry[currentCapacity];
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity; i++)
        {
            itemEntrys[i] = new ItemPackageEntry(-1, 0);
        }
        for (int i = 0; i < SHORT_PACKAGE_COUNT; i++)
        {
            itemEntrys[i] = itemEntrys[i + SHORT_PACKAGE_COUNT];
        }
    }

    /// <summary>
    /// Null for an empty slot or an index out of range (callers take null as an empty slot).
    /// </summary>
    public ItemPackageEntry GetItemPackageEntry(int index)
    {
        if (index >= 0 && index < currentCapacity && itemEntrys[index].id >= 0)
        {
            return itemEntrys[index];
        }
        return null;
    }

    /// <summary>
    /// The grid slot that holds the item, or else the first free one, which then takes the item
    /// with count 0. An id below 0 gives the first free slot unchanged.
    /// </summary>
    public int AddItemIndex(int itemID)
    {
        if (itemID >= 0)
        {
            int index = FindItemSlot(itemID);
            if (index >= 0)
            {
                return index;
            }
        }
        int free = FindFreeSlot();
        if (free < 0)
        {
            return SHORT_PACKAGE_COUNT;
        }
        if (itemID >= 0)
        {
            SetSlot(itemEntrys[free], itemID, 0, -1);
        }
        return free;
    }

    /// <summary>
    /// Adds what fits and returns how many were added. A stackable item goes on the slot that
    /// holds it or a free one; an item that does not stack takes one free slot each. A durability
    /// below 0 means a new item at full durability.
    /// </summary>
    public int AddItem(int itemID, int count, int durability = -1)
    {
        if (itemID < 0 || itemID >= itemCountList.Length || count <= 0)
        {
            return 0;
        }
        int added = 0;
        if (CanOverlap(itemID))
        {
            int index = FindItemSlot(itemID);
            if (index < 0)
            {
                index = FindFreeSlot();
                if (index >= 0)
                {
                    SetSlot(itemEntrys[index], itemID, 0, durability);
                }
            }
            if (index >= 0)
            {
                itemEntrys[index].count += count;
                added = count;
            }
        }
        else
        {
            while (added < count)
            {
                int index = FindFreeSlot();
                if (index < 0)
                {
                    break;
                }
                SetSlot(itemEntrys[index], itemID, 1, durability);
                added++;
            }
        }
        itemCountList[itemID] += added;
        return added;
    }

    /// <summary>
    /// Takes up to count of the item, from the first slots that hold it.
    /// </summary>
    public void RemoveItem(int itemID, int count)
    {
        if (itemID < 0 || itemID >= itemCountList.Length)
        {
            return;
        }
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity && count > 0; i++)
        {
            ItemPackageEntry entry = itemEntrys[i];
            if (entry.id == itemID && entry.count > 0)
            {
                int n = entry.count < count ? entry.count : count;
                entry.count -= n;
                itemCountList[itemID] -= n;
                count -= n;
                Settle(entry);
            }
        }
    }

    /// <summary>
    /// Takes up to count from that very slot.
    /// </summary>
    public void RemoveItem(ItemPackageEntry entry, int count)
    {
        if (entry == null || entry.id < 0)
        {
            return;
        }
        int n = entry.count < count ? entry.count : count;
        entry.count -= n;
        itemCountList[entry.id] -= n;
        Settle(entry);
    }

    public void ReduceItemCount(int itemID, int count)
    {
        RemoveItem(itemID, count);
    }

    public int GetItemCount(int itemID)
    {
        if (itemID < 0 || itemID >= itemCountList.Length)
        {
            return 0;
        }
        return itemCountList[itemID];
    }

    public bool IsItemEnough(int itemID, int count)
    {
        return GetItemCount(itemID) >= count;
    }

    /// <summary>
    /// How many of count would not fit; 0 means all fit.
    /// </summary>
    public int CheckPackageCapacityForAddItem(int itemID, int count)
    {
        if (CanOverlap(itemID))
        {
            return FindItemSlot(itemID) >= 0 || FindFreeSlot() >= 0 ? 0 : count;
        }
        int free = 0;
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity; i++)
        {
            if (IsFree(itemEntrys[i]))
            {
                free++;
            }
        }
        return count > free ? count - free : 0;
    }

    /// <summary>
    /// A hotbar slot (from) takes the grid entry at to; the entry it showed stays in its own grid
    /// slot. Any other pair of slots swaps.
    /// </summary>
    public void SwitchItem(int from, int to)
    {
        if (from < 0 || to < 0 || from >= currentCapacity || to >= currentCapacity)
        {
            return;
        }
        if (from < SHORT_PACKAGE_COUNT && to >= SHORT_PACKAGE_COUNT)
        {
            ItemPackageEntry old = itemEntrys[from];
            itemEntrys[from] = itemEntrys[to];
            Settle(old);
        }
        else
        {
            ItemPackageEntry entry = itemEntrys[from];
            itemEntrys[from] = itemEntrys[to];
            itemEntrys[to] = entry;
        }
    }

    /// <summary>
    /// Takes every one of the item out of the package.
    /// </summary>
    public void ClearItemForId(int itemID)
    {
        if (itemID < 0 || itemID >= itemCountList.Length)
        {
            return;
        }
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity; i++)
        {
            if (itemEntrys[i].id == itemID)
            {
                itemEntrys[i].count = 0;
                Settle(itemEntrys[i]);
            }
        }
        itemCountList[itemID] = 0;
    }

    public int GetExpandPrice()
    {
        return EXPAND_PRICE;
    }

    public MoneyType GetExpandMoneyType()
    {
        return MoneyType.Gem;
    }

    /// <summary>
    /// Adds a row of empty grid slots, up to MAX_CAPACITY, and grows the tool tab with it.
    /// </summary>
    public void Expand()
    {
        if (currentCapacity >= MAX_CAPACITY)
        {
            return;
        }
        int capacity = currentCapacity + EXPAND_COUNT;
        if (capacity > MAX_CAPACITY)
        {
            capacity = MAX_CAPACITY;
        }
        ItemPackageEntry[] entrys = new ItemPackageEntry[capacity];
        for (int i = 0; i < capacity; i++)
        {
            entrys[i] = i < currentCapacity ? itemEntrys[i] : new ItemPackageEntry(-1, 0);
        }
        itemEntrys = entrys;
        currentCapacity = capacity;
        MonoInstance<GameSceneController>.instance.newUITabItems.InstanceNewItems();
    }

    /// <summary>
    /// The purchase of a used-up tool on the hotbar slot last tapped: one, at full durability.
    /// </summary>
    public void AddItemDurability()
    {
        ItemPackageEntry entry = GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
        if (entry == null || entry.id < 0)
        {
            return;
        }
        itemCountList[entry.id] += 1 - entry.count;
        entry.count = 1;
        entry.maxDurability = GetMaxDurability(entry.id);
        entry.durability = entry.maxDurability;
        NewUIPlaying._instance.RefreshShortPackage();
    }

    /// <summary>
    /// The purchase of a used-up item on the hotbar slot last tapped: PURCHASE_ITEM_NUMBER more.
    /// </summary>
    public void AddItemNumber()
    {
        ItemPackageEntry entry = GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
        if (entry == null || entry.id < 0)
        {
            return;
        }
        entry.count += PURCHASE_ITEM_NUMBER;
        itemCountList[entry.id] += PURCHASE_ITEM_NUMBER;
        NewUIPlaying._instance.RefreshShortPackage();
    }

    private static bool CanOverlap(int itemID)
    {
        Item item = Item.GetItem(itemID);
        return item == null || item.canOverlap;
    }

    private static int GetMaxDurability(int itemID)
    {
        ItemToolProperty property = Item.GetItemProperty(itemID) as ItemToolProperty;
        return property != null ? property.maxDurability : 0;
    }

    private int FindItemSlot(int itemID)
    {
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity; i++)
        {
            if (itemEntrys[i].id == itemID)
            {
                return i;
            }
        }
        return -1;
    }

    private int FindFreeSlot()
    {
        for (int i = SHORT_PACKAGE_COUNT; i < currentCapacity; i++)
        {
            if (IsFree(itemEntrys[i]))
            {
                return i;
            }
        }
        return -1;
    }

    private bool IsFree(ItemPackageEntry entry)
    {
        return entry.id < 0 || (entry.count <= 0 && !IsOnShortPackage(entry));
    }

    private bool IsOnShortPackage(ItemPackageEntry entry)
    {
        for (int i = 0; i < SHORT_PACKAGE_COUNT; i++)
        {
            if (itemEntrys[i] == entry)
            {
                return true;
            }
        }
        return false;
    }

    private void SetSlot(ItemPackageEntry entry, int itemID, int count, int durability)
    {
        entry.id = itemID;
        entry.count = count;
        entry.maxDurability = GetMaxDurability(itemID);
        entry.durability = durability >= 0 ? durability : entry.maxDurability;
    }

    /// <summary>
    /// A used-up grid entry is emptied unless a hotbar slot shows it.
    /// </summary>
    private void Settle(ItemPackageEntry entry)
    {
        if (entry != ItemPackageEntry.emptyPackageEntry && entry.count <= 0 && !IsOnShortPackage(entry))
        {
            entry.id = -1;
            entry.count = 0;
            entry.durability = 0;
            entry.maxDurability = 0;
        }
    }
}
