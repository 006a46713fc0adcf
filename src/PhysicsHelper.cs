using UnityEngine;

/// <summary>
/// Collision against the blocks of the map: block boxes and rays through the grid.
/// Positions in the scene are relative to World.centerAxis; blocks are named in map coordinates.
/// </summary>
public static class PhysicsHelper
{
    public struct RayHitInfo
    {
        /// <summary>
        /// The block hit, in map coordinates.
        /// </summary>
        public Vector3i blockPos;

        /// <summary>
        /// Where the ray met the box, relative to centerAxis.
        /// </summary>
        public Vector3 hitPoint;

        /// <summary>
        /// The box that was hit: the block's or the creature's.
        /// </summary>
        public AABB aabb;

        /// <summary>
        /// The creature hit, or null when the hit is a block.
        /// </summary>
        public EntityLiving entity;

        public float distance;
    }

    /// <summary>
    /// The box of the block at x, y, z (map coordinates) relative to centerAxis: the block's own
    /// shape, or the whole cell for a block without one. With includeNotCollide false, blocks that
    /// entities pass through also give the whole cell.
    /// </summary>
    public static AABB GetBlockAABB(int x, int y, int z, bool includeNotCollide)
    {
        Vector3i axis = MonoInstance<World>.instance.centerAxis;
        Map map = MonoInstance<World>.instance.cytarenVib_Map;
        float[] offset = null;
        if (map.IsBlockExist(x, y, z))
        {
            Block block = map.GetBlock(x, y, z);
            if (includeNotCollide || block.IsSolid() || block.blockProperty.isCollideWithEntity)
            {
                offset = block.GetAABBOffset(map.GetBlockMetaData(x, y, z));
            }
        }
        AABB aabb = new AABB();
        float bx = x - axis.x;
        float by = y - axis.y;
        float bz = z - axis.z;
        if (offset == null)
        {
            aabb.MinX = bx; aabb.MinY = by; aabb.MinZ = bz;
            aabb.MaxX = bx + 1f; aabb.MaxY = by + 1f; aabb.MaxZ = bz + 1f;
        }
        else
        {
            aabb.MinX = bx + offset[0]; aabb.MinY = by + offset[1]; aabb.MinZ = bz + offset[2];
            aabb.MaxX = bx + offset[3]; aabb.MaxY = by + offset[4]; aabb.MaxZ = bz + offset[5];
        }
        return aabb;
    }

