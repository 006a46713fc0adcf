using System;
using UnityEngine;

public class LimitSalesController
{
    /// <summary>
    /// The limited sale is due when it was not offered today (the day the menu keeps when it opens
    /// the sale).
    /// </summary>
    public bool NeedShowLimitSales()
    {
        return PlayerPrefs.GetString("LimitSalesDay", string.Empty) != DateTime.Today.ToString("yyyy-MM-dd");
    }
}
