using System;
using UnityEngine;

/// <summary>
/// The daily reward window. It keeps the day it was opened (DailyBonusController asks whether the
/// reward is due); closing it redraws the menu's money, which a reward changes.
/// </summary>
public class MenuDailyReward : NewUIBase
{
    public override void Show()
    {
        base.Show();
        PlayerPrefs.SetString("DailyBonusDay", DateTime.Today.ToString("yyyy-MM-dd"));
    }

    public override void Hide()
    {
        base.Hide();
        MonoInstance<S_MainMenuController>.instance.RefreshMoney();
    }
}
