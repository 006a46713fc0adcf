/// <summary>
/// Damage elements, with normal as the zero default value.
/// </summary>
public enum EDamageType
{
	normal,
	shock,
	plasma,
	fire
}
