using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Where the block world keeps its files: one folder per world under savePathRoot.
/// </summary>
public class SaveHelper
{
    public static string savePathRoot = "MyData/";

    public static void Init()
    {
        savePathRoot = Application.persistentDataPath + "/MyData/";
        Directory.CreateDirectory(savePathRoot);
    }

    private static string GetWorldFolder(int worldID)
    {
        return savePathRoot + "World" + worldID + "/";
    }

    public static void CreateWorldFolder(int worldID)
    {
        Directory.CreateDirectory(GetWorldFolder(worldID));
    }

    public static void DeleteWorldFolder(int worldID)
    {
        if (Directory.Exists(GetWorldFolder(worldID)))
        {
            Directory.Delete(GetWorldFolder(worldID), true);
        }
    }

    private static string GetWorldDataFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "World.dat";
    }

    private static string GetPlayerDataFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "Player.dat";
    }

    private static string GetTileEntitiesFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "TileEntities.dat";
    }

    /// <summary>
    /// The world's seed, time, whether its base camp stands, and where the player is (in world
    /// blocks).
    /// </summary>
    public static void SaveWorldData(World world)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(GetWorldDataFile()))) {
            writer.Write(GlobalData.seed);
            writer.Write(world.timeTicks);
            writer.Write(world.cytarenVib_IsBaseBlockGenerated);
            Vector3 position = world.cytarenVib_Man.pos + (Vector3)world.centerAxis;
            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
        }
    }

    /// <summary>
    /// A world saved before gets back its seed, time, base camp flag and the player's place; a new
    /// one keeps the values it starts with.
    /// </summary>
    public static void LoadWorldData(World world)
    {
        if (!File.Exists(GetWorldDataFile())) {
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(GetWorldDataFile()))) {
            GlobalData.seed = reader.ReadInt32();
            world.timeTicks = reader.ReadInt32();
            world.cytarenVib_IsBaseBlockGenerated = reader.ReadBoolean();
            world.cytarenVib_PlayerSpawnPosition = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
    }

    public static void SavePlayerData(S_EssePlayer player, ItemPackage package) { throw new NotImplementedException(); }

    /// <summary>
    /// A new world has no saved player: the package keeps its start. Reading a saved one belongs
    /// to save and load.
    /// </summary>
    public static void LoadPlayerData(S_EssePlayer player, ItemPackage package)
    {
        if (!File.Exists(GetPlayerDataFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SavePlayerData(S_EssePlayer player, FlowerPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FlowerPackage package)
    {
        if (!File.Exists(GetPlayerDataFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SavePlayerData(S_EssePlayer player, FurnaturePackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FurnaturePackage package)
    {
        if (!File.Exists(GetPlayerDataFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SavePlayerData(S_EssePlayer player, ToolPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, ToolPackage package)
    {
        if (!File.Exists(GetPlayerDataFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SavePlayerData(S_EssePlayer player, FoodPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FoodPackage package)
    {
        if (!File.Exists(GetPlayerDataFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SaveTileEntities(ItemConverterController converterController, PortalController portalController) { throw new NotImplementedException(); }

    /// <summary>
    /// A new world has no converters or portals saved; reading saved ones belongs to save and load.
    /// </summary>
    public static void LoadTileEntities(ItemConverterController converterController, PortalController portalController)
    {
        if (!File.Exists(GetTileEntitiesFile())) {
            return;
        }
        throw new NotImplementedException();
    }

    public static void SaveTestNbt(int chunkX, int chunkZ, byte[] data) { throw new NotImplementedException(); }
}
