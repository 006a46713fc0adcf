/*
 * Runs a rotating shop. ShopFileReader passes the full entry list to Init, which fills
 * foregroundSaleEntrys with up to GROUP_CAPACITY entries and stamps the refresh time as today's
 * midnight. Purchases go through BuyFromShop by slot index. Selling credits coins by item price.
 * GetLeftTime counts down one day from the stamp. Each refresh leaves out the previous set, held
 * in lastSaleEntrys, and clears the sold-out flags.
 */
using UnityEngine;
using System;

public class ShopEntry {
    public int id;
    public int itemID;
    public int amount;
    public MoneyType moneyType;
    public int price;
    public bool isSoldOut;
    public IShopPrecondition precondition;
    public ShopEntry(int id, int itemID, int amount, MoneyType moneyType, int price, IShopPrecondition precondition) {
        this.id = id;
        this.itemID = itemID;
        this.amount = amount;
        this.moneyType = moneyType;
        this.price = price;
        this.precondition = precondition;
        this.isSoldOut = false;
    }
}

public class Shop {
    public const int GROUP_CAPACITY = 10;
    /// <summary>
    /// One day in seconds: 24 * 60 * 60 = 86400.
    /// </summary>
    const int REFRESH_DURATION = 24 * 60 * 60;
    ShopEntry[] shopEntrys;
    public ShopEntry[] foregroundSaleEntrys = new ShopEntry[GROUP_CAPACITY];
    public ShopEntry[] lastSaleEntrys = new ShopEntry[GROUP_CAPACITY];
    System.Random random;
    DateTime lastRefreshTime;

    public DateTime LastRefreshTime {
        get {
            return this.lastRefreshTime;
        }
        set {
            this.lastRefreshTime = value;
        }
    }

    public ShopEntry GetSaleEntry(int entryIndex) {
        if (entryIndex >= 0 && entryIndex < GROUP_CAPACITY) {
            return foregroundSaleEntrys[entryIndex];
        } else {
            return null;
        }
    }

    public void Init(ShopEntry[] shopEntryList) {
        // Seeded with the current millisecond, so the seed is only ever 0 to 999.
        this.random = new System.Random(DateTime.Now.Millisecond);
        this.shopEntrys = shopEntryList;
        RefreshSales();
        // Parsing the short date string drops the time of day, so the stamp is midnight of today.
        this.lastRefreshTime = DateTime.Parse(DateTime.Now.ToShortDateString());
    }

    public bool BuyFromShop(S_EssePlayer player, int entryIndex) {
        if (entryIndex < 0 || entryIndex >= GROUP_CAPACITY) {
            return false;
        }
        ShopEntry entry = foregroundSaleEntrys[entryIndex];
        if (entry.isSoldOut) {
            return false;
        }
        // Every check runs before any money or item changes, so a rejected purchase changes
        // nothing. Lacking funds opens the purchase UI, with the shop's money refresh as its
        // callback.
        if ((entry.moneyType == MoneyType.Coin && GlobalData.coins < entry.price) ||
            (entry.moneyType == MoneyType.Gem && GlobalData.gems < entry.price)) {
            MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(entry.moneyType, MonoInstance<GameSceneController>.instance.uiShop.RefreshMoney);
            return false;
        }
        // A positive result from the capacity check is treated as not enough room for the whole
        // amount.
        if (MonoInstance<World>.instance.itemPackage.CheckPackageCapacityForAddItem(entry.itemID, entry.amount) > 0) {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
            return false;
        }
        if (entry.moneyType == MoneyType.Coin) {
            GlobalData.coins -= entry.price;
        } else {
            GlobalData.gems -= entry.price;
        }
        // The entry object is shared with shopEntrys, so the flag stays set on it until
        // RefreshSales clears it.
        entry.isSoldOut = true;
        MonoInstance<World>.instance.itemPackage.AddItem(entry.itemID, entry.amount, -1);
        return true;
    }

    public void SellToShop(S_EssePlayer player, ItemPackageEntry itemEntry, int amount) {
        GlobalData.coins += Item.GetItemPrice(itemEntry.id) * amount;
        MonoInstance<World>.instance.itemPackage.RemoveItem(itemEntry, amount);
    }

    public void RefreshSales() {
        int classifiedCount = 0;
        for (int i = 0; i < shopEntrys.Length; i++) {
            // Candidates are entries that were not in the previous sale set, compared by
            // reference, and whose precondition passes.
            if (Array.IndexOf(lastSaleEntrys, shopEntrys[i]) < 0 && shopEntrys[i].precondition.CheckPrecondition()) {
                if (classifiedCount < GROUP_CAPACITY) {
                    foregroundSaleEntrys[classifiedCount] = shopEntrys[i];
                } else {
                    // Past the first ten, candidate number classifiedCount + 1 gets in with chance
                    // 10 / (classifiedCount + 1) and replaces a random slot. For example, the 12th
                    // candidate (classifiedCount 11) gets in with chance 10/12.
                    if (random.Next(classifiedCount + 1) < GROUP_CAPACITY) {
                        foregroundSaleEntrys[random.Next(GROUP_CAPACITY)] = shopEntrys[i];
                    }
                }
                classifiedCount++;
            }
        }
        // Every slot must hold an entry by this point. With fewer than ten candidates, the
        // remaining slots keep what they held before.
        for (int i = 0; i < GROUP_CAPACITY; i++) {
            foregroundSaleEntrys[i].isSoldOut = false;
            lastSaleEntrys[i] = foregroundSaleEntrys[i];
        }
    }

    public void ResetSalesByID(int index, int id, bool isSoldOut) {
        // id is a position in shopEntrys, which matches ShopEntry.id as ShopFileReader assigns it.
        foregroundSaleEntrys[index] = shopEntrys[id];
        foregroundSaleEntrys[index].isSoldOut = isSoldOut;
    }

    public void ResetLastRefreshTime() {
        this.lastRefreshTime = DateTime.Parse(DateTime.Now.ToShortDateString());
    }

    bool IsIDValid(int id) {
        if (id < 0) {
            return false;
        }
        // Ids below 256 must also exist in Block.blocks, and every id must have an entry in
        // Item.itemList.
        if (id < 256 && Block.blocks[id] == null) {
            return false;
        }
        if (Item.itemList[id] == null) {
            return false;
        }
        return true;
    }

    public int GetLeftTime() {
        TimeSpan ts = DateTime.Now - lastRefreshTime;
        // Counts down from the midnight stamp and stops at 0. For example, at 18:00 on the same
        // day, 86400 - 64800 = 21600 seconds remain.
        return Mathf.Max(0, REFRESH_DURATION - (int)ts.TotalSeconds);
    }
}
