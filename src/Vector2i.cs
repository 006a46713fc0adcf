/// <summary>
/// An integer step on the ground plane.
/// </summary>
public struct Vector2i
{
    /// <summary>
    /// The four axis neighbours: +x, -x, +z and -z.
    /// </summary>
    public static readonly Vector2i[] Directions = new Vector2i[]
    {
        new Vector2i(1, 0), new Vector2i(-1, 0), new Vector2i(0, 1), new Vector2i(0, -1),
    };

    /// <summary>
    /// The four diagonal neighbours, each one step on both x and z.
    /// </summary>
    public static readonly Vector2i[] DiagonalDirections = new Vector2i[]
    {
        new Vector2i(1, 1), new Vector2i(1, -1), new Vector2i(-1, 1), new Vector2i(-1, -1),
    };

    public int x;
    public int z;

    public Vector2i(int x, int z)
    {
        this.x = x;
        this.z = z;
    }
}
