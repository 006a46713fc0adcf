using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dropped items lying in the world until the player collects them. A drop jumps up a little from
/// where it came from, falls onto the blocks (and on, when the block under it goes), and when the player comes near it flies to the
/// player and goes into the item package, if the package has room.
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    private class FallObject
    {
        public GameObject gameObject;
        public int itemID;
        public int count;
        public Vector3 velocity;
        public AABB aabb;
    }

    // A drop is a cube this wide.
    private const float SIZE = 0.25f;
    private const float GRAVITY = 20f;
    private const float START_SPEED = 4f;
    // Within this distance of the player's middle a drop starts flying to the player, and within
    // COLLECT_DISTANCE it is taken.
    private const float ATTRACT_DISTANCE = 2.5f;
    private const float COLLECT_DISTANCE = 0.5f;
    private const float ATTRACT_SPEED = 8f;
    // Drops nobody takes go away after this many seconds.
    private const float LIFE_TIME = 300f;

    private List<FallObject> fallObjects = new List<FallObject>();
    private List<float> createTimes = new List<float>();

    /// <summary>
    /// A drop of count items with the id, from the middle of aabb (relative to centerAxis).
    /// </summary>
    public void CreateFallObject(AABB aabb, int itemID, int count)
    {
        FallObject fallObject = new FallObject();
        fallObject.itemID = itemID;
        fallObject.count = count;
        fallObject.velocity = new Vector3(Random.Range(-1f, 1f), START_SPEED, Random.Range(-1f, 1f));
        Vector3 center = new Vector3((aabb.MinX + aabb.MaxX) * 0.5f, (aabb.MinY + aabb.MaxY) * 0.5f, (aabb.MinZ + aabb.MaxZ) * 0.5f);
        fallObject.aabb = new AABB();
        fallObject.aabb.MinX = center.x - SIZE * 0.5f;
        fallObject.aabb.MaxX = center.x + SIZE * 0.5f;
        fallObject.aabb.MinY = center.y - SIZE * 0.5f;
        fallObject.aabb.MaxY = center.y + SIZE * 0.5f;
        fallObject.aabb.MinZ = center.z - SIZE * 0.5f;
        fallObject.aabb.MaxZ = center.z + SIZE * 0.5f;
        fallObject.gameObject = new GameObject("FallObject" + itemID);
        fallObject.gameObject.transform.parent = base.transform;
        fallObject.gameObject.transform.position = center;
        this.fallObjects.Add(fallObject);
        this.createTimes.Add(Time.time);
    }

    /// <summary>
    /// Takes away every drop still lying in the world.
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = this.fallObjects.Count - 1; i >= 0; i--)
        {
            Recycle(i);
        }
    }

    /// <summary>
    /// Where the first drop of the item lies, or zero when there is none.
    /// </summary>
    public Vector3 GetTargetPosition(int itemID)
    {
        for (int i = 0; i < this.fallObjects.Count; i++)
        {
            if (this.fallObjects[i].itemID == itemID)
            {
                return this.fallObjects[i].gameObject.transform.position;
            }
        }
        return Vector3.zero;
    }

    private void Update()
    {
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded)
        {
            return;
        }
        S_EssePlayer player = world.cytarenVib_Man;
        Vector3 playerCenter = player.pos + Vector3.up * (player.Height * 0.5f);
        float deltaTime = Mathf.Min(Time.deltaTime, 0.06666667f);
        for (int i = this.fallObjects.Count - 1; i >= 0; i--)
        {
            FallObject fallObject = this.fallObjects[i];
            Vector3 position = fallObject.gameObject.transform.position;
            Vector3 toPlayer = playerCenter - position;
            if (!player.IsDead && toPlayer.magnitude < ATTRACT_DISTANCE)
            {
                if (toPlayer.magnitude < COLLECT_DISTANCE)
                {
                    if (Collect(world, fallObject))
                    {
                        Recycle(i);
                    }
                    continue;
                }
                Vector3 step = toPlayer.normalized * Mathf.Min(ATTRACT_SPEED * deltaTime, toPlayer.magnitude);
                fallObject.aabb.Offset(step);
                fallObject.velocity = Vector3.zero;
            }
            else
            {
                fallObject.velocity.y -= GRAVITY * deltaTime;
                Fall(world, fallObject, fallObject.velocity * deltaTime);
            }
            fallObject.gameObject.transform.position = new Vector3((fallObject.aabb.MinX + fallObject.aabb.MaxX) * 0.5f, (fallObject.aabb.MinY + fallObject.aabb.MaxY) * 0.5f, (fallObject.aabb.MinZ + fallObject.aabb.MaxZ) * 0.5f);
            if (Time.time - this.createTimes[i] > LIFE_TIME)
            {
                Recycle(i);
            }
        }
    }

    /// <summary>
    /// Puts what fits into the item package; the rest stays lying. True when all of it was taken.
    /// </summary>
    private bool Collect(World world, FallObject fallObject)
    {
        int overflow = world.itemPackage.CheckPackageCapacityForAddItem(fallObject.itemID, fallObject.count);
        int fit = fallObject.count - Mathf.Max(0, overflow);
        if (fit <= 0)
        {
            return false;
        }
        world.itemPackage.AddItem(fallObject.itemID, fit);
        fallObject.count -= fit;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
        return fallObject.count <= 0;
    }

    /// <summary>
    /// Moves the drop by move, stopping on a block it would enter; it lies still once it lands.
    /// </summary>
    private void Fall(World world, FallObject fallObject, Vector3 move)
    {
        Map map = world.cytarenVib_Map;
        Vector3i axis = world.centerAxis;
        AABB moved = new AABB();
        moved.MinX = fallObject.aabb.MinX + move.x; moved.MaxX = fallObject.aabb.MaxX + move.x;
        moved.MinY = fallObject.aabb.MinY + move.y; moved.MaxY = fallObject.aabb.MaxY + move.y;
        moved.MinZ = fallObject.aabb.MinZ + move.z; moved.MaxZ = fallObject.aabb.MaxZ + move.z;
        int x0 = MathHelper.FastFloor(moved.MinX), x1 = MathHelper.FastFloor(moved.MaxX);
        int y0 = MathHelper.FastFloor(moved.MinY), y1 = MathHelper.FastFloor(moved.MaxY);
        int z0 = MathHelper.FastFloor(moved.MinZ), z1 = MathHelper.FastFloor(moved.MaxZ);
        for (int x = x0; x <= x1; x++)
        {
            for (int y = y0; y <= y1; y++)
            {
                for (int z = z0; z <= z1; z++)
                {
                    int mx = x + axis.x;
                    int my = y + axis.y;
                    int mz = z + axis.z;
                    if (!map.IsBlockExist(mx, my, mz))
                    {
                        continue;
                    }
                    Block block = map.GetBlock(mx, my, mz);
                    if (!block.IsSolid() && !block.blockProperty.isCollideWithEntity)
                    {
                        continue;
                    }
                    AABB box = PhysicsHelper.GetBlockAABB(mx, my, mz, false);
                    if (!moved.intersectWith(box))
                    {
                        continue;
                    }
                    if (move.y < 0f && fallObject.aabb.MinY >= box.MaxY - 0.001f)
                    {
                        // Lands on the block's top.
                        float drop = box.MaxY - fallObject.aabb.MinY;
                        fallObject.aabb.Offset(new Vector3(0f, drop, 0f));
                        fallObject.velocity = Vector3.zero;
                        return;
                    }
                    // Against a side: the drop stops going sideways and keeps falling.
                    fallObject.velocity.x = 0f;
                    fallObject.velocity.z = 0f;
                    fallObject.aabb.Offset(new Vector3(0f, Mathf.Max(move.y, 0f), 0f));
                    return;
                }
            }
        }
        fallObject.aabb.Offset(move);
    }

    private void Recycle(int index)
    {
        Object.Destroy(this.fallObjects[index].gameObject);
        this.fallObjects.RemoveAt(index);
        this.createTimes.RemoveAt(index);
    }
}
