/// <summary>
/// Byte-backed block faces; the six members take the values zero through five.
/// </summary>
public enum BlockFace : byte
{
	Back = 4,
	Bottom = 2,
	Extra = 5,
	Front = 3,
	Side = 1,
	Top = 0
}
