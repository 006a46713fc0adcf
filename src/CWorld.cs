using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The island world: the cell world of UniversalWorld, with saving, loading and what the level scripts ask of it.
/// </summary>
public class CWorld : dalvinia.world.UniversalWorld
{
    /// <summary>
    /// The island is made when the level asks for it (StartNewGame, StartGame, StartNewGameWithoutSave), from the
    /// map that MapObjectsPlacer has MapGenerator generate on this object, not on Start as the sandbox world is.
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// A new island: generated, the player set on its shore, then saved to the slot.
    /// </summary>
    public void StartNewGame()
    {
        StartNewGameWithoutSave(() => SaveGame());
    }

    public void StartGame(Action onLoaded)
    {
        throw new NotImplementedException();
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

    public void SaveGame(Action onSaved = null)
    {
        throw new NotImplementedException();
    }

    public void QuickSave(Action onSaved)
    {
        throw new NotImplementedException();
    }

    public void QuickSaveOnlyPlayer(Action onSaved)
    {
        throw new NotImplementedException();
    }

    public void LoadOnlyPLayerFromFile(string fileName, Action onLoaded)
    {
        throw new NotImplementedException();
    }

    public void LoadMainIsland()
    {
        throw new NotImplementedException();
    }

    public void MovePlayerToMonument(int monumentId)
    {
        throw new NotImplementedException();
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

    public Vector3 FindColorCellAround(Vector3 point, float color, bool equal, int radius, out bool found)
    {
        throw new NotImplementedException();
    }

    public void UpdateNavigation(float delay = 0f)
    {
        throw new NotImplementedException();
    }

    public void UpdateMap()
    {
        throw new NotImplementedException();
    }

    public GameObject addMarker(int id, GameObject watchedObject, bool enabledMarker, int revealId)
    {
        return CGameManager.manager.mapDrawer.AddMarker(id, watchedObject, enabledMarker, revealId);
    }
}
