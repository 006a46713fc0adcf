/// <summary>
/// Kinds of world game objects, from cells to monuments.
/// </summary>
public enum EWorldGameObjectType
{
	cell,
	interactive,
	noninteractive,
	monument
}
