/*
 * Captures the arguments for one projectile so it can be queued with
 * ProjectileFactory.AddCreateRequest and created later in the factory's Update.
 */
using UnityEngine;

public class ProjectileCreateRequest
{
    public ProjectileType type;
    public Vector3 position;
    public Quaternion rotation;
    public float speed;
    public float damage;
    public int buffLevel;
    public Entity.CollideLayer targetCollideLayer;
    public Vector3 sourcePos;
    public bool checkAxis;
    public Vector3i centerAxis;

    /// <summary>
    /// checkAxis is false here, so centerAxis keeps its default value and the factory uses pos and
    /// sourcePos unchanged.
    /// </summary>
    public ProjectileCreateRequest(ProjectileType type, Vector3 pos, Quaternion rot, float speed, float damage, Entity.CollideLayer targetCollideLayer, Vector3 sourcePos, int buffLevel = 0)
    {
        this.type = type;
        this.position = pos;
        this.rotation = rot;
        this.speed = speed;
        this.damage = damage;
        this.targetCollideLayer = targetCollideLayer;
        this.sourcePos = sourcePos;
        this.buffLevel = buffLevel;
        checkAxis = false;
    }

    /// <summary>
    /// Setting checkAxis makes the factory shift pos and sourcePos on x and z by this centerAxis
    /// minus the world's current centerAxis before creating the projectile.
    /// </summary>
    public ProjectileCreateRequest(ProjectileType type, Vector3 pos, Quaternion rot, float speed, float damage, Entity.CollideLayer targetCollideLayer, Vector3 sourcePos, Vector3i centerAxis, int buffLevel = 0)
    {
        this.type = type;
        this.position = pos;
        this.rotation = rot;
        this.speed = speed;
        this.damage = damage;
        this.targetCollideLayer = targetCollideLayer;
        this.sourcePos = sourcePos;
        this.buffLevel = buffLevel;
        this.centerAxis = centerAxis;
        checkAxis = true;
    }
}
