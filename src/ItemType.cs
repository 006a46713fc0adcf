/// <summary>
/// Item categories numbered from zero, bracketed by NULL_START and NULL_END sentinels.
/// </summary>
public enum ItemType
{
	NULL_START = -1,
	ToolWeapons,
	Blocks,
	Food,
	Armor,
	Mis,
	NULL_END
}
