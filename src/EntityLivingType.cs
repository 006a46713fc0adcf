/// <summary>
/// Living entity categories: animals, which are zero, and monsters.
/// </summary>
public enum EntityLivingType
{
	Animal,
	Monster
}
