using System;
using UnityEngine;

/// <summary>
/// The mount tab: tamed creatures, feeding and summoning.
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

    public NewUIItemPackageEntry GetFeedEntry(int itemID) { throw new NotImplementedException(); }

    public void HideDialogFeed() { throw new NotImplementedException(); }
}
