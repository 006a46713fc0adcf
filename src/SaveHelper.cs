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

    public static void SaveWorldData(World world) { throw new NotImplementedException(); }

    public static void LoadWorldData(World world) { throw new NotImplementedException(); }

    public static void SavePlayerData(S_EssePlayer player, ItemPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, ItemPackage package) { throw new NotImplementedException(); }

    public static void SavePlayerData(S_EssePlayer player, FlowerPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FlowerPackage package) { throw new NotImplementedException(); }

    public static void SavePlayerData(S_EssePlayer player, FurnaturePackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FurnaturePackage package) { throw new NotImplementedException(); }

    public static void SavePlayerData(S_EssePlayer player, ToolPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, ToolPackage package) { throw new NotImplementedException(); }

    public static void SavePlayerData(S_EssePlayer player, FoodPackage package) { throw new NotImplementedException(); }

    public static void LoadPlayerData(S_EssePlayer player, FoodPackage package) { throw new NotImplementedException(); }

    public static void SaveTileEntities(ItemConverterController converterController, PortalController portalController) { throw new NotImplementedException(); }

    public static void LoadTileEntities(ItemConverterController converterController, PortalController portalController) { throw new NotImplementedException(); }

    public static void SaveTestNbt(int chunkX, int chunkZ, byte[] data) { throw new NotImplementedException(); }
}
