using System;
using System.Collections.Generic;

/// <summary>
/// Fills chunks with terrain by a generation method, then populates them.
/// </summary>
public class TerrainGenerator : ITerrainGenerator
{
    public TerrainGenerator(Map map, BatchProcessor<Chunk> batchProcessor, ITerrainGenerationMethod method) { throw new NotImplementedException(); }

    public void GenChunkTerrain(Chunk chunk) { throw new NotImplementedException(); }

    public void GenerateChunkTerrain(List<Chunk> chunks) { throw new NotImplementedException(); }

    public void Populate(List<Chunk> chunks) { throw new NotImplementedException(); }

    public void Populate(Chunk chunk) { throw new NotImplementedException(); }
}
