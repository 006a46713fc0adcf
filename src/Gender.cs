/// <summary>
/// Gender values; UNKNOW is zero, so it is the default.
/// </summary>
public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE
}
