using System;
using UnityEngine;

/// <summary>
/// Collision against the blocks of the map: block boxes and rays through the grid.
/// </summary>
public static class PhysicsHelper
{
    public struct RayHitInfo
    {
    }

    public static AABB GetBlockAABB(int x, int y, int z, bool includeNotCollide) { throw new NotImplementedException(); }

    public static bool RayCast(Ray ray, out RayHitInfo hitInfo, float maxDistance, float maxBlockDistance, bool hitWater, bool hitEntity) { throw new NotImplementedException(); }
}
