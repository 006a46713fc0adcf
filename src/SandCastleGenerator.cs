/*
 * Decoration generator that, with a per-thousand chance per chunk, builds a square sand castle
 * centred on the chunk's last column in x and z. It first scans the footprint plus a two-column
 * margin and gives up if any column is above height 100 or the heights there vary by more than 2.
 * It then levels the footprint with sand, raises notched walls along the square's edges, and
 * builds a tower at each of the four corners. All reads and writes go through the World
 * singleton's map, so columns belonging to neighbouring chunks are changed too.
 */
using UnityEngine;

public class SandCastleGenerator : DecorationGenerator
{
    private int height;
    /// <summary>
    /// Chance out of 1000, from the constructor's probability argument.
    /// </summary>
    private int probabilityPermillage;
    /// <summary>
    /// Half-width of the square: it spans x-size to x+size, which is 2*size+1 columns.
    /// </summary>
    private int size;

    public SandCastleGenerator(int height, int size, int probability)
    {
        this.height = height;
        this.size = size;
        this.probabilityPermillage = probability;
    }

    public override void Decorate(Chunk chunk, System.Random rand)
    {
        // Next(1000) returns 0 to 999, so a probability of 25 gives a 2.5% chance and a value of
        // 1000 or more always builds.
        if (rand.Next(1000) < probabilityPermillage)
        {
            // Last block of the chunk, for example chunkX 2 gives x = 47.
            int x = chunk.chunkX * 16 + 16 - 1;
            int z = chunk.chunkZ * 16 + 16 - 1;
            int minHeight = 128;
            int maxHeight = -1;
            // With size 4 this checks 13x13 columns. It returns before any block is written, so a
            // rejected site is left untouched.
            for (int _x = x - size - 2; _x <= x + size + 2; _x++)
            {
                for (int _z = z - size - 2; _z <= z + size + 2; _z++)
                {
                    int h = MonoInstance<World>.instance.cytarenVib_Map.GetPrecipitationHeight(_x, _z);
                    if (h < minHeight)
                        minHeight = h;
                    if (h > maxHeight)
                        maxHeight = h;
                    if (h > 100)
                        return;
                    if (maxHeight - minHeight > 2)
                        return;
                }
            }
            for (int _x = x - size; _x <= x + size; _x++)
            {
                for (int _z = z - size; _z <= z + size; _z++)
                {
                    // Fills each column from its precipitation height up to, but not including,
                    // maxHeight, so the footprint becomes level.
                    int _y = MonoInstance<World>.instance.cytarenVib_Map.GetPrecipitationHeight(_x, _z);
                    while (_y < maxHeight)
                    {
                        MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x, _y, _z, BlockType.Sand);
                        _y++;
                    }
                    int dx = Mathf.Abs(_x - x);
                    int dz = Mathf.Abs(_z - z);
                    // Edge columns other than corners, where exactly one offset equals size.
                    if ((dx == size && dz != size) || (dx != size && dz == size))
                    {
                        int max = maxHeight + height;
                        // d is the position along the wall. The top is one lower for d < 2 and
                        // where (d-2)%6 is 4 or 5: d = 2 to 5 is full height, 6 and 7 are lowered,
                        // and 8 is full again.
                        int d = dx == size ? dz : dx;
                        if (d < 2)
                            max--;
                        else if ((d - 2) % 6 > 3)
                            max--;
                        // The wall is filled from maxHeight up to max inclusive.
                        _y = maxHeight;
                        while (_y <= max)
                        {
                            MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x, _y, _z, BlockType.Sand);
                            _y++;
                        }
                    }
                    // Corner column, where both offsets equal size.
                    if ((Mathf.Abs(_x - x) == size && Mathf.Abs(_z - z) == size) || (Mathf.Abs(_x - x) == size && Mathf.Abs(_z - z) == size))
                    {
                        for (int i = 0; i < Vector2i.DiagonalDirections.Length; i++)
                        {
                            // The four diagonal neighbours become solid pillars up to
                            // maxHeight+height+1.
                            _y = MonoInstance<World>.instance.cytarenVib_Map.GetPrecipitationHeight(_x + Vector2i.DiagonalDirections[i].x, _z + Vector2i.DiagonalDirections[i].z);
                            while (_y <= maxHeight + height + 1)
                            {
                                MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x + Vector2i.DiagonalDirections[i].x, _y, _z + Vector2i.DiagonalDirections[i].z, BlockType.Sand);
                                _y++;
                            }
                        }
                        for (int i = 0; i < Vector2i.Directions.Length; i++)
                        {
                            _y = MonoInstance<World>.instance.cytarenVib_Map.GetPrecipitationHeight(_x + Vector2i.Directions[i].x, _z + Vector2i.Directions[i].z);
                            // The four side neighbours stop at maxHeight+height-3, resume at
                            // maxHeight+height and end at +1, which leaves a two-block gap in
                            // each.
                            while (_y < maxHeight + height - 2)
                            {
                                MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x + Vector2i.Directions[i].x, _y, _z + Vector2i.Directions[i].z, BlockType.Sand);
                                _y++;
                            }
                            _y = maxHeight + height;
                            while (_y <= maxHeight + height + 1)
                            {
                                MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x + Vector2i.Directions[i].x, _y, _z + Vector2i.Directions[i].z, BlockType.Sand);
                                _y++;
                            }
                        }
                        // A 5x5 layer around the corner, without its centre, caps the tower.
                        _y = maxHeight + height + 2;
                        for (int dx2 = -2; dx2 <= 2; dx2++)
                        {
                            for (int dz2 = -2; dz2 <= 2; dz2++)
                            {
                                if (dx2 != 0 || dz2 != 0)
                                {
                                    MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x + dx2, _y, _z + dz2, BlockType.Sand);
                                }
                            }
                        }
                        _y = maxHeight + height + 3;
                        // One level higher, a block stands on each corner of that 5x5 layer.
                        for (int i = 0; i < Vector2i.DiagonalDirections.Length; i++)
                        {
                            MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(_x + Vector2i.DiagonalDirections[i].x * 2, _y, _z + Vector2i.DiagonalDirections[i].z * 2, BlockType.Sand);
                        }
                    }
                }
            }
        }
    }
}
