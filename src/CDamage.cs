/*
 * Carries one hit's amount, its sender object and its damage type. The constructors default the
 * type to normal and the sender to null.
 */
using UnityEngine;

public class CDamage
{
	public GameObject sender;
	public float damage;
	public EDamageType type;

	public CDamage(float dmg )
	{
		damage = dmg;
		type = EDamageType.normal;
		sender = null;
	}

	public CDamage(float dmg, GameObject  se)
	{
		damage = dmg;
		sender = se;
		type = EDamageType.normal;
	}

	public CDamage(float dmg, GameObject se, EDamageType ty)
	{
		damage = dmg;
		sender = se;
		type = ty;
	}
}
