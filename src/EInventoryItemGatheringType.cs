/// <summary>
/// Gathering requirement for inventory items, from Any to specific tools.
/// </summary>
public enum EInventoryItemGatheringType
{
	Any,
	AnyTool,
	Pickaxe,
	Axe,
	Shovel
}
