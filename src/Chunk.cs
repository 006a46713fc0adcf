using System;
using System.Collections.Generic;

/// <summary>
/// A column of 16x128x16 blocks with their metadata, light and height map.
/// </summary>
public class Chunk
{
    public const int SIZE_X = 16;
    public const int SIZE_Y = 128;
    public const int SIZE_Z = 16;

    public int chunkX;
    public int chunkZ;
    public ChunkGameObject chunkGameObject;
    public bool needGenMesh;
    public bool markedUpdate;
    public bool isBlockDirty;
    public bool isLightDirt;
    // Its blocks came from its saved file (ChunkProvider.LoadChunk), so it is not populated again.
    public bool isLoadedFromFile;
    public short maxPrecipitationHeight;

    // Indexed (x * 16 + z) * 128 + y.
    public byte[] blocks = new byte[SIZE_X * SIZE_Y * SIZE_Z];
    public byte[] metaData = new byte[SIZE_X * SIZE_Y * SIZE_Z];
    public byte[] skyLight = new byte[SIZE_X * SIZE_Y * SIZE_Z];
    public byte[] blockLight = new byte[SIZE_X * SIZE_Y * SIZE_Z];
    // The y of the highest block that stops sky light in each column, by x * 16 + z.
    public int[] heightMap = new int[SIZE_X * SIZE_Z];
    // The biome index of each column, by x * 16 + z.
    public byte[] biomes = new byte[SIZE_X * SIZE_Z];

    private static int Index(int x, int y, int z)
    {
        return ((x << 4) + z) * SIZE_Y + y;
    }

    /// <summary>
    /// The creatures standing in it, by where they last stood against the axis the world was last
    /// loaded round (World.oldCenterAxis), as EntityLiving.GetNbtData saves them.
    /// </summary>
    public List<EntityLiving> GetEntities()
    {
        Vector3i axis = MonoInstance<World>.instance.oldCenterAxis;
        List<EntityLiving>[] table = MonoInstance<AnimalCreator>.instance.usingEntityTable;
        List<EntityLiving> entities = new List<EntityLiving>();
        for (int i = 0; i < table.Length; i++) {
            for (int j = 0; j < table[i].Count; j++) {
                EntityLiving entity = table[i][j];
                if ((MathHelper.FastFloor(entity.lastPosition.x) + axis.x) >> 4 == chunkX && (MathHelper.FastFloor(entity.lastPosition.z) + axis.z) >> 4 == chunkZ) {
                    entities.Add(entity);
                }
            }
        }
        return entities;
    }

    /// <summary>
    /// Drops what the chunk held for its old position: blocks, light and flags, and the creatures
    /// standing in it (saved with it, they come back when it is loaded again; the tamed stay).
    /// </summary>
    public void Unload()
    {
        foreach (EntityLiving entity in GetEntities()) {
            if (!entity.isTamed) {
                entity.Recycle();
            }
        }
        Array.Clear(blocks, 0, blocks.Length);
        Array.Clear(metaData, 0, metaData.Length);
        Array.Clear(skyLight, 0, skyLight.Length);
        Array.Clear(blockLight, 0, blockLight.Length);
        Array.Clear(heightMap, 0, heightMap.Length);
        Array.Clear(biomes, 0, biomes.Length);
        maxPrecipitationHeight = 0;
    }

    /// <summary>
    /// A chunk taken for a new place needs its mesh built (the rect's outer ring then says no).
    /// </summary>
    public void Reset()
    {
        needGenMesh = true;
        markedUpdate = false;
        isBlockDirty = false;
        isLightDirt = false;
    }

    public void SetPos(int chunkX, int chunkZ)
    {
        this.chunkX = chunkX;
        this.chunkZ = chunkZ;
    }

    public Block GetBlock(int x, int y, int z)
    {
        return Block.blocks[blocks[Index(x, y, z)]];
    }

    public BlockType GetBlockType(int x, int y, int z)
    {
        return (BlockType)blocks[Index(x, y, z)];
    }

    public void SetBlockType(int x, int y, int z, BlockType type)
    {
        blocks[Index(x, y, z)] = (byte)type;
        if (type != BlockType.Air && y > maxPrecipitationHeight) {
            maxPrecipitationHeight = (short)y;
        }
    }

    public int GetBlockMetaData(int x, int y, int z)
    {
        return metaData[Index(x, y, z)];
    }

    public void SetBlockMetaData(int x, int y, int z, int metaData)
    {
        this.metaData[Index(x, y, z)] = (byte)metaData;
    }

    public int GetHeight(int x, int z)
    {
        return heightMap[(x << 4) + z];
    }

    public void SetHeight(int x, int z, int height)
    {
        heightMap[(x << 4) + z] = height;
    }

    public int GetSkyLight(int x, int y, int z)
    {
        return skyLight[Index(x, y, z)];
    }

    public void SetSkyLight(int x, int y, int z, int light)
    {
        skyLight[Index(x, y, z)] = (byte)light;
    }

    public int GetBlockLight(int x, int y, int z)
    {
        return blockLight[Index(x, y, z)];
    }

    public void SetBlockLight(int x, int y, int z, int light)
    {
        blockLight[Index(x, y, z)] = (byte)light;
    }

    public override string ToString()
    {
        return "Chunk(" + chunkX + "," + chunkZ + ")";
    }
}
