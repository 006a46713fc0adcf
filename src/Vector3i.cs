/*
 * Integer block coordinates with component-wise addition and subtraction, value equality, and
 * explicit conversions to and from Vector3; the conversion from Vector3 goes through
 * MathHelper.FastFloor on each coordinate.
 */
using UnityEngine;

/// <summary>
/// An integer position: a block in world or chunk coordinates.
/// </summary>
public struct Vector3i
{
    public static readonly Vector3i Zero = new Vector3i(0, 0, 0);
    public static readonly Vector3i Down = new Vector3i(0, -1, 0);

    public int x;
    public int y;
    public int z;

    public Vector3i(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Components add and subtract as ints, which wrap on overflow in the default unchecked
    /// context.
    /// </summary>
    public static Vector3i operator +(Vector3i a, Vector3i b) { return new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z); }

    public static Vector3i operator -(Vector3i a, Vector3i b) { return new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z); }

    public static bool operator ==(Vector3i a, Vector3i b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

    public static bool operator !=(Vector3i a, Vector3i b) { return !(a == b); }

    public static explicit operator Vector3(Vector3i v) { return new Vector3(v.x, v.y, v.z); }

    /// <summary>
    /// The block that holds the point: each coordinate floored.
    /// </summary>
    public static explicit operator Vector3i(Vector3 v) { return new Vector3i(MathHelper.FastFloor(v.x), MathHelper.FastFloor(v.y), MathHelper.FastFloor(v.z)); }

    /// <summary>
    /// Only a boxed Vector3i can be equal; any other object gives false.
    /// </summary>
    public override bool Equals(object obj) { return obj is Vector3i && this == (Vector3i)obj; }

    /// <summary>
    /// Multiplies each coordinate by its own large constant and XORs the results, so equal vectors
    /// hash alike; (1, 0, 0) hashes to 73856093.
    /// </summary>
    public override int GetHashCode() { return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791); }

    public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
}
