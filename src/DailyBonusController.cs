using System;
using UnityEngine;

public class DailyBonusController
{
    /// <summary>
    /// The daily reward is due when its window was not opened today (the day it keeps).
    /// </summary>
    public bool NeedShowDailyBonus()
    {
        return PlayerPrefs.GetString("DailyBonusDay", string.Empty) != DateTime.Today.ToString("yyyy-MM-dd");
    }
}
