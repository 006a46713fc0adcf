/// <summary>
/// Projectile kinds numbered zero to eight; Count equals nine, None is minus one.
/// </summary>
public enum ProjectileType
{
	Arcana = 3,
	Arrow = 0,
	Count = 9,
	DragonFireBall = 6,
	Fireball = 1,
	HagMagic = 7,
	IceLance = 2,
	None = -1,
	Poison = 4,
	Vampire = 5,
	WandMagic = 8,
}
