using System;
using System.Collections.Generic;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Base of every moving thing in the block world: position, velocity and box, moved against the
/// blocks, saved as NBT.
/// </summary>
public class Entity : MonoBehaviour
{
    public enum CollideLayer
    {
    }

    public int entityID;
    public Vector3 pos;
    public Vector3 velocity;
    public Vector3 pushVelocity;
    public Vector3 lastPosition;
    public Quaternion lastRotation;
    public AABB aabb;
    public float Height;
    public float Width;
    public bool canAutoSwing;
    public bool isInWater;
    public bool isOnWater;
    public Material clonedMaterial;

    protected void Awake()
    {
        AwakeInternal();
    }

    protected void Start()
    {
        StartInternal();
    }

    protected void Update()
    {
        UpdateInternal();
    }

    protected virtual void AwakeInternal() { throw new NotImplementedException(); }

    protected virtual void StartInternal() { throw new NotImplementedException(); }

    protected virtual void UpdateInternal() { throw new NotImplementedException(); }

    public virtual void Create(NbtCompound entityCompound) { throw new NotImplementedException(); }

    public virtual NbtCompound GetNbtData() { throw new NotImplementedException(); }

    /// <summary>
    /// Moves the box by x, y, z against the boxes of the blocks entities collide with: y first,
    /// then x, then z, each cut short at the first box in the way; a component that was cut stops
    /// its velocity. pos and the transform follow the box.
    /// </summary>
    public virtual void MoveEntity(float x, float y, float z)
    {
        List<AABB> boxes = GetBlockBoxesAround(x, y, z);
        float dy = y;
        for (int i = 0; i < boxes.Count; i++)
        {
            dy = ClipY(boxes[i], dy);
        }
        aabb.Offset(new Vector3(0f, dy, 0f));
        float dx = x;
        for (int i = 0; i < boxes.Count; i++)
        {
            dx = ClipX(boxes[i], dx);
        }
        aabb.Offset(new Vector3(dx, 0f, 0f));
        float dz = z;
        for (int i = 0; i < boxes.Count; i++)
        {
            dz = ClipZ(boxes[i], dz);
        }
        aabb.Offset(new Vector3(0f, 0f, dz));
        if (dx != x) velocity.x = 0f;
        if (dy != y) velocity.y = 0f;
        if (dz != z) velocity.z = 0f;
        pos = new Vector3((aabb.MinX + aabb.MaxX) * 0.5f, aabb.MinY, (aabb.MinZ + aabb.MaxZ) * 0.5f);
        transform.position = pos;
    }

    // Two boxes that only touch do not overlap; this much slack keeps rounding from turning a
    // touch into an overlap.
    private const float COLLIDE_EPSILON = 0.001f;

    private List<AABB> GetBlockBoxesAround(float x, float y, float z)
    {
        List<AABB> boxes = new List<AABB>();
        World world = MonoInstance<World>.instance;
        Map map = world.cytarenVib_Map;
        Vector3i axis = world.centerAxis;
        int minX = MathHelper.FastFloor(Mathf.Min(aabb.MinX, aabb.MinX + x)) - 1;
        int maxX = MathHelper.FastFloor(Mathf.Max(aabb.MaxX, aabb.MaxX + x)) + 1;
        int minY = MathHelper.FastFloor(Mathf.Min(aabb.MinY, aabb.MinY + y)) - 1;
        int maxY = MathHelper.FastFloor(Mathf.Max(aabb.MaxY, aabb.MaxY + y)) + 1;
        int minZ = MathHelper.FastFloor(Mathf.Min(aabb.MinZ, aabb.MinZ + z)) - 1;
        int maxZ = MathHelper.FastFloor(Mathf.Max(aabb.MaxZ, aabb.MaxZ + z)) + 1;
        for (int bx = minX; bx <= maxX; bx++)
        {
            for (int by = minY; by <= maxY; by++)
            {
                for (int bz = minZ; bz <= maxZ; bz++)
                {
                    int mx = bx + axis.x;
                    int my = by + axis.y;
                    int mz = bz + axis.z;
                    if (!map.IsBlockExist(mx, my, mz))
                    {
                        continue;
                    }
                    Block block = map.GetBlock(mx, my, mz);
                    if ((block.IsSolid22() || block.blockProperty.isCollideWithEntity) && block.GetAABBOffset(map.GetBlockMetaData(mx, my, mz)) != null)
                    {
                        boxes.Add(PhysicsHelper.GetBlockAABB(mx, my, mz, false));
                    }
                }
            }
        }
        return boxes;
    }

