using System.Collections.Generic;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Base of every moving thing in the block world: position, velocity and box, moved against the
/// blocks, saved as NBT.
/// </summary>
public class Entity : MonoBehaviour
{
    /// <summary>
    /// Who a shot hits: the player, or the creatures.
    /// </summary>
    public enum CollideLayer
    {
        Player,
        Animal
    }

    // Gravity and the fastest fall of a creature, in blocks per second.
    private const float GRAVITY = 20f;
    private const float MAX_FALL_SPEED = 40f;
    // A push fades to this part of itself each second.
    private const float PUSH_DAMPING = 0.05f;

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

    /// <summary>
    /// The box is taken from where the object stands; the body's material is cloned, so its
    /// colour and light change for this entity alone.
    /// </summary>
    protected virtual void AwakeInternal()
    {
        Renderer body = GetComponentInChildren<Renderer>();
        if (body != null)
        {
            clonedMaterial = body.material;
        }
        pos = transform.position;
        lastPosition = pos;
        lastRotation = transform.rotation;
        RefreshAABB();
    }

    protected virtual void StartInternal()
    {
        lastRotation = transform.rotation;
    }

    /// <summary>
    /// A frame of a creature's own motion: water state, gravity, the move by its velocity against
    /// the blocks, and the push it was given fading away.
    /// </summary>
    protected virtual void UpdateInternal()
    {
        float deltaTime = Time.deltaTime;
        lastPosition = pos;
        lastRotation = transform.rotation;
        isOnWater = IsWaterAt(pos.y + 0.1f);
        isInWater = IsWaterAt(pos.y + Height * 0.9f);
        velocity.y = Mathf.Max(velocity.y - GRAVITY * deltaTime, -MAX_FALL_SPEED);
        if (isOnWater && velocity.y < 0f)
        {
            velocity.y *= 0.5f;
        }
        MoveEntity(velocity.x * deltaTime, velocity.y * deltaTime, velocity.z * deltaTime);
        pushVelocity *= Mathf.Pow(PUSH_DAMPING, deltaTime);
    }

    private bool IsWaterAt(float y)
    {
        World world = MonoInstance<World>.instance;
        Vector3i axis = world.centerAxis;
        int x = MathHelper.FastFloor(pos.x) + axis.x;
        int by = MathHelper.FastFloor(y) + axis.y;
        int z = MathHelper.FastFloor(pos.z) + axis.z;
        return world.cytarenVib_Map.IsBlockExist(x, by, z) && world.cytarenVib_Map.GetBlock(x, by, z).IsWater();
    }

    /// <summary>
    /// Only creatures are saved with their chunk; other entities come back from nothing.
    /// </summary>
    public virtual void Create(NbtCompound entityCompound)
    {
    }

    /// <summary>
    /// null: the entity is not saved.
    /// </summary>
    public virtual NbtCompound GetNbtData()
    {
        return null;
    }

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
                    if ((block.IsSolid() || block.blockProperty.isCollideWithEntity) && block.GetAABBOffset(map.GetBlockMetaData(mx, my, mz)) != null)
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

    /// <summary>
    /// The creatures this box now overlaps are pushed the way it moved (x, z in blocks this
    /// frame), so two creatures do not stand in each other.
    /// </summary>
    public void PushEntity(float x, float y, float z)
    {
        float deltaTime = Time.deltaTime;
        if (deltaTime <= 0f || (x == 0f && z == 0f))
        {
            return;
        }
        List<EntityLiving>[] table = MonoInstance<AnimalCreator>.instance.usingEntityTable;
        for (int i = 0; i < table.Length; i++)
        {
            for (int j = 0; j < table[i].Count; j++)
            {
                EntityLiving other = table[i][j];
                if (other != this && other.aabb.intersectWith(aabb))
                {
                    other.pushVelocity.x = x / deltaTime;
                    other.pushVelocity.z = z / deltaTime;
                }
            }
        }
    }

    public virtual void OnDamage(DamageType damageType, float amount)
    {
    }

    /// <summary>
    /// Without buffs of its own, an entity takes the damage alone.
    /// </summary>
    public virtual void OnDamage(DamageType damageType, float amount, int buffLevel)
    {
        OnDamage(damageType, amount);
    }

    /// <summary>
    /// An entity with no pool is simply put away.
    /// </summary>
    public virtual void Recycle(bool removeFromChunk = false)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// At rest where the transform stands: used when a pooled entity is taken out again.
    /// </summary>
    public virtual void Reset()
    {
        velocity = Vector3.zero;
        pushVelocity = Vector3.zero;
        pos = transform.position;
        lastPosition = pos;
        lastRotation = transform.rotation;
        RefreshAABB();
    }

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

    /// <summary>
    /// The chunk the entity stands in is marked changed, so its next save holds the creatures
    /// standing in it then: a dead one no longer, a living one where it stands.
    /// </summary>
    public void ResetSavedChunk()
    {
        World world = MonoInstance<World>.instance;
        int x = MathHelper.FastFloor(pos.x) + world.centerAxis.x;
        int z = MathHelper.FastFloor(pos.z) + world.centerAxis.z;
        Chunk chunk = world.cytarenVib_Map.GetChunk(x >> 4, z >> 4);
        if (chunk != null)
        {
            chunk.isBlockDirty = true;
        }
    }
}
