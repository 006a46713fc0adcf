/// <summary>
/// A pack of coins or gems sold by in-app purchase.
/// </summary>
public class ConsumableMoney
{
    public MoneyType moneyType;
    public int amount;
    public string price;

    public ConsumableMoney(MoneyType moneyType, int amount, string price)
    {
        this.moneyType = moneyType;
        this.amount = amount;
        this.price = price;
    }
}
