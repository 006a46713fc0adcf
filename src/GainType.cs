/// <summary>
/// Beneficial effects, with None as the zero default value.
/// </summary>
public enum GainType
{
	None,
	Heal,
	Defence,
	Hypnosis
}
