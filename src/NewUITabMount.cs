using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mount tab: tamed creatures, feeding and summoning. A page shows one tamed kind (a
/// tamed index) with its summoning favour; the summoning button makes it the one the HUD's mount
/// button summons; the feed dialog lists the package's foods that raise that favour.
/// </summary>
public class NewUITabMount : NewUITabBase
{
    public bool forbidFeed;
    public int selectedPage;
    public UIScrollView feedItemList;
    public GameObject ojDialogFeedList;
    public UISprite selectedMountFlag;
    public UISprite imgSummonBack;
    public UISprite imgFavorBack0;
    public UISprite imgFavorBack1;
    public UISprite imgFavorBack2;
    public UISprite uiSummoningFavorability;
    public UISprite imgFeedItem;
    public UILabel txtName;
    public UILabel txtFavorability;
    public NewUIItemPackageEntry[] feedEntrys;

    // The item id each feed entry shows, -1 for none.
    private int[] feedItemIds;

    /// <summary>
    /// Opens on the selected kind, or else the first tamed one.
    /// </summary>
    public override void Show()
    {
        base.Show();
        TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
        selectedPage = manager.selectedEntity;
        if (selectedPage < 0)
        {
            List<int> pages = GetPages();
            selectedPage = pages.Count > 0 ? pages[0] : -1;
        }
        HideDialogFeed();
        Refresh();
    }

    /// <summary>
    /// The tamed kinds, in tamed index order.
    /// </summary>
    private List<int> GetPages()
    {
        TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
        List<int> pages = new List<int>();
        for (int i = 0; i < manager.entitiesCanBeTamed.Length; i++)
        {
            if (manager.IsUnlocked(i))
            {
                pages.Add(i);
            }
        }
        return pages;
    }

    private void Refresh()
    {
        TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
        if (selectedPage < 0)
        {
            txtName.text = string.Empty;
            txtFavorability.text = string.Empty;
            selectedMountFlag.enabled = false;
            uiSummoningFavorability.fillAmount = 0f;
            return;
        }
        TamedEntity tamed = manager.entitiesCanBeTamed[selectedPage];
        txtName.text = TamedEntityManager.kinds[selectedPage].ToString();
        txtFavorability.text = tamed.summoningFavorability + "/" + tamed.summoningSucceedFavorability;
        uiSummoningFavorability.fillAmount = tamed.summoningSucceedFavorability > 0 ? Mathf.Min(1f, (float)tamed.summoningFavorability / tamed.summoningSucceedFavorability) : 1f;
        selectedMountFlag.enabled = manager.selectedEntity == selectedPage;
    }

    public void OnBtNextPage()
    {
        TurnPage(1);
    }

    public void OnBtPreviousPage()
    {
        TurnPage(-1);
    }

    private void TurnPage(int step)
    {
        List<int> pages = GetPages();
        if (pages.Count == 0)
        {
            return;
        }
        int index = pages.IndexOf(selectedPage);
        index = ((index < 0 ? 0 : index + step) % pages.Count + pages.Count) % pages.Count;
        selectedPage = pages[index];
        HideDialogFeed();
        Refresh();
    }

    /// <summary>
    /// The kind on this page is the one the mount button summons.
    /// </summary>
    public void OnBtSummoning()
    {
        if (selectedPage < 0)
        {
            return;
        }
        MonoInstance<World>.instance.tamedEntityManager.selectedEntity = selectedPage;
        Refresh();
    }

    /// <summary>
    /// The package's foods for this kind, one to an entry.
    /// </summary>
    public void OnBtFeed()
    {
        if (forbidFeed || selectedPage < 0)
        {
            return;
        }
        ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
        feedItemIds = new int[feedEntrys.Length];
        int n = 0;
        for (int i = 0; i < itemPackage.itemEntrys.Length && n < feedEntrys.Length; i++)
        {
            ItemPackageEntry entry = itemPackage.itemEntrys[i];
            if (entry.id < 0 || entry.count <= 0 || System.Array.IndexOf(feedItemIds, entry.id, 0, n) >= 0)
            {
                continue;
            }
            ItemCommonProperty property = Item.GetItemProperty(entry.id);
            if (property != null && property.summoningFavorInc > 0)
            {
                feedItemIds[n] = entry.id;
                feedEntrys[n].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[entry.id];
                feedEntrys[n].txtNum.text = itemPackage.GetItemCount(entry.id).ToString();
                feedEntrys[n].Show();
                n++;
            }
        }
        for (int i = n; i < feedEntrys.Length; i++)
        {
            feedItemIds[i] = -1;
            feedEntrys[i].Hide();
        }
        NGUITools.SetActive(ojDialogFeedList, true);
    }

    /// <summary>
    /// One of the food in this entry goes to the kind on this page, raising its summoning favour.
    /// </summary>
    public void OnFeedEntry(int index)
    {
        if (feedItemIds == null || feedItemIds[index] < 0 || selectedPage < 0)
        {
            return;
        }
        int itemID = feedItemIds[index];
        World world = MonoInstance<World>.instance;
        if (!world.itemPackage.IsItemEnough(itemID, 1))
        {
            return;
        }
        world.itemPackage.RemoveItem(itemID, 1);
        world.tamedEntityManager.entitiesCanBeTamed[selectedPage].summoningFavorability += Item.GetItemProperty(itemID).summoningFavorInc;
        if (world.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.IsFeedOK = true;
        }
        HideDialogFeed();
        Refresh();
    }

    public NewUIItemPackageEntry GetFeedEntry(int itemID)
    {
        if (feedItemIds != null)
        {
            for (int i = 0; i < feedItemIds.Length; i++)
            {
                if (feedItemIds[i] == itemID)
                {
                    return feedEntrys[i];
                }
            }
        }
        return null;
    }

    public void HideDialogFeed()
    {
        NGUITools.SetActive(ojDialogFeedList, false);
    }
}
