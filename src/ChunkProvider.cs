using System;
using System.Collections.Generic;
using System.IO;
using LibNbt;
using LibNbt.Tags;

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
    /// Writes the chunk's blocks, metadata and biomes, then the creatures standing in it (an NBT
    /// list of EntityLiving.GetNbtData), if it changed since it was loaded, or always when forced;
    /// it is then clean.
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
            NbtList entities = new NbtList("entities", new NbtCompound[0], NbtTagType.TAG_Compound);
            foreach (EntityLiving entity in chunk.GetEntities()) {
                NbtCompound entityCompound = entity.GetNbtData();
                if (entityCompound != null) {
                    entities.Tags.Add(entityCompound);
                }
            }
            entities.WriteTag(stream, true);
        }
        chunk.isBlockDirty = false;
    }

    /// <summary>
    /// Reads the chunk's saved blocks, metadata and biomes at its position, and asks for its saved
    /// creatures (made in AnimalCreator's next Update); false when it was never saved (it is then
    /// generated). Tutorial and boss-stage chunks are never saved, so there they are always
    /// generated.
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
            // A file saved before creatures were kept ends with the biomes.
            if (stream.ReadByte() == (int)NbtTagType.TAG_List) {
                NbtList entities = new NbtList();
                entities.ReadTag(stream, true);
                for (int i = 0; i < entities.Tags.Count; i++) {
                    MonoInstance<cytarenClass_EsseFactory>.instance.CreateEntityFromNbtCompound(entities.Get<NbtCompound>(i));
                }
            }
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
