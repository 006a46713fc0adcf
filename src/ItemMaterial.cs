/// <summary>
/// Tool and armor materials, with None as the zero default.
/// </summary>
public enum ItemMaterial
{
	None,
	Wood,
	Stone,
	DarkIron,
	Golden,
	Amethyst,
	Leather_Armor,
	DarkIron_Armor,
	Golden_Armor,
	Amethyst_Armor
}
