using System;

/// <summary>
/// The world's terrain from its seed.
/// </summary>
public class MyTerrainGenMethod : ITerrainGenerationMethod
{
    public MyTerrainGenMethod(int seed) { throw new NotImplementedException(); }

    public void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset) { throw new NotImplementedException(); }

    public void Populate(Map worldData, Chunk chunk) { throw new NotImplementedException(); }
}
