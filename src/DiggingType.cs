/// <summary>
/// Byte-backed dig material categories; Leaves and None skip values after Dirt.
/// </summary>
public enum DiggingType : byte
{
	Wood = 0,
	Stone = 1,
	Dirt = 2,
	Leaves = 11,
	None = 12
}
