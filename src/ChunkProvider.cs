using System;
using System.Collections.Generic;

/// <summary>
/// Saves and loads chunks in the world's folder.
/// </summary>
public class ChunkProvider
{
    public static ChunkProvider instance = new ChunkProvider();

    public void SaveChunk(Chunk chunk, bool force) { throw new NotImplementedException(); }

    public void SaveChunks(List<Chunk> chunks, bool force) { throw new NotImplementedException(); }
}
