using System;
using UnityEngine;

/// <summary>
/// The island world: the cell world of UniversalWorld, with saving, loading and what the level scripts ask of it.
/// </summary>
public class CWorld : dalvinia.world.UniversalWorld
{
    public void StartNewGame()
    {
        throw new NotImplementedException();
    }

    public void StartGame(Action onLoaded)
    {
        throw new NotImplementedException();
    }

    public void StartNewGameWithoutSave(Action onStarted)
    {
        throw new NotImplementedException();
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
        throw new NotImplementedException();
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
