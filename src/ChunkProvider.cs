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
    /// Writes the chunk's blocks, metadata and biomes if it changed since it was loaded, or always
    /// when forced; it is then clean.
    /// </summary>
    public void SaveChunk(Chunk chunk, bool force)
    {
        if (!chunk.isBlockDirty && !force) {
            return;
        }
        using (FileStream stream = File.Create(GetChunkFile(chunk.chunkX, chunk.chunkZ))) {
            stream.Write(chunk.blocks, 0, chunk.blocks.Length);
            stream.Write(chunk.metaData, 0, chunk.metaData.Length);
            stream.Write(chunk.biomes, 0, chunk.biomes.Length);
        }
        chunk.isBlockDirty = false;
    }

    /// <summary>
    /// Reads the chunk's saved blocks, metadata and biomes at its position; false when it was
    /// never saved (it is then generated). Tutorial and boss-stage chunks are never saved, so
    /// there they are always generated.
    /// </summary>
    public bool LoadChunk(Chunk chunk)
    {
        World world = MonoInstance<World>.instance;
        string file = GetChunkFile(chunk.chunkX, chunk.chunkZ);
        chunk.isLoadedFromFile = !world.isTutorial && !world.isInBossStage && File.Exists(file);
        if (!chunk.isLoadedFromFile) {
            return false;
        }
        using (FileStream stream = File.OpenRead(file)) {
            stream.ReadExactly(chunk.blocks, 0, chunk.blocks.Length);
            stream.ReadExactly(chunk.metaData, 0, chunk.metaData.Length);
            stream.ReadExactly(chunk.biomes, 0, chunk.biomes.Length);
        }
        return true;
    }

    public void SaveChunks(List<Chunk> chunks, bool force)
    {
        for (int i = 0; i < chunks.Count; i++) {
            SaveChunk(chunks[i], force);
        }
    }
}
