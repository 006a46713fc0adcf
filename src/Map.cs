using System;
using System.Collections.Generic;

/// <summary>
/// The loaded part of the world: a rect of chunks around the player, read and written in world
/// block coordinates.
/// </summary>
public class Map
{
    public int chunkRectMinX;
    public int chunkRectMinZ;
    public int chunkRectMaxX;
    public int chunkRectMaxZ;
    public int chunkRectWidthX;
    public int chunkRectWidthZ;
    public int chunkRectMinBlockX;
    public int chunkRectMinBlockZ;
    public int chunkRectMaxBlockX;
    public int chunkRectMaxBlockZ;
    public int chunkBlockCountX = 16;
    public int chunkBlockCountZ = 16;
    public int maxHeight = 128;
    public Queue<Chunk> chunksNeedToMesh = new Queue<Chunk>();

    public Map(int chunkRectWidthX, int chunkRectWidthZ)
    {
        this.chunkRectWidthX = chunkRectWidthX;
        this.chunkRectWidthZ = chunkRectWidthZ;
    }

    public bool IsBlockExist(int x, int y, int z) { throw new NotImplementedException(); }

    public Block GetBlock(int x, int y, int z) { throw new NotImplementedException(); }

    public BlockType GetBlockType(int x, int y, int z) { throw new NotImplementedException(); }

    public void SetBlockType(int x, int y, int z, BlockType type) { throw new NotImplementedException(); }

    public int GetBlockMetaData(int x, int y, int z) { throw new NotImplementedException(); }

    public void SetBlockMetaData(int x, int y, int z, int metaData) { throw new NotImplementedException(); }

    public int GetBlockLightValue(int x, int y, int z) { throw new NotImplementedException(); }

    public void MarkBlockUpdate(int x, int y, int z) { throw new NotImplementedException(); }

    public int GetPrecipitationHeight(int x, int z) { throw new NotImplementedException(); }

    public int GetPrecipitationHeightInBossStage(int x, int z) { throw new NotImplementedException(); }

    public int GetBiomeAt(int x, int z) { throw new NotImplementedException(); }

    public Chunk GetChunk(int chunkX, int chunkZ) { throw new NotImplementedException(); }

    public Chunk GetRectLocalChunk(int x, int z) { throw new NotImplementedException(); }

    public void SetRectLocalChunk(Chunk chunk, int x, int z) { throw new NotImplementedException(); }

    public List<Chunk> GetAllChunks() { throw new NotImplementedException(); }

    public List<Chunk> GetAllVisibleChunks() { throw new NotImplementedException(); }

    public List<Chunk> GetAllChunksInBossStage() { throw new NotImplementedException(); }

    public List<Chunk> GetAllVisibleChunksInBossStage() { throw new NotImplementedException(); }

    public float GetChunkRectCenterX() { throw new NotImplementedException(); }

    public float GetChunkRectCenterZ() { throw new NotImplementedException(); }

    public void InitializeGridChunks(int centerChunkX, int centerChunkZ) { throw new NotImplementedException(); }

    public void ResetMapCenter(int centerChunkX, int centerChunkZ) { throw new NotImplementedException(); }

    public void GenMesh(World world) { throw new NotImplementedException(); }

    public void SpawnMonster(World world) { throw new NotImplementedException(); }

    public void RandomUpdateTick(World world) { throw new NotImplementedException(); }

    public void UpdateTick(World world) { throw new NotImplementedException(); }

    public void SaveDirtChunks() { throw new NotImplementedException(); }
}
