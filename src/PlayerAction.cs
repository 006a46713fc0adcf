/// <summary>
/// Player actions, from Move through Recovery, numbered from zero.
/// </summary>
public enum PlayerAction
{
	Move,
	Swing,
	Jump,
	Dig,
	Attack,
	MagicAttack,
	Hurt,
	Recovery
}
