using System;

public class DailyBonusController
{
    public bool NeedShowDailyBonus() { throw new NotImplementedException(); }
}
