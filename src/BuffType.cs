/// <summary>
/// Status effects that can be applied; None is zero, meaning no buff.
/// </summary>
public enum BuffType
{
	None = 0,
	Burning = 1,
	Frozen = 2,
	Sleep = 3
}
