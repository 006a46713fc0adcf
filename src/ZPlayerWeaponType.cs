/// <summary>
/// melee is 0, the default.
/// </summary>
public enum ZPlayerWeaponType
{
	melee,
	swordfast,
	swordlong,
	gunsimple,
	gunauto,
	sword
}
