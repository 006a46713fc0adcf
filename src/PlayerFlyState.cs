/// <summary>
/// Player flight state: flying, which is zero, or not flying.
/// </summary>
public enum PlayerFlyState
{
	fly,
	nofly
}
