using UnityEngine;

/// <summary>
/// The chest window: the chest's items beside the player's package.
/// </summary>
public class NewUIChest : NewUIBase
{
    public GameObject buttonMask;
    public NewUIChestPackage uiChestPackage;
    public NewUIChestPackage uiChestPlayerPackage;
}
