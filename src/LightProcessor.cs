using System;
using System.Collections.Generic;

/// <summary>
/// Sky and block light of the chunks, spread from the top and from light sources.
/// </summary>
public class LightProcessor
{
    public LightProcessor(BatchProcessor<Chunk> batchProcessor, Map map) { throw new NotImplementedException(); }

    public void LightChunks(List<Chunk> chunks) { throw new NotImplementedException(); }

    public void SpreadExtBoundarySkyLight(List<Chunk> chunks) { throw new NotImplementedException(); }

    public void RecalculateSkyLightAroundOnTop(int x, int z, int oldHeight, int newHeight) { throw new NotImplementedException(); }

    public void RecalculateSkyLightAround(int x, int y, int z, int light) { throw new NotImplementedException(); }

    public void RecalculateBlockLightAround(int x, int y, int z, int light) { throw new NotImplementedException(); }
}
