/*
 * Keeps the static list of saved worlds and mirrors it to an NBT file. Init sets the path and
 * default slot count, then loads the file once. CreateNewWorld and DeleteWorld change the list and
 * rewrite the whole file, then create or delete that world's folder. Each world's mode and
 * difficulty are kept in PlayerPrefs keyed by world id, not in the file. The other methods expect
 * Init to have run first.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

public class WorldInfoManager
{
	/// <summary>
	/// Default only; Init replaces it with a path under SaveHelper.savePathRoot.
	/// </summary>
	private static string worldsFilePath = "MyData/WorldsInfo.dat";

	/// <summary>
	/// Next world id. It only ever grows and is saved as "created", so a deleted world's id is
	/// never handed out again.
	/// </summary>
	private static int createdWorldCount = 0;

	private static bool hasInited;

	/// <summary>
	/// Slot count. Init sets it to 3 and the file's "maxCount" overrides that. It also caps how
	/// many entries LoadWorldData reads.
	/// </summary>
	private static int maxWorldCount;

	public static List<WorldInfo> worldInfoList;

	/// <summary>
	/// Id of the most recently created world.
	/// </summary>
	public static int worldcountnum;

	public const int WORLD_COUNT_LIMIT = 20;

	public static WorldInfo CreateNewWorld()
	{
		if (worldInfoList == null)
		{
			return null;
		}
		// Full list: add a slot and report it before adding the world, e.g. with 3 worlds and 3
		// slots, the count becomes 4.
		if (worldInfoList.Count >= maxWorldCount)
		{
			maxWorldCount++;
			Platform.FlurryWorldSlot(maxWorldCount);
		}
		WorldInfo worldInfo = new WorldInfo();
		worldInfo.id = createdWorldCount;
		StringBuilder stringBuilder = new StringBuilder(25);
		// The name is stored under "VILLAGE_G" plus the id, then read back, so the builder holds
		// the stored value.
		PlayerPrefs.SetString("VILLAGE_G" + worldInfo.id, S_ProduceWorld.worldName);
		stringBuilder.Append(PlayerPrefs.GetString("VILLAGE_G" + worldInfo.id, S_ProduceWorld.worldName));
		worldInfo.name = stringBuilder;
		worldInfo.GameDifficulty = GlobalData.GameDifficulty;
		worldInfo.GameMode = GlobalData.GameModel;
		Debug.Log("------------ createdWorldCount=" + createdWorldCount);
		// The id is taken before the increment, so the first world gets id 0, the counter becomes
		// 1, and worldcountnum becomes 0.
		createdWorldCount++;
		worldcountnum = createdWorldCount - 1;
		worldInfoList.Add(worldInfo);
		SaveWorldData();
		SaveHelper.CreateWorldFolder(worldInfo.id);
		return worldInfo;
	}

	public static void CreateNewWorldCallBack()
	{
		maxWorldCount++;
		Platform.FlurryWorldSlot(maxWorldCount);
		MonoInstance<S_MainMenuController>.instance.menuSelect.CreateNewWorld();
	}

	public static void DeleteWorld(int index)
	{
		// An out-of-range index is ignored. The id is read before removal so that the right folder
		// is deleted after the file is rewritten.
		if (index >= 0 && index < worldInfoList.Count)
		{
			int id = worldInfoList[index].id;
			worldInfoList.RemoveAt(index);
			SaveWorldData();
			SaveHelper.DeleteWorldFolder(id);
		}
	}

	/// <summary>
	/// Matches on the id, not the list position; returns null when no world has that id.
	/// </summary>
	public static WorldInfo GetCurWorldInfo(int _id)
	{
		for (int i = 0; i < worldInfoList.Count; i++)
		{
			if (worldInfoList[i].id == _id)
			{
				return worldInfoList[i];
			}
		}
		return null;
	}

	public static void Init()
	{
		Debug.Log("INIT !!!!!!!!!!!!!!!!!!!!!!!!");
		// The guard makes repeat calls harmless; without it the list would be reset and loaded
		// again.
		if (!hasInited)
		{
			worldsFilePath = SaveHelper.savePathRoot + "WorldsInfo.dat";
			maxWorldCount = 3;
			worldInfoList = new List<WorldInfo>();
			// Path and default slot count must be set first, because loading reads both.
			LoadWorldData();
			hasInited = true;
		}
	}

	public static void LoadWorldData()
	{
		// A missing file, or a file that cannot be read, leaves the current state unchanged.
		if (worldInfoList == null || !File.Exists(worldsFilePath))
		{
			return;
		}
		NbtFile nbtFile = new NbtFile();
		try
		{
			nbtFile.LoadFile(worldsFilePath);
		}
		catch
		{
			return;
		}
		// Each header value is read on its own; a missing tag keeps the current value.
		try
		{
			createdWorldCount = nbtFile.RootTag.Get<NbtInt>("created").Value;
		}
		catch
		{
		}
		try
		{
			maxWorldCount = nbtFile.RootTag.Get<NbtInt>("maxCount").Value;
		}
		catch
		{
		}
		NbtList nbtList = default(NbtList);
		try
		{
			nbtList = nbtFile.RootTag.Get<NbtList>("worldsList");
		}
		catch
		{
			// Without a world list tag no worlds are loaded.
			return;
		}
		// For example, with maxCount 3 and 5 stored entries, only the first 3 are loaded.
		int num = Mathf.Min(maxWorldCount, nbtList.Tags.Count);
		for (int i = 0; i < num; i++)
		{
			// A malformed entry is skipped and the remaining entries are still read.
			try
			{
				NbtCompound nbtCompound = nbtList.Get<NbtCompound>(i);
				WorldInfo worldInfo = new WorldInfo();
				worldInfo.id = nbtCompound.Get<NbtInt>("id").Value;
				StringBuilder stringBuilder = new StringBuilder(25);
				stringBuilder.Append(nbtCompound.Get<NbtString>("name").Value);
				worldInfo.name = stringBuilder;
				// Mode and difficulty come from PlayerPrefs and default to 0 when unset.
				worldInfo.GameMode = PlayerPrefs.GetInt("gamemode" + worldInfo.id, 0);
				worldInfo.GameDifficulty = PlayerPrefs.GetInt("gamedifficulty" + worldInfo.id, 0);
				worldInfoList.Add(worldInfo);
				continue;
			}
			catch
			{
				continue;
			}
		}
	}

	public static void SaveWorldData()
	{
		if (worldInfoList == null)
		{
			return;
		}
		NbtFile nbtFile = new NbtFile();
		// The file is rebuilt from the current list on every save, while the per-id PlayerPrefs
		// values are updated in the same loop.
		nbtFile.RootTag = new NbtCompound("worlds");
		nbtFile.RootTag.Tags.Add(new NbtInt("created", createdWorldCount));
		nbtFile.RootTag.Tags.Add(new NbtInt("maxCount", maxWorldCount));
		NbtList nbtList = new NbtList("worldsList", new NbtCompound[0], NbtTagType.TAG_Compound);
		nbtFile.RootTag.Tags.Add(nbtList);
		for (int i = 0; i < worldInfoList.Count; i++)
		{
			NbtCompound nbtCompound = new NbtCompound("worldInfo");
			nbtCompound.Tags.Add(new NbtInt("id", worldInfoList[i].id));
			nbtCompound.Tags.Add(new NbtString("name", worldInfoList[i].name.ToString()));
			PlayerPrefs.SetInt("gamedifficulty" + worldInfoList[i].id, worldInfoList[i].GameDifficulty);
			PlayerPrefs.SetInt("gamemode" + worldInfoList[i].id, worldInfoList[i].GameMode);
			nbtList.Tags.Add(nbtCompound);
		}
		nbtFile.SaveFile(worldsFilePath);
	}
}
