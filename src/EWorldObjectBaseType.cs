/// <summary>
/// Base kinds of world object: a simple object or a creature.
/// </summary>
public enum EWorldObjectBaseType
{
	simple,
	creature
}
