using System;
using UnityEngine;

/// <summary>
/// A flying shot: arrow, fireball, magic; hits entities of its target layer.
/// </summary>
public class EntityProjectile : Entity
{
    public ProjectileType projectileType;
    public float damage;
    public float moveSpeed;
    public Quaternion targetRot;
    public int buffLevel;
    public CollideLayer targetCollideLayer;
    public Vector3 sourcePos;

    public void OnPostRecycle() { throw new NotImplementedException(); }
}
