/// <summary>
/// Portal kinds: the main portal, which is zero, or a dungeon portal.
/// </summary>
public enum PortalType
{
	Main,
	Dungeon
}
