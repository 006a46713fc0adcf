/// <summary>
/// Jump targets with explicit consecutive values from Coin zero to AddItem eleven.
/// </summary>
public enum JumpType
{
	Coin = 0,
	Gem = 1,
	Furnance = 2,
	ShopSales = 3,
	ShopRefresh = 4,
	SaveSlot = 5,
	Inventory = 6,
	Mount = 7,
	Revive = 8,
	Drawing = 9,
	SkillReset = 10,
	AddItem = 11,
}