    private float ClipY(AABB box, float dy)
    {
        if (aabb.MaxX <= box.MinX + COLLIDE_EPSILON || aabb.MinX >= box.MaxX - COLLIDE_EPSILON || aabb.MaxZ <= box.MinZ + COLLIDE_EPSILON || aabb.MinZ >= box.MaxZ - COLLIDE_EPSILON)
        {
            return dy;
        }
        if (dy > 0f && aabb.MaxY <= box.MinY + COLLIDE_EPSILON)
        {
            dy = Mathf.Min(dy, box.MinY - aabb.MaxY);
        }
        else if (dy < 0f && aabb.MinY >= box.MaxY - COLLIDE_EPSILON)
        {
            dy = Mathf.Max(dy, box.MaxY - aabb.MinY);
        }
        return dy;
    }

    private float ClipX(AABB box, float dx)
    {
        if (aabb.MaxY <= box.MinY + COLLIDE_EPSILON || aabb.MinY >= box.MaxY - COLLIDE_EPSILON || aabb.MaxZ <= box.MinZ + COLLIDE_EPSILON || aabb.MinZ >= box.MaxZ - COLLIDE_EPSILON)
        {
            return dx;
        }
        if (dx > 0f && aabb.MaxX <= box.MinX + COLLIDE_EPSILON)
        {
            dx = Mathf.Min(dx, box.MinX - aabb.MaxX);
        }
        else if (dx < 0f && aabb.MinX >= box.MaxX - COLLIDE_EPSILON)
        {
            dx = Mathf.Max(dx, box.MaxX - aabb.MinX);
        }
        return dx;
    }

    private float ClipZ(AABB box, float dz)
    {
        if (aabb.MaxY <= box.MinY + COLLIDE_EPSILON || aabb.MinY >= box.MaxY - COLLIDE_EPSILON || aabb.MaxX <= box.MinX + COLLIDE_EPSILON || aabb.MinX >= box.MaxX - COLLIDE_EPSILON)
        {
            return dz;
        }
        if (dz > 0f && aabb.MaxZ <= box.MinZ + COLLIDE_EPSILON)
        {
            dz = Mathf.Min(dz, box.MinZ - aabb.MaxZ);
        }
        else if (dz < 0f && aabb.MinZ >= box.MaxZ - COLLIDE_EPSILON)
        {
            dz = Mathf.Max(dz, box.MaxZ - aabb.MinZ);
        }
        return dz;
    }

    public void PushEntity(float x, float y, float z) { throw new NotImplementedException(); }

    public virtual void OnDamage(DamageType damageType, float amount) { throw new NotImplementedException(); }

    public virtual void OnDamage(DamageType damageType, float amount, int buffLevel) { throw new NotImplementedException(); }

    public virtual void Recycle(bool removeFromChunk = false) { throw new NotImplementedException(); }

    public virtual void Reset() { throw new NotImplementedException(); }

    /// <summary>
    /// Sets the box from pos: Width wide around it, Height tall from its feet.
    /// </summary>
    public void RefreshAABB()
    {
        if (aabb == null)
        {
            aabb = new AABB();
        }
        aabb.MinX = pos.x - Width * 0.5f;
        aabb.MaxX = pos.x + Width * 0.5f;
        aabb.MinY = pos.y;
        aabb.MaxY = pos.y + Height;
        aabb.MinZ = pos.z - Width * 0.5f;
        aabb.MaxZ = pos.z + Width * 0.5f;
    }

    public void ResetSavedChunk() { throw new NotImplementedException(); }
}
