/// <summary>
/// Player attack styles, from a plain punch up to a backstab.
/// </summary>
public enum EPlayer_AttackType
{
	punch,
	swing_fast,
	swing_medium,
	swing_high,
	backstab
}
