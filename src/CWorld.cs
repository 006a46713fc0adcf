using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The island world: the cell world of UniversalWorld, with saving, loading and what the level scripts ask of it.
/// </summary>
public class CWorld : dalvinia.world.UniversalWorld
{
    int islandSeed;

    /// <summary>
    /// The island is made when the level asks for it (StartNewGame, StartGame, StartNewGameWithoutSave), from the
    /// map that MapObjectsPlacer has MapGenerator generate on this object, not on Start as the sandbox world is.
    /// </summary>
    void Start()
    {
        // MapObjectsPlacer generates the island on its Start, after this one: a saved game has it generate the slot's
        // island again (its size and random seed), so the ground, its objects and creatures match the saved cells.
        MapGenerator generator = GetComponent<MapGenerator>();
        CWorldSaveData saved = null;
        if (CMainMenu.Instance && CMainMenu.Instance.isLoadSaveNeeded && SceneManager.GetActiveScene().name == CMainMenu.Instance.gameSceneLoad)
        {
            saved = ReadSave<CWorldSaveData>(SaveFilePath("quick", "World"));
        }
        islandSeed = saved != null ? saved.islandSeed : Environment.TickCount;
        if (saved != null)
        {
            generator.mapSize = saved.worldSize;
        }
        UnityEngine.Random.seed = islandSeed;
    }

    /// <summary>
    /// A new island: generated, the player set on its shore, saved to the slot, then loaded as a saved game, whose
    /// level takes the autosave-once path (isLoadSaveNeeded and isAutoSaveNeeded) and starts.
    /// </summary>
    public void StartNewGame()
    {
        StartNewGameWithoutSave(() => SaveGame(() =>
        {
            CMainMenu.Instance.isLoadSaveNeeded = true;
            LoadMainIsland();
        }));
    }

    /// <summary>
    /// A saved game: the island made as for a new game, then the slot's world and player files put back what was
    /// saved. A slot with no files stays a new island.
    /// </summary>
    public void StartGame(Action onLoaded)
    {
        StartNewGameWithoutSave(() =>
        {
            LoadWorldFromFile("quick");
            LoadOnlyPLayerFromFile("quick", onLoaded);
        });
    }

    public void StartNewGameWithoutSave(Action onStarted)
    {
        StartCoroutine(GenerateIsland(onStarted));
    }

    /// <summary>
    /// Takes the generated map as the world's cells (one cell per surface, cellGap apart), places the monuments
    /// and sets the player on the shore.
    /// </summary>
    IEnumerator GenerateIsland(Action onGenerated)
    {
        MapGenerator generator = GetComponent<MapGenerator>();
        // MapObjectsPlacer generates the map and its surfaces on its Start.
        while (generator.cellMap == null)
        {
            yield return null;
        }
        worldSize = (int)generator.mapSize;
        cellSize = GetComponent<MapObjectsPlacer>().cellGap;
        cellColorsMap = generator.cellMap;
        CreateCells(worldSize);
        InitPools();
        GenerateMonuments();
        PutPlayerOnShore();
        if (onGenerated != null)
        {
            onGenerated();
        }
    }

    /// <summary>
    /// The first land cell along z at the middle x, as the level scripts look for the shore.
    /// </summary>
    void PutPlayerOnShore()
    {
        Vector3 shore = new Vector3((worldSize / 2) * cellSize, 0, 0);
        for (int i = 0; i < worldSize; i++)
        {
            shore.z = i * cellSize;
            if (GetSurfaceColorAt(shore) > 0)
            {
                break;
            }
        }
        player.transform.position = shore;
    }

    /// <summary>
    /// Writes the world and the player to the slot's files ({slot}-quick_World.zip, {slot}-quick_Player.zip).
    /// </summary>
    public void SaveGame(Action onSaved = null)
    {
        SaveWorldToFile("quick");
        SavePlayerToFile("quick");
        if (onSaved != null)
        {
            onSaved();
        }
    }

    public void QuickSave(Action onSaved)
    {
        SaveGame(onSaved);
    }

    /// <summary>
    /// Only the player file: the separate island keeps the main island's world file as it was.
    /// </summary>
    public void QuickSaveOnlyPlayer(Action onSaved)
    {
        SavePlayerToFile("quick");
        if (onSaved != null)
        {
            onSaved();
        }
    }

