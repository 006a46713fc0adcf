using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event that passes an attack (weapon type, attack type, animation speed).
/// </summary>
[Serializable]
public class MyAttackEvent : UnityEvent<EPlayer_WeaponType, EPlayer_AttackType, float>
{
}
