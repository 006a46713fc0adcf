/// <summary>
/// Weather states, with normal as the zero default value.
/// </summary>
public enum EWeatherStates
{
	normal,
	rain
}
