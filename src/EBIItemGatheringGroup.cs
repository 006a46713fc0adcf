/// <summary>
/// Tool groups that can gather an item, including Any, none and Everything.
/// </summary>
public enum EBIItemGatheringGroup
{
	Any,
	Pickaxe,
	Axe,
	Shovel,
	none,
	Everything
}
