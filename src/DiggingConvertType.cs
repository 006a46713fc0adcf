/// <summary>
/// What a dug block converts into; None, the zero value, means no conversion.
/// </summary>
public enum DiggingConvertType
{
	None = 0,
	Air = 1,
	WaterStill = 2,
	LavaStill = 3
}
