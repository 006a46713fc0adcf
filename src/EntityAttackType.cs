/// <summary>
/// How an entity attacks; None is the zero default value.
/// </summary>
public enum EntityAttackType
{
	None,
	Normal,
	Projectile,
	Rage
}
