using System;
using System.Collections.Generic;

/// <summary>
/// Fills chunks with terrain by a generation method, then populates them.
/// </summary>
public class TerrainGenerator : ITerrainGenerator
{
    private Map map;
    private BatchProcessor<Chunk> batchProcessor;
    private ITerrainGenerationMethod method;

    public TerrainGenerator(Map map, BatchProcessor<Chunk> batchProcessor, ITerrainGenerationMethod method)
    {
        this.map = map;
        this.batchProcessor = batchProcessor;
        this.method = method;
    }

    /// <summary>
    /// The chunk's blocks from its saved file, or else from the method; then its height map and
    /// top.
    /// </summary>
    public void GenChunkTerrain(Chunk chunk)
    {
        if (!ChunkProvider.instance.LoadChunk(chunk)) {
            method.GenerateTerrain(map, chunk, 0);
        }
        short top = 0;
        for (int x = 0; x < 16; x++) {
            for (int z = 0; z < 16; z++) {
                int height = 0;
                for (int y = map.maxHeight - 1; y >= 0; y--) {
                    if (chunk.GetBlockType(x, y, z) != BlockType.Air) {
                        height = y;
                        break;
                    }
                }
                chunk.SetHeight(x, z, height);
                if (height > top) {
                    top = (short)height;
                }
            }
        }
        chunk.maxPrecipitationHeight = top;
    }

    /// <summary>
    /// Each chunk only writes itself, so they are generated on worker threads.
    /// </summary>
    public void GenerateChunkTerrain(List<Chunk> chunks)
    {
        batchProcessor.Process(chunks, GenChunkTerrain, true);
    }

    /// <summary>
    /// Decorations reach into neighbouring chunks, so chunks are populated one after another.
    /// </summary>
    public void Populate(List<Chunk> chunks)
    {
        for (int i = 0; i < chunks.Count; i++) {
            Populate(chunks[i]);
        }
    }

    /// <summary>
    /// A chunk read from its saved file was populated before it was saved.
    /// </summary>
    public void Populate(Chunk chunk)
    {
        if (chunk.isLoadedFromFile) {
            return;
        }
        method.Populate(map, chunk);
    }
}
