using UnityEngine;

/// <summary>
/// The mount tab: tamed creatures, feeding and summoning. Its feed dialog (opened by a tap on
/// imgFeedItem unless forbidFeed) lists the flower package's feed in feedEntrys.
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
    public NewUIItemPackageEntry[] feedEntrys;

    public NewUIItemPackageEntry GetFeedEntry(int itemID)
    {
        ItemPackageEntry[] flowerEntrys = MonoInstance<World>.instance.flowerPackage.flowerEntrys;
        for (int i = 0; i < feedEntrys.Length && i < flowerEntrys.Length; i++)
        {
            if (flowerEntrys[i].id == itemID)
            {
                return feedEntrys[i];
            }
        }
        return null;
    }

    public void ShowDialogFeed()
    {
        if (forbidFeed)
        {
            return;
        }
        ItemPackageEntry[] flowerEntrys = MonoInstance<World>.instance.flowerPackage.flowerEntrys;
        for (int i = 0; i < feedEntrys.Length; i++)
        {
            feedEntrys[i].SetEntry(i < flowerEntrys.Length ? flowerEntrys[i] : null);
        }
        NGUITools.SetActive(ojDialogFeedList, true);
    }

    public void HideDialogFeed()
    {
        NGUITools.SetActive(ojDialogFeedList, false);
    }
}