    /// <summary>
    /// Puts back the player's stats, inventory and quests from the slot's player file, if there is one.
    /// </summary>
    public void LoadOnlyPLayerFromFile(string fileName, Action onLoaded)
    {
        CPlayerSaveData data = ReadSave<CPlayerSaveData>(SaveFilePath(fileName, "Player"));
        if (data != null)
        {
            CGameManager gm = CGameManager.manager;
            CPlayerStatsParameters stats = gm.playerStats.parameters;
            stats.healthCurrent = data.healthCurrent;
            stats.foodCurrent = data.foodCurrent;
            stats.waterCurrent = data.waterCurrent;
            stats.armorCurrent = data.armorCurrent;
            gm.playerStats.UpdateUIStats();

            CPlayerInventory inventory = gm.playerInventory;
            if (inventory)
            {
                PutItems(inventory.inventoryBackpack, data.backpack);
                PutItems(inventory.inventoryQuickbar, data.quickbar);
                PutItems(inventory.inventoryQuickbarTool, data.quickbarTool);
                PutItems(inventory.inventoryQuest, data.quest);
                PutItems(inventory.inventoryHead, data.head);
                PutItems(inventory.inventoryTorso, data.torso);
                PutItems(inventory.inventoryFoot, data.foot);
                PutItems(inventory.inventoryRecepies, data.recepies);
            }

            CQuestDataBase quests = gm.questDataBase;
            if (quests)
            {
                quests.questsActive.Clear();
                for (int i = 0; i < data.questsActive.Length; i++)
                {
                    CQuest quest = FindQuest(quests, data.questsActive[i]);
                    if (quest != null)
                    {
                        if (data.questsActiveLeft[i] >= 0 && quest.neededItems != null && quest.neededItems.Length > 0)
                        {
                            quest.neededItems[0].count = data.questsActiveLeft[i];
                        }
                        quests.questsActive.Add(quest);
                    }
                }
                quests.questsDone.Clear();
                foreach (int id in data.questsDone)
                {
                    CQuest quest = FindQuest(quests, id);
                    if (quest != null)
                    {
                        quests.questsDone.Add(quest);
                    }
                }
                quests.ReloadActiveQuests();
            }
        }
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    /// <summary>
    /// Back from the separate island: the main island's scene loads the slot's save, as its level finds no menu
    /// about (the separate island hid it).
    /// </summary>
    public void LoadMainIsland()
    {
        SceneManager.LoadScene(CMainMenu.Instance.gameSceneLoad);
    }

    /// <summary>
    /// Sets the player where the monument of that number was placed.
    /// </summary>
    public void MovePlayerToMonument(int monumentId)
    {
        player.transform.position = monumentsObjects[monumentId].position;
    }

    public GameObject CreateObject(GameObject prefab, Transform place, bool save)
    {
        // A copy of the prefab where the marker stands, turned as it is; a saved one is kept on the cell under it
        // (prefab, name, position and its parameters), as the world's other objects are.
        GameObject created = Instantiate(prefab, place.position, place.rotation, cellsTransform);
        if (save)
        {
            CWorldGameObject placed = new CWorldGameObject();
            placed.prefab = prefab;
            placed.prefabName = prefab.name;
            placed.position = created.transform.position;
            placed.worldObject = created.GetComponent<CWorldObjectBase>();
            cells[Mathf.RoundToInt(placed.position.x / cellSize)][Mathf.RoundToInt(placed.position.z / cellSize)].objects.Add(placed);
        }
        return created;
    }

    /// <summary>
    /// The nearest cell within radius cells of point whose surface is another than color (otherColor; land, when
    /// color is water) or is color, at the cell's place and point's height; found is false when there is none.
    /// </summary>
    public Vector3 FindColorCellAround(Vector3 point, float color, bool otherColor, int radius, out bool found)
    {
        int cx = Mathf.RoundToInt(point.x / cellSize);
        int cz = Mathf.RoundToInt(point.z / cellSize);
        for (int r = 0; r <= radius; r++)
        {
            for (int x = cx - r; x <= cx + r; x++)
            {
                for (int z = cz - r; z <= cz + r; z++)
                {
                    if (Mathf.Max(Mathf.Abs(x - cx), Mathf.Abs(z - cz)) != r || x < 0 || z < 0 || x >= worldSize || z >= worldSize)
                    {
                        continue;
                    }
                    if ((cellColorsMap[x][z].cellType != color) == otherColor)
                    {
                        found = true;
                        return new Vector3(x * cellSize, point.y, z * cellSize);
                    }
                }
            }
        }
        found = false;
        return point;
    }

    /// <summary>
    /// Rebakes the navmesh after delay seconds, once buildings or new creatures change it. The stand-in navmesh
    /// covers every place and needs no bake.
    /// </summary>
    public void UpdateNavigation(float delay = 0f)
    {
    }

    /// <summary>
    /// The cells within playerViewDistance of the player become discovered, then the map is drawn again.
    /// </summary>
    public void UpdateMap()
    {
        int playerX = Mathf.RoundToInt(player.transform.position.x / cellSize);
        int playerY = Mathf.RoundToInt(player.transform.position.z / cellSize);
        for (int x = Mathf.Max(0, playerX - playerViewDistance); x <= Mathf.Min(worldSize - 1, playerX + playerViewDistance); x++)
        {
            for (int y = Mathf.Max(0, playerY - playerViewDistance); y <= Mathf.Min(worldSize - 1, playerY + playerViewDistance); y++)
            {
                cells[x][y].discovered = true;
            }
        }
        CGameManager.manager.mapDrawer.DrawMap();
    }

    public GameObject addMarker(int id, GameObject watchedObject, bool enabledMarker, int revealId)
    {
        return CGameManager.manager.mapDrawer.AddMarker(id, watchedObject, enabledMarker, revealId);
    }

    // ---------------------------------------------------------------- the slot's files

    static string SaveFilePath(string fileName, string part)
    {
        int slot = CMainMenu.Instance ? CMainMenu.Instance.HistoryNum : 1;
        return Application.persistentDataPath + "/" + slot + "-" + fileName + "_" + part + ".zip";
    }

    static void WriteSave(string path, object data)
    {
        using (FileStream file = new FileStream(path, FileMode.Create))
        using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry("save.json").Open()))
        {
            writer.Write(JsonUtility.ToJson(data));
        }
    }

    static T ReadSave<T>(string path) where T : class
    {
        if (!File.Exists(path))
        {
            return null;
        }
        using (ZipArchive zip = ZipFile.OpenRead(path))
        using (StreamReader reader = new StreamReader(zip.Entries[0].Open()))
        {
            return JsonUtility.FromJson<T>(reader.ReadToEnd());
        }
    }

    void SaveWorldToFile(string fileName)
    {
        CGameManager gm = CGameManager.manager;
        CWorldSaveData data = new CWorldSaveData();
        data.worldSize = worldSize;
        data.cellSize = cellSize;
        data.islandSeed = islandSeed;
        data.cellTypes = new float[worldSize * worldSize];
        data.discovered = new bool[worldSize * worldSize];
        for (int x = 0; x < worldSize; x++)
        {
            for (int y = 0; y < worldSize; y++)
            {
                data.cellTypes[x * worldSize + y] = cellColorsMap[x][y].cellType;
                data.discovered[x * worldSize + y] = cells[x][y].discovered;
            }
        }

        data.playerPosition = player.transform.position;
        data.playerRotation = player.transform.rotation;
        data.currentDay = gm.dayNightCycle.currentDay;
        data.currentDayTime = gm.dayNightCycle.currentDayTime;
        data.isInHouse = gm.dayNightCycle.isInHouse;

        monumentDetaches = new List<CWorldObjectBaseParameters>();
        foreach (CWorldGameObject monument in monumentsObjects)
        {
            data.monuments.Add(SaveObject(monument.prefabName, monument.worldObject));
            DetachParameters(monument.worldObject.gameObject, monumentDetaches);
        }
        data.monumentDetaches = monumentDetaches;

        // Objects destroyed since they were made are left out, and dropped from their cells.
        foreach (List<CWorldCell> column in cells)
        {
            foreach (CWorldCell cell in column)
            {
                cell.objects.RemoveAll(kept => !kept.worldObject);
                foreach (CWorldGameObject kept in cell.objects)
                {
                    data.objects.Add(SaveObject(kept.prefabName, kept.worldObject));
                }
            }
        }

        if (gm.interiorsBase)
        {
            data.interiorDetaches = gm.interiorsBase.DetachItemsFromAllInteriors();
            data.interiorExitPoint = gm.interiorsBase.currentExitPoint;
        }

        WriteSave(SaveFilePath(fileName, "World"), data);
    }

    static CWorldObjectSaveData SaveObject(string prefabName, CWorldObjectBase worldObject)
    {
        CChestContainer chest = worldObject.GetComponent<CChestContainer>();
        if (chest)
        {
            chest.UpdateParametersContainer();
        }
        CWorldObjectSaveData saved = new CWorldObjectSaveData();
        saved.prefabName = prefabName;
        saved.position = worldObject.transform.position;
        saved.rotation = worldObject.transform.rotation;
        saved.parameters = worldObject.parameters;
        return saved;
    }

    /// <summary>
    /// The parameters of every world object under root, root first, as CInteriorsBase detaches an interior's items.
    /// </summary>
    static void DetachParameters(GameObject root, List<CWorldObjectBaseParameters> detaches)
    {
        foreach (CWorldObjectBase worldObject in root.GetComponentsInChildren<CWorldObjectBase>(true))
        {
            CChestContainer chest = worldObject.GetComponent<CChestContainer>();
            if (chest)
            {
                chest.UpdateParametersContainer();
            }
            worldObject.parameters.debugString = worldObject.name;
            detaches.Add(worldObject.parameters);
        }
    }

    /// <summary>
    /// Saved parameters back on a world object, which then shows what they say, as CInteriorsBase does for interiors.
    /// </summary>
    static void RestoreParameters(CWorldObjectBase worldObject, CWorldObjectBaseParameters saved)
    {
        worldObject.parameters.CopyFrom(saved);
        // Bushes, trees and rocks draw their state only in OnEnable, which ran before the saved parameters came back.
        if (worldObject.isActiveAndEnabled && (worldObject is CGatherableObjectSimple || worldObject is CGatherableObject))
        {
            worldObject.SendMessage("OnEnable");
        }
        CChestContainer chest = worldObject.GetComponent<CChestContainer>();
        if (chest)
        {
            chest.ReloadContent();
        }
        CPickableItem pickable = worldObject.GetComponent<CPickableItem>();
        if (pickable)
        {
            pickable.ReloadContent();
        }
        CPersistentMarkerPlacer markerPlacer = worldObject.GetComponent<CPersistentMarkerPlacer>();
        if (markerPlacer)
        {
            markerPlacer.UpdatemarkerState();
        }
        if (worldObject.parameters.destroyNeeded)
        {
            worldObject.gameObject.SetActive(false);
        }
        CWorldObjectActivate activate = worldObject.GetComponent<CWorldObjectActivate>();
        if (activate)
        {
            activate.TryActivate();
        }
    }

    void LoadWorldFromFile(string fileName)
    {
        CWorldSaveData data = ReadSave<CWorldSaveData>(SaveFilePath(fileName, "World"));
        if (data == null)
        {
            return;
        }
        CGameManager gm = CGameManager.manager;

        worldSize = data.worldSize;
        cellSize = data.cellSize;
        cellColorsMap = new List<List<MapCell>>();
        CreateCells(worldSize);
        for (int x = 0; x < worldSize; x++)
        {
            List<MapCell> column = new List<MapCell>();
            for (int y = 0; y < worldSize; y++)
            {
                column.Add(new MapCell(data.cellTypes[x * worldSize + y]));
                cells[x][y].discovered = data.discovered[x * worldSize + y];
            }
            cellColorsMap.Add(column);
        }

        player.transform.position = data.playerPosition;
        player.transform.rotation = data.playerRotation;
        gm.playerCamera.transform.position = data.playerPosition;
        gm.dayNightCycle.currentDay = data.currentDay;
        gm.dayNightCycle.currentDayTime = data.currentDayTime;
        gm.dayNightCycle.isInHouse = data.isInHouse;

        // The monuments stand where they stood (the cells they take marked again), with the saved parameters of
        // everything in them.
        int detachIndex = 0;
        for (int i = 0; i < monumentsObjects.Count && i < data.monuments.Count; i++)
        {
            CWorldGameObject monument = monumentsObjects[i];
            CWorldObjectBase cwob = monument.worldObject;
            monument.position = data.monuments[i].position;
            cwob.transform.position = data.monuments[i].position;
            cwob.transform.rotation = data.monuments[i].rotation;
            if (cwob.surfaceBlock)
            {
                int beginX = Mathf.Max(0, Mathf.RoundToInt(monument.position.x / cellSize));
                int beginY = Mathf.Max(0, Mathf.RoundToInt(monument.position.z / cellSize));
                for (int x = beginX; x < Mathf.Min(worldSize, beginX + cwob.surfaceBlockX); x++)
                {
                    for (int y = beginY; y < Mathf.Min(worldSize, beginY + cwob.surfaceBlockY); y++)
                    {
                        cells[x][y].monumentOccupied = true;
                    }
                }
            }
            foreach (CWorldObjectBase worldObject in cwob.GetComponentsInChildren<CWorldObjectBase>(true))
            {
                if (detachIndex < data.monumentDetaches.Count)
                {
                    RestoreParameters(worldObject, data.monumentDetaches[detachIndex]);
                }
                detachIndex++;
            }
        }
        monumentDetaches = data.monumentDetaches;

        foreach (CWorldObjectSaveData saved in data.objects)
        {
            GameObject prefab = FindPrefab(saved.prefabName);
            if (prefab == null)
            {
                Debug.LogWarning("No prefab for saved object " + saved.prefabName);
                continue;
            }
            GameObject created = Instantiate(prefab, cellsTransform);
            created.transform.position = saved.position;
            created.transform.rotation = saved.rotation;
            CWorldGameObject kept = new CWorldGameObject();
            kept.prefab = prefab;
            kept.prefabName = saved.prefabName;
            kept.position = saved.position;
            kept.worldObject = created.GetComponent<CWorldObjectBase>();
            cells[Mathf.RoundToInt(saved.position.x / cellSize)][Mathf.RoundToInt(saved.position.z / cellSize)].objects.Add(kept);
            RestoreParameters(kept.worldObject, saved.parameters);
        }

        if (gm.interiorsBase)
        {
            gm.interiorsBase.UpdateParametersForItemsInInteriors(data.interiorDetaches);
            gm.interiorsBase.currentExitPoint = data.interiorExitPoint;
        }
    }

    /// <summary>
    /// The prefab of that name among the world's kinds of objects.
    /// </summary>
    GameObject FindPrefab(string prefabName)
    {
        foreach (CWorldGameObject[] kinds in new[] { buildingItems, gatheringItems, pickableItems, aiobjects, otherSpawnableItems, monuments })
        {
            foreach (CWorldGameObject kind in kinds)
            {
                if (kind.prefab && kind.prefab.name == prefabName)
                {
                    return kind.prefab;
                }
            }
        }
        return null;
    }

    void SavePlayerToFile(string fileName)
    {
        CGameManager gm = CGameManager.manager;
        CPlayerSaveData data = new CPlayerSaveData();
        CPlayerStatsParameters stats = gm.playerStats.parameters;
        data.healthCurrent = stats.healthCurrent;
        data.foodCurrent = stats.foodCurrent;
        data.waterCurrent = stats.waterCurrent;
        data.armorCurrent = stats.armorCurrent;

        CPlayerInventory inventory = gm.playerInventory;
        if (inventory)
        {
            data.backpack = ItemsOf(inventory.inventoryBackpack);
            data.quickbar = ItemsOf(inventory.inventoryQuickbar);
            data.quickbarTool = ItemsOf(inventory.inventoryQuickbarTool);
            data.quest = ItemsOf(inventory.inventoryQuest);
            data.head = ItemsOf(inventory.inventoryHead);
            data.torso = ItemsOf(inventory.inventoryTorso);
            data.foot = ItemsOf(inventory.inventoryFoot);
            data.recepies = ItemsOf(inventory.inventoryRecepies);
        }

        CQuestDataBase quests = gm.questDataBase;
        if (quests)
        {
            data.questsActive = new int[quests.questsActive.Count];
            data.questsActiveLeft = new int[quests.questsActive.Count];
            for (int i = 0; i < quests.questsActive.Count; i++)
            {
                CQuest quest = quests.questsActive[i];
                data.questsActive[i] = quest.id;
                data.questsActiveLeft[i] = quest.neededItems != null && quest.neededItems.Length > 0 ? quest.neededItems[0].count : -1;
            }
            data.questsDone = new int[quests.questsDone.Count];
            for (int i = 0; i < quests.questsDone.Count; i++)
            {
                data.questsDone[i] = quests.questsDone[i].id;
            }
        }

        WriteSave(SaveFilePath(fileName, "Player"), data);
    }

    static BIITemShort[] ItemsOf(BITemContainer container)
    {
        if (!container)
        {
            return new BIITemShort[0];
        }
        BIITemShort[] items = new BIITemShort[container.Content.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new BIITemShort();
            items[i].id = container.Content[i].id;
            items[i].count = container.Content[i].count;
        }
        return items;
    }

    /// <summary>
    /// The saved ids and counts become the container's contents, as a chest reloads its own.
    /// </summary>
    static void PutItems(BITemContainer container, BIITemShort[] items)
    {
        if (!container)
        {
            return;
        }
        for (int i = 0; i < container.DefaultContentIDs.Length; i++)
        {
            container.DefaultContentIDs[i].id = i < items.Length ? items[i].id : 0;
            container.DefaultContentIDs[i].count = i < items.Length ? items[i].count : 0;
        }
        container.reloadItemsDefaultFromCollection();
        container.UpdateUI();
    }

    static CQuest FindQuest(CQuestDataBase quests, int id)
    {
        foreach (CQuest quest in quests.questsBase)
        {
            if (quest.id == id)
            {
                return quest;
            }
        }
        return null;
    }
}
