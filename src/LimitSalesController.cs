using System;

public class LimitSalesController
{
    public bool NeedShowLimitSales() { throw new NotImplementedException(); }
}
