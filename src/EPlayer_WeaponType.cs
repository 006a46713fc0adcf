/// <summary>
/// Player weapon categories, with melee as the zero default value.
/// </summary>
public enum EPlayer_WeaponType
{
	melee,
	sword,
	gun_manual,
	gun_automatic,
	fastSword
}
