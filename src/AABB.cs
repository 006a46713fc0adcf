using UnityEngine;

/// <summary>
/// An axis-aligned box in world units.
/// </summary>
public class AABB
{
    public float MinX;
    public float MinY;
    public float MinZ;
    public float MaxX;
    public float MaxY;
    public float MaxZ;

    /// <summary>
    /// The box's low corner; flooring it gives the block the box stands in.
    /// </summary>
    public Vector3 getPos()
    {
        return new Vector3(MinX, MinY, MinZ);
    }

    public bool intersectWith(AABB other)
    {
        return MinX < other.MaxX && MaxX > other.MinX && MinY < other.MaxY && MaxY > other.MinY && MinZ < other.MaxZ && MaxZ > other.MinZ;
    }

    public void Offset(Vector3 offset)
    {
        MinX += offset.x; MaxX += offset.x;
        MinY += offset.y; MaxY += offset.y;
        MinZ += offset.z; MaxZ += offset.z;
    }
}
