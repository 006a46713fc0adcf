using System;

/// <summary>
/// The shop window.
/// </summary>
public class UIShop : NewUIBase
{
    public void RefreshMoney() { throw new NotImplementedException(); }
}
