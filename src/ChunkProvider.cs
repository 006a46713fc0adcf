using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Saves and loads chunks in the world's folder.
/// </summary>
public class ChunkProvider
{
    public static ChunkProvider instance = new ChunkProvider();

    /// <summary>
    /// The file of a chunk in the current world's folder.
    /// </summary>
    public static string GetChunkFile(int chunkX, int chunkZ)
    {
        return SaveHelper.savePathRoot + "World" + GlobalData.worldID + "/Chunk_" + chunkX + "_" + chunkZ + ".dat";
    }

    /// <summary>
    /// Writes the chunk's blocks and metadata if it changed since it was loaded, or always when
    /// forced; it is then clean.
    /// </summary>
    public void SaveChunk(Chunk chunk, bool force)
    {
        if (!chunk.isBlockDirty && !force) {
            return;
        }
        using (FileStream stream = File.Create(GetChunkFile(chunk.chunkX, chunk.chunkZ))) {
            stream.Write(chunk.blocks, 0, chunk.blocks.Length);
            stream.Write(chunk.metaData, 0, chunk.metaData.Length);
        }
        chunk.isBlockDirty = false;
    }

    public void SaveChunks(List<Chunk> chunks, bool force)
    {
        for (int i = 0; i < chunks.Count; i++) {
            SaveChunk(chunks[i], force);
        }
    }
}
