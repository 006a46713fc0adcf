using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flying shot: arrow, fireball, magic; hits entities of its target layer.
/// </summary>
public class EntityProjectile : Entity
{
    // A shot that has hit nothing is put away after this long or this far from where it came.
    private const float MAX_LIFE_TIME = 5f;
    private const float MAX_DISTANCE = 64f;
    // How fast the shot turns to its target rotation.
    private const float TURN_SPEED = 5f;

    public ProjectileType projectileType;
    public float damage;
    public float moveSpeed;
    public Quaternion targetRot;
    public int buffLevel;
    public CollideLayer targetCollideLayer;
    public Vector3 sourcePos;

    private float startTime;
    private bool isRecycled;

    /// <summary>
    /// Fired again from the pool: where the factory put it, with a new life.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        startTime = MonoInstance<TimeManager>.instance.time;
        isRecycled = false;
    }

    /// <summary>
    /// Flies on its way; the first entity of its layer it meets is hurt (a fireball sets it
    /// burning, an ice lance freezes it), and a block or the end of its flight ends it.
    /// </summary>
    protected override void UpdateInternal()
    {
        if (isRecycled)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        lastPosition = pos;
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Mathf.Min(1f, deltaTime * TURN_SPEED));
        pos += transform.rotation * Vector3.forward * (moveSpeed * deltaTime);
        transform.position = pos;
        aabb.MinX = pos.x - Width * 0.5f;
        aabb.MaxX = pos.x + Width * 0.5f;
        aabb.MinY = pos.y - Height * 0.5f;
        aabb.MaxY = pos.y + Height * 0.5f;
        aabb.MinZ = pos.z - Width * 0.5f;
        aabb.MaxZ = pos.z + Width * 0.5f;

        if (HitTarget())
        {
            Recycle();
            return;
        }
        if (IsInBlock() || MonoInstance<TimeManager>.instance.time - startTime > MAX_LIFE_TIME || Vector3.Distance(pos, sourcePos) > MAX_DISTANCE)
        {
            Recycle();
        }
    }

    private bool HitTarget()
    {
        if (targetCollideLayer == CollideLayer.Player)
        {
            S_EssePlayer player = MonoInstance<World>.instance.cytarenVib_Man;
            if (!player.IsDead && player.aabb.intersectWith(aabb))
            {
                AnimalBehavior_Attack.DamagePlayer(player, damage);
                return true;
            }
            return false;
        }
        List<EntityLiving>[] table = MonoInstance<AnimalCreator>.instance.usingEntityTable;
        for (int i = 0; i < table.Length; i++)
        {
            for (int j = 0; j < table[i].Count; j++)
            {
                EntityLiving entity = table[i][j];
                if (entity.GetHealth() > 0 && !entity.isRiding && entity.aabb.intersectWith(aabb))
                {
                    entity.OnDamage(GetDamageType(), damage, buffLevel);
                    return true;
                }
            }
        }
        return false;
    }

    private DamageType GetDamageType()
    {
        switch (projectileType)
        {
            case ProjectileType.Fireball:
            case ProjectileType.DragonFireBall:
                return DamageType.Entity | DamageType.Burning;
            case ProjectileType.IceLance:
                return DamageType.Entity | DamageType.Frozen;
            default:
                return DamageType.Entity;
        }
    }

    private bool IsInBlock()
    {
        World world = MonoInstance<World>.instance;
        int x = MathHelper.FastFloor(pos.x) + world.centerAxis.x;
        int y = MathHelper.FastFloor(pos.y) + world.centerAxis.y;
        int z = MathHelper.FastFloor(pos.z) + world.centerAxis.z;
        if (!world.cytarenVib_Map.IsBlockExist(x, y, z))
        {
            return false;
        }
        Block block = world.cytarenVib_Map.GetBlock(x, y, z);
        return block.IsSolid() || block.blockProperty.isCollideWithEntity;
    }

    /// <summary>
    /// Back to the factory's pool, once.
    /// </summary>
    public override void Recycle(bool removeFromChunk = false)
    {
        if (!isRecycled)
        {
            isRecycled = true;
            MonoInstance<ProjectileFactory>.instance.AddRecycleRequest(this);
        }
    }

    public void OnPostRecycle()
    {
        velocity = Vector3.zero;
        pushVelocity = Vector3.zero;
    }
}
