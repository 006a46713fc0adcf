/// <summary>
/// Tool and equipment kinds, numbered from Saw at zero.
/// </summary>
public enum ToolType
{
	Saw,
	Pickaxe,
	Reversed,
	Hoe,
	Sword,
	Bow,
	Helmet,
	Chestplate,
	Leggings,
	Gauntlets,
	Ring,
	Shears,
	Hammer,
	Wand
}
