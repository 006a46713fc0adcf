using System.IO;
using LibNbt;
using LibNbt.Tags;

/// <summary>
/// The player's money and achievement progress, kept in one NBT file for all worlds.
/// </summary>
public class GlobalDataFile
{
    private static string FilePath
    {
        get { return SaveHelper.savePathRoot + "GlobalData.dat"; }
    }

    /// <summary>
    /// Loads what was saved; without a file the money is 0 and no achievement is started.
    /// </summary>
    public static void Init()
    {
        GlobalData.coins = 0;
        GlobalData.gems = 0;
        if (!File.Exists(FilePath))
        {
            return;
        }
        NbtFile nbtFile = new NbtFile();
        nbtFile.LoadFile(FilePath);
        GlobalData.coins = nbtFile.RootTag.Get<NbtInt>("coins").Value;
        GlobalData.gems = nbtFile.RootTag.Get<NbtInt>("gems").Value;
        NbtList achievements = nbtFile.RootTag.Get<NbtList>("achievements");
        if (GlobalData.achievementManager != null && achievements != null)
        {
            Achievement[] array = GlobalData.achievementManager.achievementArray;
            for (int i = 0; i < array.Length && i < achievements.Tags.Count; i++)
            {
                NbtCompound compound = achievements.Get<NbtCompound>(i);
                array[i].Level = compound.Get<NbtInt>("level").Value;
                array[i].count = compound.Get<NbtInt>("count").Value;
            }
        }
    }

    public static void SaveData()
    {
        NbtFile nbtFile = new NbtFile();
        nbtFile.RootTag = new NbtCompound("global");
        nbtFile.RootTag.Tags.Add(new NbtInt("coins", GlobalData.coins));
        nbtFile.RootTag.Tags.Add(new NbtInt("gems", GlobalData.gems));
        NbtList achievements = new NbtList("achievements", new NbtCompound[0], NbtTagType.TAG_Compound);
        if (GlobalData.achievementManager != null)
        {
            foreach (Achievement achievement in GlobalData.achievementManager.achievementArray)
            {
                NbtCompound compound = new NbtCompound("achievement");
                compound.Tags.Add(new NbtInt("level", achievement.Level));
                compound.Tags.Add(new NbtInt("count", achievement.count));
                achievements.Tags.Add(compound);
            }
        }
        nbtFile.RootTag.Tags.Add(achievements);
        Directory.CreateDirectory(SaveHelper.savePathRoot);
        nbtFile.SaveFile(FilePath);
    }
}
