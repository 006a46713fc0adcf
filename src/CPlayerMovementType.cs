/*
 * Player movement modes, also reachable under the global alias EPlayer_MovementType.
 */
global using EPlayer_MovementType = CPlayerMovementType;
public enum CPlayerMovementType
{
	walk,
	run,
	croach
}
