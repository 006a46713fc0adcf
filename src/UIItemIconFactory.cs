using System;

/// <summary>
/// Item icons by item id.
/// </summary>
public class UIItemIconFactory : MonoInstance<UIItemIconFactory>
{
    public string[] spriteNames;

    public int forPriceByid(int itemID) { throw new NotImplementedException(); }
}
