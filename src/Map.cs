using System;
using System.Collections.Generic;
using UnityEngine;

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

    // Random block updates per visible chunk each frame by day.
    private const int RANDOM_UPDATES_PER_CHUNK = 16;
    // A monster is tried about once in this many frames at night.
    private const int SPAWN_INTERVAL = 50;
    // The boss stage's width in chunks, in the middle of the rect.
    private const int BOSS_STAGE_WIDTH = 8;
    private static readonly AnimalType[] nightMonsters = new AnimalType[]
    {
        AnimalType.hag, AnimalType.mummy, AnimalType.spider, AnimalType.vampire, AnimalType.werewolf, AnimalType.skeleton,
    };

    // The rect's chunks by rect-local position.
    private Chunk[,] chunks;
    private int spawnCounter;

    public Map(int chunkRectWidthX, int chunkRectWidthZ)
    {
        this.chunkRectWidthX = chunkRectWidthX;
        this.chunkRectWidthZ = chunkRectWidthZ;
        chunks = new Chunk[chunkRectWidthX, chunkRectWidthZ];
    }

    public bool IsBlockExist(int x, int y, int z)
    {
        return y >= 0 && y < maxHeight && GetChunk(x >> 4, z >> 4) != null;
    }

    public Block GetBlock(int x, int y, int z)
    {
        return Block.blocks[(byte)GetBlockType(x, y, z)];
    }

    /// <summary>
    /// Air outside the rect or the height.
    /// </summary>
    public BlockType GetBlockType(int x, int y, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk == null || y < 0 || y >= maxHeight) {
            return BlockType.Air;
        }
        return chunk.GetBlockType(x & 0xF, y, z & 0xF);
    }

    /// <summary>
    /// Writes outside the rect are dropped.
    /// </summary>
    public void SetBlockType(int x, int y, int z, BlockType type)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk != null && y >= 0 && y < maxHeight) {
            chunk.SetBlockType(x & 0xF, y, z & 0xF, type);
        }
    }

    public int GetBlockMetaData(int x, int y, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk == null || y < 0 || y >= maxHeight) {
            return 0;
        }
        return chunk.GetBlockMetaData(x & 0xF, y, z & 0xF);
    }

    public void SetBlockMetaData(int x, int y, int z, int metaData)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk != null && y >= 0 && y < maxHeight) {
            chunk.SetBlockMetaData(x & 0xF, y, z & 0xF, metaData);
        }
    }

    /// <summary>
    /// The light a block is drawn with, 0 to 15: its sky light less the sky's darkness at this
    /// time of day, or its block light if brighter.
    /// </summary>
    public int GetBlockLightValue(int x, int y, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk == null || y >= maxHeight) {
            return 15;
        }
        if (y < 0) {
            return 0;
        }
        int sky = chunk.GetSkyLight(x & 0xF, y, z & 0xF) - DayNightCycleController.instance.skyDarkness;
        int block = chunk.GetBlockLight(x & 0xF, y, z & 0xF);
        return Mathf.Max(0, Mathf.Max(sky, block));
    }

    public void MarkBlockUpdate(int x, int y, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk != null) {
            chunk.markedUpdate = true;
        }
    }

    /// <summary>
    /// The first free height above the column's top block; 0 outside the rect.
    /// </summary>
    public int GetPrecipitationHeight(int x, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk == null) {
            return 0;
        }
        for (int y = maxHeight - 1; y >= 0; y--) {
            if (chunk.GetBlockType(x & 0xF, y, z & 0xF) != BlockType.Air) {
                return y + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// The same height, for a column of the boss stage's chunks; 0 outside the stage.
    /// </summary>
    public int GetPrecipitationHeightInBossStage(int x, int z)
    {
        if (!IsInBossStage(GetChunk(x >> 4, z >> 4), 0)) {
            return 0;
        }
        return GetPrecipitationHeight(x, z);
    }

    public int GetBiomeAt(int x, int z)
    {
        Chunk chunk = GetChunk(x >> 4, z >> 4);
        if (chunk == null) {
            return 0;
        }
        return chunk.biomes[((x & 0xF) << 4) + (z & 0xF)];
    }

    /// <summary>
    /// The chunk at these chunk coordinates, or null outside the rect.
    /// </summary>
    public Chunk GetChunk(int chunkX, int chunkZ)
    {
        int x = chunkX - chunkRectMinX;
        int z = chunkZ - chunkRectMinZ;
        if (x < 0 || z < 0 || x >= chunkRectWidthX || z >= chunkRectWidthZ) {
            return null;
        }
        Chunk chunk = chunks[x, z];
        // While the rect shifts a slot may briefly hold a chunk of another position.
        if (chunk == null || chunk.chunkX != chunkX || chunk.chunkZ != chunkZ) {
            return null;
        }
        return chunk;
    }

    public Chunk GetRectLocalChunk(int x, int z)
    {
        return chunks[x, z];
    }

    public void SetRectLocalChunk(Chunk chunk, int x, int z)
    {
        chunks[x, z] = chunk;
    }

    public List<Chunk> GetAllChunks()
    {
        List<Chunk> list = new List<Chunk>();
        for (int x = 0; x < chunkRectWidthX; x++) {
            for (int z = 0; z < chunkRectWidthZ; z++) {
                list.Add(chunks[x, z]);
            }
        }
        return list;
    }

    /// <summary>
    /// The chunks inside the outer ring: the ring is generated and lit but never shown.
    /// </summary>
    public List<Chunk> GetAllVisibleChunks()
    {
        List<Chunk> list = new List<Chunk>();
        for (int x = 1; x < chunkRectWidthX - 1; x++) {
            for (int z = 1; z < chunkRectWidthZ - 1; z++) {
                list.Add(chunks[x, z]);
            }
        }
        return list;
    }

    /// <summary>
    /// The boss stage is the rect's middle square of BOSS_STAGE_WIDTH chunks; the rest of the rect
    /// stays empty and hidden.
    /// </summary>
    public List<Chunk> GetAllChunksInBossStage()
    {
        return GetChunksInBossStage(0);
    }

    /// <summary>
    /// The stage's chunks inside its outer ring: the ring is generated and lit but never shown.
    /// </summary>
    public List<Chunk> GetAllVisibleChunksInBossStage()
    {
        return GetChunksInBossStage(1);
    }

    private List<Chunk> GetChunksInBossStage(int ring)
    {
        List<Chunk> list = new List<Chunk>();
        for (int x = 0; x < chunkRectWidthX; x++) {
            for (int z = 0; z < chunkRectWidthZ; z++) {
                if (IsInBossStage(chunks[x, z], ring)) {
                    list.Add(chunks[x, z]);
                }
            }
        }
        return list;
    }

    // Whether the chunk lies in the boss stage less ring chunks from its edge.
    private bool IsInBossStage(Chunk chunk, int ring)
    {
        if (chunk == null) {
            return false;
        }
        int min = (chunkRectWidthX - BOSS_STAGE_WIDTH) / 2 + ring;
        int max = (chunkRectWidthX + BOSS_STAGE_WIDTH) / 2 - ring;
        int x = chunk.chunkX - chunkRectMinX;
        int z = chunk.chunkZ - chunkRectMinZ;
        return x >= min && x < max && z >= min && z < max;
    }

    public float GetChunkRectCenterX()
    {
        return chunkRectMinX + chunkRectWidthX / 2f;
    }

    public float GetChunkRectCenterZ()
    {
        return chunkRectMinZ + chunkRectWidthZ / 2f;
    }

    /// <summary>
    /// Creates the rect's chunks with the given chunk in the middle (min + width / 2).
    /// </summary>
    public void InitializeGridChunks(int centerChunkX, int centerChunkZ)
    {
        SetRect(centerChunkX, centerChunkZ);
        for (int x = 0; x < chunkRectWidthX; x++) {
            for (int z = 0; z < chunkRectWidthZ; z++) {
                Chunk chunk = new Chunk();
                chunk.SetPos(chunkRectMinX + x, chunkRectMinZ + z);
                chunks[x, z] = chunk;
            }
        }
    }

    /// <summary>
    /// Moves the whole rect to be centred on the chunk; every chunk is emptied for its new place.
    /// </summary>
    public void ResetMapCenter(int centerChunkX, int centerChunkZ)
    {
        SetRect(centerChunkX, centerChunkZ);
        for (int x = 0; x < chunkRectWidthX; x++) {
            for (int z = 0; z < chunkRectWidthZ; z++) {
                Chunk chunk = chunks[x, z];
                chunk.Unload();
                chunk.Reset();
                chunk.SetPos(chunkRectMinX + x, chunkRectMinZ + z);
            }
        }
    }

    private void SetRect(int centerChunkX, int centerChunkZ)
    {
        chunkRectMinX = centerChunkX - (chunkRectWidthX >> 1);
        chunkRectMinZ = centerChunkZ - (chunkRectWidthZ >> 1);
        chunkRectMaxX = chunkRectMinX + chunkRectWidthX;
        chunkRectMaxZ = chunkRectMinZ + chunkRectWidthZ;
        chunkRectMinBlockX = chunkRectMinX << 4;
        chunkRectMaxBlockX = chunkRectMaxX << 4;
        chunkRectMinBlockZ = chunkRectMinZ << 4;
        chunkRectMaxBlockZ = chunkRectMaxZ << 4;
    }

    /// <summary>
    /// Rebuilds the meshes of the shown chunks whose blocks changed. Not while the background
    /// thread is shifting the rect.
    /// </summary>
    public void GenMesh(World world)
    {
        if (!world.isLoaded || world.IsBackgroundThreadWorking) {
            return;
        }
        List<Chunk> visible = GetAllVisibleChunks();
        for (int i = 0; i < visible.Count; i++) {
            Chunk chunk = visible[i];
            if (chunk.markedUpdate) {
                chunk.markedUpdate = false;
                chunk.needGenMesh = true;
                world.meshGenerator.GenMesh(chunk);
                chunk.chunkGameObject.CreateFromChunk(chunk);
            }
        }
    }

    /// <summary>
    /// At night, now and then, a monster is asked for on the ground of a dark place in the shown
    /// chunks, while its kind is below its count; not while the game is paused.
    /// </summary>
    public void SpawnMonster(World world)
    {
        if (TimeManager.instance.IsPause || ++spawnCounter < SPAWN_INTERVAL) {
            return;
        }
        spawnCounter = 0;
        List<Chunk> visible = GetAllVisibleChunks();
        Chunk chunk = visible[world.worldRandom.Next(visible.Count)];
        int x = (chunk.chunkX << 4) + world.worldRandom.Next(16);
        int z = (chunk.chunkZ << 4) + world.worldRandom.Next(16);
        int y = GetPrecipitationHeight(x, z);
        if (y <= 0 || y >= maxHeight - 2 || GetBlock(x, y - 1, z).IsWater() || GetBlockLightValue(x, y, z) > 7) {
            return;
        }
        AnimalType type = nightMonsters[world.worldRandom.Next(nightMonsters.Length)];
        if (AnimalCreator.instance.GetCurrentCount(type) < AnimalCreator.instance.GetMaxCount(type)) {
            Vector3 position = new Vector3(x + 0.5f - world.centerAxis.x, y, z + 0.5f - world.centerAxis.z);
            AnimalCreator.instance.AddCreateRequest(new AnimalCreateRequest(type, position, Quaternion.Euler(0, world.worldRandom.Next(360), 0), AnimalCreator.instance.GetPrefab(type).maxHealth));
        }
    }

    /// <summary>
    /// A few random blocks of each shown chunk get their random update (grass, farmland,
    /// berries, crops); none while the game is paused.
    /// </summary>
    public void RandomUpdateTick(World world)
    {
        if (world.IsBackgroundThreadWorking || TimeManager.instance.IsPause) {
            return;
        }
        List<Chunk> visible = GetAllVisibleChunks();
        for (int i = 0; i < visible.Count; i++) {
            Chunk chunk = visible[i];
            for (int n = 0; n < RANDOM_UPDATES_PER_CHUNK; n++) {
                int x = world.worldRandom.Next(16);
                int z = world.worldRandom.Next(16);
                int y = world.worldRandom.Next(chunk.maxPrecipitationHeight + 2);
                if (y >= maxHeight) {
                    continue;
                }
                Block block = chunk.GetBlock(x, y, z);
                if (block.NeedRandomUpdate()) {
                    block.UpdateTick(world, chunk, x, y, z);
                    if (chunk.markedUpdate) {
                        chunk.isBlockDirty = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every oven and every block that asks for it (flowing water and lava) gets its update, once a
    /// world tick.
    /// The blocks to update are gathered first, so a flow placed this tick moves on the next.
    /// </summary>
    public void UpdateTick(World world)
    {
        List<ItemTimedConverter> converters = world.itemConverterCtrl.GetConverters();
        for (int i = 0; i < converters.Count; i++) {
            converters[i].UpdateTick();
        }
        if (world.IsBackgroundThreadWorking) {
            return;
        }
        List<Chunk> visible = GetAllVisibleChunks();
        List<Vector3i> updates = new List<Vector3i>();
        List<Chunk> updateChunks = new List<Chunk>();
        for (int i = 0; i < visible.Count; i++) {
            Chunk chunk = visible[i];
            int top = Mathf.Min(maxHeight, chunk.maxPrecipitationHeight + 2);
            for (int x = 0; x < 16; x++) {
                for (int z = 0; z < 16; z++) {
                    for (int y = 0; y < top; y++) {
                        if (Block.blocks[(byte)chunk.GetBlockType(x, y, z)].NeedUpdate()) {
                            updates.Add(new Vector3i(x, y, z));
                            updateChunks.Add(chunk);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < updates.Count; i++) {
            Chunk chunk = updateChunks[i];
            Vector3i p = updates[i];
            Block block = chunk.GetBlock(p.x, p.y, p.z);
            if (block.NeedUpdate()) {
                block.UpdateTick(world, chunk, p.x, p.y, p.z);
                if (chunk.markedUpdate) {
                    chunk.isBlockDirty = true;
                }
            }
        }
    }

    /// <summary>
    /// Saves every chunk of the rect that was changed since it was loaded.
    /// </summary>
    public void SaveDirtChunks()
    {
        List<Chunk> all = GetAllChunks();
        for (int i = 0; i < all.Count; i++) {
            if (all[i].isBlockDirty) {
                ChunkProvider.instance.SaveChunk(all[i], false);
            }
        }
    }
}
