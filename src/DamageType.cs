/// <summary>
/// Damage sources as distinct powers of two, so values can be OR-combined.
/// </summary>
public enum DamageType
{
	Burning = 1 << 5,
	Cactus = 1 << 4,
	Drown = 1 << 3,
	Entity = 1,
	Fall = 2,
	Frozen = 1 << 6,
	Hunger = 1 << 2
}
