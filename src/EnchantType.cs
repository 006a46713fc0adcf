/// <summary>
/// Weapon enchantments, with None as the zero default value.
/// </summary>
public enum EnchantType
{
	None,
	Fire,
	Ice,
	Arcana
}
