/// <summary>
/// World event kinds: an attack or a cargo drop event.
/// </summary>
public enum EGameEventType
{
	attack,
	cargodrop
}
