using System;

/// <summary>
/// How long an attack of one type takes.
/// </summary>
[Serializable]
public class AttackTypeTime
{
    public EPlayer_AttackType attackType;
    public float timeForAttack;
}
