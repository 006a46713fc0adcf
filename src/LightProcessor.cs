using System;
using System.Collections.Generic;

/// <summary>
/// Sky and block light of the chunks, spread from the top and from light sources.
/// </summary>
public class LightProcessor
{
    private BatchProcessor<Chunk> batchProcessor;
    private Map map;

    public LightProcessor(BatchProcessor<Chunk> batchProcessor, Map map)
    {
        this.batchProcessor = batchProcessor;
        this.map = map;
    }

    /// <summary>
    /// The light a block gives off: torch, fire and lamp 15, lava 15, light flower 11, glowing
    /// corroded dirt 10.
    /// </summary>
    private static int GetLightEmission(BlockType type)
    {
        switch (type) {
        case BlockType.Torch:
        case BlockType.Fire:
        case BlockType.Lamp:
        case BlockType.LavaFlow:
        case BlockType.LavaStill:
            return 15;
        case BlockType.LightFlower:
            return 11;
        case BlockType.CorrodedDirtLight:
            return 10;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Light inside each chunk: the height map, sky light falling from the top and spreading
    /// sideways under overhangs, block light from its sources. Chunks are lit on worker threads,
    /// each only within itself; SpreadExtBoundarySkyLight carries light over chunk borders.
    /// </summary>
    public void LightChunks(List<Chunk> chunks)
    {
        batchProcessor.Process(chunks, LightChunk, true);
    }

    private void LightChunk(Chunk chunk)
    {
        Array.Clear(chunk.skyLight, 0, chunk.skyLight.Length);
        Array.Clear(chunk.blockLight, 0, chunk.blockLight.Length);
        Queue<int> skyQueue = new Queue<int>();
        Queue<int> blockQueue = new Queue<int>();
        // Above the chunk's top every cell has full sky light and so has each cell beside it in
        // the chunk: only the cells up to one over the top spread.
        int spreadTop = chunk.maxPrecipitationHeight + 1;
        short top = 0;
        for (int x = 0; x < 16; x++) {
            for (int z = 0; z < 16; z++) {
                int height = 0;
                int light = 15;
                for (int y = map.maxHeight - 1; y >= 0; y--) {
                    BlockType type = chunk.GetBlockType(x, y, z);
                    if (type != BlockType.Air && top < y) {
                        top = (short)y;
                    }
                    Block block = Block.blocks[(byte)type];
                    if (block.IsSolid()) {
                        if (height == 0) {
                            height = y;
                        }
                        light = 0;
                    }
                    else if (type != BlockType.Air && light > 0) {
                        // Water, leaves-like shapes and plants dim the light a little.
                        light = Math.Max(0, light - (block.IsWater() ? 2 : 1));
                    }
                    if (light > 0) {
                        chunk.SetSkyLight(x, y, z, light);
                        if (y <= spreadTop) {
                            skyQueue.Enqueue(Pack(x, y, z));
                        }
                    }
                    int emission = GetLightEmission(type);
                    if (emission > 0) {
                        chunk.SetBlockLight(x, y, z, emission);
                        blockQueue.Enqueue(Pack(x, y, z));
                    }
                }
                chunk.SetHeight(x, z, height);
            }
        }
        chunk.maxPrecipitationHeight = top;
        Spread(chunk, skyQueue, true);
        Spread(chunk, blockQueue, false);
    }

    private static int Pack(int x, int y, int z)
    {
        return (x << 12) | (z << 8) | y;
    }

    /// <summary>
    /// Spreads light inside one chunk: each step to a non-solid neighbour loses one level.
    /// </summary>
    private void Spread(Chunk chunk, Queue<int> queue, bool sky)
    {
        while (queue.Count > 0) {
            int p = queue.Dequeue();
            int x = p >> 12;
            int z = (p >> 8) & 0xF;
            int y = p & 0xFF;
            int light = (sky ? chunk.GetSkyLight(x, y, z) : chunk.GetBlockLight(x, y, z)) - 1;
            if (light <= 0) {
                continue;
            }
            for (int i = 0; i < Block.directions.Length; i++) {
                int nx = x + Block.directions[i].x;
                int ny = y + Block.directions[i].y;
                int nz = z + Block.directions[i].z;
                if (nx < 0 || nz < 0 || nx > 15 || nz > 15 || ny < 0 || ny >= map.maxHeight) {
                    continue;
                }
                if (chunk.GetBlock(nx, ny, nz).IsSolid()) {
                    continue;
                }
                int current = sky ? chunk.GetSkyLight(nx, ny, nz) : chunk.GetBlockLight(nx, ny, nz);
                if (current < light) {
                    if (sky) {
                        chunk.SetSkyLight(nx, ny, nz, light);
                    }
                    else {
                        chunk.SetBlockLight(nx, ny, nz, light);
                    }
                    queue.Enqueue(Pack(nx, ny, nz));
                }
            }
        }
    }

    /// <summary>
    /// Carries sky and block light over the borders of the chunks, from and into their
    /// neighbours in the rect.
    /// </summary>
    public void SpreadExtBoundarySkyLight(List<Chunk> chunks)
    {
        Queue<Vector3i> skyQueue = new Queue<Vector3i>();
        Queue<Vector3i> blockQueue = new Queue<Vector3i>();
        HashSet<Chunk> listed = new HashSet<Chunk>(chunks);
        for (int i = 0; i < chunks.Count; i++) {
            Chunk chunk = chunks[i];
            int baseX = chunk.chunkX << 4;
            int baseZ = chunk.chunkZ << 4;
            // The neighbours' columns facing the chunk, unless the neighbour is listed and gives
            // its own border.
            bool west = !listed.Contains(map.GetChunk(chunk.chunkX - 1, chunk.chunkZ));
            bool east = !listed.Contains(map.GetChunk(chunk.chunkX + 1, chunk.chunkZ));
            bool south = !listed.Contains(map.GetChunk(chunk.chunkX, chunk.chunkZ - 1));
            bool north = !listed.Contains(map.GetChunk(chunk.chunkX, chunk.chunkZ + 1));
            for (int a = 0; a < 16; a++) {
                // The border columns of the chunk.
                EnqueueColumn(baseX + a, baseZ, skyQueue, blockQueue);
                EnqueueColumn(baseX + a, baseZ + 15, skyQueue, blockQueue);
                EnqueueColumn(baseX, baseZ + a, skyQueue, blockQueue);
                EnqueueColumn(baseX + 15, baseZ + a, skyQueue, blockQueue);
                if (south) {
                    EnqueueColumn(baseX + a, baseZ - 1, skyQueue, blockQueue);
                }
                if (north) {
                    EnqueueColumn(baseX + a, baseZ + 16, skyQueue, blockQueue);
                }
                if (west) {
                    EnqueueColumn(baseX - 1, baseZ + a, skyQueue, blockQueue);
                }
                if (east) {
                    EnqueueColumn(baseX + 16, baseZ + a, skyQueue, blockQueue);
                }
            }
        }
        SpreadInMap(skyQueue, true);
        SpreadInMap(blockQueue, false);
    }

    private void EnqueueColumn(int x, int z, Queue<Vector3i> skyQueue, Queue<Vector3i> blockQueue)
    {
        Chunk chunk = map.GetChunk(x >> 4, z >> 4);
        if (chunk == null) {
            return;
        }
        int top = Math.Min(map.maxHeight - 1, chunk.maxPrecipitationHeight + 1);
        for (int y = 0; y <= top; y++) {
            if (chunk.GetSkyLight(x & 0xF, y, z & 0xF) > 1) {
                skyQueue.Enqueue(new Vector3i(x, y, z));
            }
            if (chunk.GetBlockLight(x & 0xF, y, z & 0xF) > 1) {
                blockQueue.Enqueue(new Vector3i(x, y, z));
            }
        }
    }

    /// <summary>
    /// Spreads light in world coordinates over every loaded chunk.
    /// </summary>
    private void SpreadInMap(Queue<Vector3i> queue, bool sky)
    {
        while (queue.Count > 0) {
            Vector3i p = queue.Dequeue();
            Chunk chunk = map.GetChunk(p.x >> 4, p.z >> 4);
            if (chunk == null) {
                continue;
            }
            int light = (sky ? chunk.GetSkyLight(p.x & 0xF, p.y, p.z & 0xF) : chunk.GetBlockLight(p.x & 0xF, p.y, p.z & 0xF)) - 1;
            if (light <= 0) {
                continue;
            }
            for (int i = 0; i < Block.directions.Length; i++) {
                Vector3i n = p + Block.directions[i];
                if (n.y < 0 || n.y >= map.maxHeight) {
                    continue;
                }
                Chunk nChunk = map.GetChunk(n.x >> 4, n.z >> 4);
                if (nChunk == null || nChunk.GetBlock(n.x & 0xF, n.y, n.z & 0xF).IsSolid()) {
                    continue;
                }
                int current = sky ? nChunk.GetSkyLight(n.x & 0xF, n.y, n.z & 0xF) : nChunk.GetBlockLight(n.x & 0xF, n.y, n.z & 0xF);
                if (current < light) {
                    if (sky) {
                        nChunk.SetSkyLight(n.x & 0xF, n.y, n.z & 0xF, light);
                    }
                    else {
                        nChunk.SetBlockLight(n.x & 0xF, n.y, n.z & 0xF, light);
                    }
                    queue.Enqueue(n);
                }
            }
        }
    }

    /// <summary>
    /// A block was put above the column's top: the chunk and its neighbours are lit again.
    /// </summary>
    public void RecalculateSkyLightAroundOnTop(int x, int z, int oldHeight, int newHeight)
    {
        RelightAround(x, z);
    }

    public void RecalculateSkyLightAround(int x, int y, int z, int light)
    {
        RelightAround(x, z);
    }

    public void RecalculateBlockLightAround(int x, int y, int z, int light)
    {
        RelightAround(x, z);
    }

    /// <summary>
    /// Lights the block's chunk and the eight around it again, then spreads over their borders;
    /// they are marked light-dirty so their meshes are built again.
    /// </summary>
    private void RelightAround(int x, int z)
    {
        List<Chunk> chunks = new List<Chunk>();
        int chunkX = x >> 4;
        int chunkZ = z >> 4;
        for (int dx = -1; dx <= 1; dx++) {
            for (int dz = -1; dz <= 1; dz++) {
                Chunk chunk = map.GetChunk(chunkX + dx, chunkZ + dz);
                if (chunk != null) {
                    chunks.Add(chunk);
                }
            }
        }
        for (int i = 0; i < chunks.Count; i++) {
            LightChunk(chunks[i]);
            chunks[i].isLightDirt = true;
        }
        SpreadExtBoundarySkyLight(chunks);
    }
}
