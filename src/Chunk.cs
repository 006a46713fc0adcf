using System;

/// <summary>
/// A column of 16x128x16 blocks with their metadata, light and height map.
/// </summary>
public class Chunk
{
    public int chunkX;
    public int chunkZ;
    public ChunkGameObject chunkGameObject;
    public bool needGenMesh;
    public bool markedUpdate;
    public bool isBlockDirty;
    public bool isLightDirt;
    public short maxPrecipitationHeight;

    public void Unload() { throw new NotImplementedException(); }

    public void Reset() { throw new NotImplementedException(); }

    public void SetPos(int chunkX, int chunkZ) { throw new NotImplementedException(); }

    public Block GetBlock(int x, int y, int z) { throw new NotImplementedException(); }

    public BlockType GetBlockType(int x, int y, int z) { throw new NotImplementedException(); }

    public void SetBlockType(int x, int y, int z, BlockType type) { throw new NotImplementedException(); }

    public int GetBlockMetaData(int x, int y, int z) { throw new NotImplementedException(); }

    public void SetBlockMetaData(int x, int y, int z, int metaData) { throw new NotImplementedException(); }

    public int GetHeight(int x, int z) { throw new NotImplementedException(); }

    public void SetHeight(int x, int z, int height) { throw new NotImplementedException(); }

    public void SetSkyLight(int x, int y, int z, int light) { throw new NotImplementedException(); }
}
