using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the base camp around the player's first position, once a world: a plank floor cleared
/// of what stood on it, a crafting table, torches at the corners and the shop beside it.
/// </summary>
public class BaseCampGenerator
{
    private const int HALF_SIZE = 3;

    public List<Chunk> populatedChunks = new List<Chunk>();

    private Map map;
    private ShopGenerator shopGenerator;

    public BaseCampGenerator(Map map, int seed)
    {
        this.map = map;
        shopGenerator = new ShopGenerator(map);
    }

    /// <summary>
    /// position is in world blocks; the floor lies at the ground height under it. The chunks
    /// written are kept in populatedChunks to be saved.
    /// </summary>
    public void GenerateBuildings(Vector3 position)
    {
        populatedChunks.Clear();
        int centerX = MathHelper.FastFloor(position.x);
        int centerZ = MathHelper.FastFloor(position.z);
        int floorY = map.GetPrecipitationHeight(centerX, centerZ) - 1;
        if (floorY < 1 || floorY + 5 >= map.maxHeight) {
            return;
        }
        for (int x = centerX - HALF_SIZE; x <= centerX + HALF_SIZE; x++) {
            for (int z = centerZ - HALF_SIZE; z <= centerZ + HALF_SIZE; z++) {
                Chunk chunk = map.GetChunk(x >> 4, z >> 4);
                if (chunk == null) {
                    continue;
                }
                map.SetBlockType(x, floorY, z, BlockType.WoodPlank);
                map.SetBlockMetaData(x, floorY, z, 0);
                for (int y = floorY + 1; y < floorY + 5; y++) {
                    map.SetBlockType(x, y, z, BlockType.Air);
                    map.SetBlockMetaData(x, y, z, 0);
                }
                bool corner = (x == centerX - HALF_SIZE || x == centerX + HALF_SIZE) && (z == centerZ - HALF_SIZE || z == centerZ + HALF_SIZE);
                if (corner) {
                    map.SetBlockType(x, floorY + 1, z, BlockType.Torch);
                    map.SetBlockMetaData(x, floorY + 1, z, 5);
                }
                Mark(chunk);
            }
        }
        map.SetBlockType(centerX + 2, floorY + 1, centerZ - 2, BlockType.CraftingTable);
        Mark(shopGenerator.GenerateBuilding(centerX - 2, floorY, centerZ + 2, 1));
    }

    private void Mark(Chunk chunk)
    {
        if (chunk != null && !populatedChunks.Contains(chunk)) {
            chunk.isBlockDirty = true;
            populatedChunks.Add(chunk);
        }
    }
}
