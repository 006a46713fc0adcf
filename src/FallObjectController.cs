using System;
using UnityEngine;

/// <summary>
/// Dropped items lying in the world until the player collects them.
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    public void CreateFallObject(AABB aabb, int itemID, int count) { throw new NotImplementedException(); }

    public void RecycleAllUnused() { throw new NotImplementedException(); }

    public Vector3 GetTargetPosition(int itemID) { throw new NotImplementedException(); }
}
