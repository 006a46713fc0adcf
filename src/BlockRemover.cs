using System.Collections.Generic;

/// <summary>
/// Removes a dug block: drops, light, neighbours. Positions are map coordinates.
/// </summary>
public class BlockRemover
{
    public BlockRemover(World world, Map map)
    {
        this.world = world;
        this.map = map;
    }

    /// <summary>
    /// The block turns to air; with dropItem its drops fall where it stood. Light is worked out
    /// again around it, and each neighbour is asked what it becomes now that this block is gone:
    /// a door half, torch, ladder or bed half goes too (dropping as if dug), and water beside the
    /// hole fills it with still water.
    /// </summary>
    public void RemoveBlockAt(int x, int y, int z, bool dropItem)
    {
        if (!this.map.IsBlockExist(x, y, z))
        {
            return;
        }
        Block block = this.map.GetBlock(x, y, z);
        if (block.type == BlockType.Air)
        {
            return;
        }
        int metaData = this.map.GetBlockMetaData(x, y, z);
        AABB aabb = PhysicsHelper.GetBlockAABB(x, y, z, true);
        int chunkX = x >> 4;
        int chunkZ = z >> 4;
        int localX = x & 15;
        int localZ = z & 15;
        Chunk chunk = this.map.GetChunk(chunkX, chunkZ);
        block.OnBlockDestroy(this.world, x, y, z);
        chunk.SetBlockType(localX, y, localZ, BlockType.Air);
        chunk.SetBlockMetaData(localX, y, localZ, 0);
        if (dropItem)
        {
            int dropItemID = block.GetDropItem(metaData);
            int dropCount = block.GetDropCount(metaData);
            if (dropItemID >= 0 && dropCount > 0)
            {
                MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, dropItemID, dropCount);
            }
            int extraDropItemID = block.GetExtraDropItem(metaData);
            if (extraDropItemID >= 0)
            {
                MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, extraDropItemID, 1);
            }
        }

        // A neighbour at offset i sees the removed block on the opposite side.
        BlockType fillType = BlockType.Air;
        for (int i = 0; i < 6; i++)
        {
            Vector3i offset = Block.directions[i];
            int nx = x + offset.x;
            int ny = y + offset.y;
            int nz = z + offset.z;
            if (!this.map.IsBlockExist(nx, ny, nz))
            {
                continue;
            }
            Block neighbour = this.map.GetBlock(nx, ny, nz);
            if (neighbour.type == BlockType.Air)
            {
                continue;
            }
            DiggingConvertType convert = neighbour.ConvertAfterDiggingAround((BlockFromDirection)oppositeDirection[i], this.map.GetBlockMetaData(nx, ny, nz));
            if (convert == DiggingConvertType.Air)
            {
                RemoveBlockAt(nx, ny, nz, dropItem);
            }
            else if (convert == DiggingConvertType.WaterStill)
            {
                fillType = BlockType.WaterStill;
            }
            else if (convert == DiggingConvertType.LavaStill && fillType == BlockType.Air)
            {
                fillType = BlockType.LavaStill;
            }
        }
        if (fillType != BlockType.Air)
        {
            chunk.SetBlockType(localX, y, localZ, fillType);
        }

        if (block.RenderAsNormalBlock())
        {
            int height = chunk.GetHeight(localX, localZ);
            if (y >= height)
            {
                int newHeight = y - 1;
                while (newHeight > 0 && !this.map.GetBlock(x, newHeight, z).RenderAsNormalBlock())
                {
                    newHeight--;
                }
                this.world.lightProcessor.RecalculateSkyLightAroundOnTop(x, z, height, newHeight);
                chunk.SetHeight(localX, localZ, newHeight);
            }
            else
            {
                this.world.lightProcessor.RecalculateSkyLightAround(x, y, z, 0);
            }
        }
        if (block.type == BlockType.Torch || block.type == BlockType.Fire || block.type == BlockType.Lamp || block.type == BlockType.LightFlower || block.IsSolid())
        {
            this.world.lightProcessor.RecalculateBlockLightAround(x, y, z, 0);
        }

        chunk.markedUpdate = true;
        chunk.isBlockDirty = true;
        // A block on a chunk edge also changes the neighbour's mesh.
        int edgeX = (localX == 0) ? -1 : ((localX == 15) ? 1 : 0);
        int edgeZ = (localZ == 0) ? -1 : ((localZ == 15) ? 1 : 0);
        MarkChunk(chunkX + edgeX, chunkZ);
        MarkChunk(chunkX, chunkZ + edgeZ);
        MarkChunk(chunkX + edgeX, chunkZ + edgeZ);
        List<Chunk> allChunks = this.map.GetAllChunks();
        for (int j = 0; j < allChunks.Count; j++)
        {
            Chunk lightChunk = allChunks[j];
            if (lightChunk.isLightDirt)
            {
                lightChunk.isLightDirt = false;
                lightChunk.markedUpdate = true;
            }
        }
    }

    private void MarkChunk(int chunkX, int chunkZ)
    {
        Chunk chunk = this.map.GetChunk(chunkX, chunkZ);
        if (chunk != null)
        {
            chunk.markedUpdate = true;
        }
    }

    private World world;

    private Map map;

    /// <summary>
    /// Block.directions order is up, down, -x, +z, +x, -z; this gives each one's opposite, as the
    /// BlockFromDirection a neighbour sees the removed block from.
    /// </summary>
    private static int[] oppositeDirection = new int[] { 1, 0, 4, 5, 2, 3 };
}
