/// <summary>
/// Inventory item categories, with Weapon as the zero default value.
/// </summary>
public enum EInventoryItemType
{
	Weapon,
	Food,
	Resource
}
