using System;

/// <summary>
/// The crafting tab: recipes by hand or at a crafting table.
/// </summary>
public class NewUITabCrafting : NewUITabBase
{
    public bool isInCraftingTable;
    public UISprite imgCrafting;
    public UISprite imgCraftingTitle;

    public NewUIItemCraftEntry GetCraftEntry(int itemID) { throw new NotImplementedException(); }
}
