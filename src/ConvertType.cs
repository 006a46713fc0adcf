/// <summary>
/// Conversion stations numbered from zero, bracketed by NULL_START and NULL_END sentinels.
/// </summary>
public enum ConvertType
{
	NULL_START = -1,
	Base,
	CraftingTable,
	Furnance,
	NULL_END
}
