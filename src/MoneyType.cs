/// <summary>
/// Currencies: Coin is zero and Gem is one.
/// </summary>
public enum MoneyType
{
	Coin = 0,
	Gem
}
