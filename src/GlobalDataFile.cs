/*
 * Saves and loads player-wide progress in a gzipped NBT file under SaveHelper.savePathRoot, shared
 * by all worlds. Init first resets coins, gems, kill counts and claimed missions in GlobalData,
 * then overwrites them from the file. SaveData writes a root compound with coins, gems and three
 * lists. Achievements are matched by their position in achievementArray, so reordering that array
 * moves saved progress onto other achievements.
 */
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
    /// Loads what was saved; without a file the money is 0, no achievement is started, nothing is
    /// killed and no mission claimed.
    /// </summary>
    public static void Init()
    {
        GlobalData.coins = 0;
        GlobalData.gems = 0;
        GlobalData.killCounter.killCounts.Clear();
        GlobalData.claimedMissions.Clear();
        if (!File.Exists(FilePath))
        {
            return;
        }
        NbtFile nbtFile = new NbtFile();
        nbtFile.LoadFile(FilePath);
        // The file must contain coins and gems; each of the three lists below may be absent and is
        // then skipped.
        GlobalData.coins = nbtFile.RootTag.Get<NbtInt>("coins").Value;
        GlobalData.gems = nbtFile.RootTag.Get<NbtInt>("gems").Value;
        NbtList achievements = nbtFile.RootTag.Get<NbtList>("achievements");
        // Achievement levels are not reset above, so with no manager or no saved list they keep
        // their current values.
        if (GlobalData.achievementManager != null && achievements != null)
        {
            Achievement[] array = GlobalData.achievementManager.achievementArray;
            // Stops at the shorter of the two: a file with 5 entries and an array of 7 leaves the
            // last 2 achievements untouched.
            for (int i = 0; i < array.Length && i < achievements.Tags.Count; i++)
            {
                NbtCompound compound = achievements.Get<NbtCompound>(i);
                array[i].Level = compound.Get<NbtInt>("level").Value;
                array[i].count = compound.Get<NbtInt>("count").Value;
            }
        }
        NbtList kills = nbtFile.RootTag.Get<NbtList>("kills");
        for (int i = 0; kills != null && i < kills.Tags.Count; i++)
        {
            NbtCompound compound = kills.Get<NbtCompound>(i);
            // Assigning through the indexer means a repeated id keeps the last count read.
            GlobalData.killCounter.killCounts[compound.Get<NbtInt>("id").Value] = compound.Get<NbtInt>("count").Value;
        }
        NbtList claimed = nbtFile.RootTag.Get<NbtList>("claimedMissions");
        for (int i = 0; claimed != null && i < claimed.Tags.Count; i++)
        {
            GlobalData.claimedMissions.Add(claimed.Get<NbtInt>(i).Value);
        }
    }

    public static void SaveData()
    {
        NbtFile nbtFile = new NbtFile();
        nbtFile.RootTag = new NbtCompound("global");
        nbtFile.RootTag.Tags.Add(new NbtInt("coins", GlobalData.coins));
        nbtFile.RootTag.Tags.Add(new NbtInt("gems", GlobalData.gems));
        // Each list is given its element type up front, so even an empty list is written with that
        // type rather than TAG_End.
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
        NbtList kills = new NbtList("kills", new NbtCompound[0], NbtTagType.TAG_Compound);
        foreach (var kill in GlobalData.killCounter.killCounts)
        {
            NbtCompound compound = new NbtCompound("kill");
            compound.Tags.Add(new NbtInt("id", kill.Key));
            compound.Tags.Add(new NbtInt("count", kill.Value));
            kills.Tags.Add(compound);
        }
        nbtFile.RootTag.Tags.Add(kills);
        NbtList claimed = new NbtList("claimedMissions", new NbtInt[0], NbtTagType.TAG_Int);
        foreach (int index in GlobalData.claimedMissions)
        {
            // List elements are written without names, so the empty name is never stored.
            claimed.Tags.Add(new NbtInt("", index));
        }
        nbtFile.RootTag.Tags.Add(claimed);
        // Creates the save folder on the first save; nothing happens when it already exists.
        Directory.CreateDirectory(SaveHelper.savePathRoot);
        nbtFile.SaveFile(FilePath);
    }
}
