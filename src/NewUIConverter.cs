using System;
using UnityEngine;

/// <summary>
/// The oven window: fuel, recipes and the queue of a timed converter.
/// </summary>
public class NewUIConverter : NewUIBase
{
    public UISprite imgFuelButton;
    public GameObject ojDialogFuelList;
    public NewUIItemPackageEntry[] uiQueueEntrys;
    public bool forbidFuel;

    public NewUIItemPackageEntry GetFuelEntry(int itemID) { throw new NotImplementedException(); }

    public NewUIItemCraftEntry GetCraftEntry(int itemID) { throw new NotImplementedException(); }

    public void HideDialogFuel() { throw new NotImplementedException(); }
}