    /// <summary>
    /// Walks the ray cell by cell up to maxBlockDistance and stops at the first block whose box it
    /// meets (water only when hitWater; a portal's empty space is passed through); with hitEntity, a creature's box nearer than that and
    /// within maxDistance is the hit instead.
    /// </summary>
    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float maxDistance, float maxBlockDistance, bool hitWater, bool hitEntity)
    {
        hitInfo = new RayHitInfo();
        World world = MonoInstance<World>.instance;
        Map map = world.cytarenVib_Map;
        Vector3i axis = world.centerAxis;
        Vector3 origin = ray.origin;
        Vector3 dir = ray.direction;
        bool found = false;
        float best = float.MaxValue;

        int x = MathHelper.FastFloor(origin.x);
        int y = MathHelper.FastFloor(origin.y);
        int z = MathHelper.FastFloor(origin.z);
        int stepX = dir.x > 0f ? 1 : (dir.x < 0f ? -1 : 0);
        int stepY = dir.y > 0f ? 1 : (dir.y < 0f ? -1 : 0);
        int stepZ = dir.z > 0f ? 1 : (dir.z < 0f ? -1 : 0);
        float tDeltaX = stepX != 0 ? 1f / Mathf.Abs(dir.x) : float.MaxValue;
        float tDeltaY = stepY != 0 ? 1f / Mathf.Abs(dir.y) : float.MaxValue;
        float tDeltaZ = stepZ != 0 ? 1f / Mathf.Abs(dir.z) : float.MaxValue;
        float tMaxX = stepX > 0 ? (x + 1 - origin.x) * tDeltaX : (stepX < 0 ? (origin.x - x) * tDeltaX : float.MaxValue);
        float tMaxY = stepY > 0 ? (y + 1 - origin.y) * tDeltaY : (stepY < 0 ? (origin.y - y) * tDeltaY : float.MaxValue);
        float tMaxZ = stepZ > 0 ? (z + 1 - origin.z) * tDeltaZ : (stepZ < 0 ? (origin.z - z) * tDeltaZ : float.MaxValue);
        float t = 0f;
        while (t <= maxBlockDistance)
        {
            int mx = x + axis.x;
            int my = y + axis.y;
            int mz = z + axis.z;
            if (map.IsBlockExist(mx, my, mz))
            {
                Block block = map.GetBlock(mx, my, mz);
                if (block.type != BlockType.Air && block.type != BlockType.PortalSpace && (hitWater || !block.IsWater()))
                {
                    AABB box = GetBlockAABB(mx, my, mz, true);
                    float d;
                    if (IntersectRay(box, origin, dir, out d) && d <= maxBlockDistance)
                    {
                        found = true;
                        best = d;
                        hitInfo.blockPos = new Vector3i(mx, my, mz);
                        hitInfo.aabb = box;
                        break;
                    }
                }
            }
            if (tMaxX < tMaxY && tMaxX < tMaxZ)
            {
                t = tMaxX;
                x += stepX;
                tMaxX += tDeltaX;
            }
            else if (tMaxY < tMaxZ)
            {
                t = tMaxY;
                y += stepY;
                tMaxY += tDeltaY;
            }
            else
            {
                t = tMaxZ;
                z += stepZ;
                tMaxZ += tDeltaZ;
            }
        }

        if (hitEntity)
        {
            AnimalCreator creator = MonoInstance<AnimalCreator>.instance;
            for (int i = 0; i < creator.usingEntityTable.Length; i++)
            {
                for (int j = 0; j < creator.usingEntityTable[i].Count; j++)
                {
                    EntityLiving entity = creator.usingEntityTable[i][j];
                    float d;
                    if (IntersectRay(entity.aabb, origin, dir, out d) && d > 0f && d <= maxDistance && d < best)
                    {
                        found = true;
                        best = d;
                        hitInfo.aabb = entity.aabb;
                        hitInfo.entity = entity;
                    }
                }
            }
        }

        if (found)
        {
            hitInfo.distance = best;
            hitInfo.hitPoint = origin + dir * best;
        }
        return found;
    }

    /// <summary>
    /// Slab test: the distance along the ray where it enters the box (0 when it starts inside).
    /// </summary>
    private static bool IntersectRay(AABB box, Vector3 origin, Vector3 dir, out float distance)
    {
        float tMin = 0f;
        float tMax = float.MaxValue;
        distance = 0f;
        if (!Slab(origin.x, dir.x, box.MinX, box.MaxX, ref tMin, ref tMax)) return false;
        if (!Slab(origin.y, dir.y, box.MinY, box.MaxY, ref tMin, ref tMax)) return false;
        if (!Slab(origin.z, dir.z, box.MinZ, box.MaxZ, ref tMin, ref tMax)) return false;
        distance = tMin;
        return true;
    }

    private static bool Slab(float origin, float dir, float min, float max, ref float tMin, ref float tMax)
    {
        if (Mathf.Abs(dir) < 1e-8f)
        {
            return origin >= min && origin <= max;
        }
        float t1 = (min - origin) / dir;
        float t2 = (max - origin) / dir;
        if (t1 > t2)
        {
            float tmp = t1; t1 = t2; t2 = tmp;
        }
        tMin = Mathf.Max(tMin, t1);
        tMax = Mathf.Min(tMax, t2);
        return tMin <= tMax;
    }
}
