/*
 * Bootstraps the separate island scene. Start hides the main menu and starts a world without a
 * save; StartLevel then loads only the player from the "quick" file and places the vehicle and
 * player on the shore. Save, leave and game-over events each write only the player data; leaving
 * loads the main island once that save finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CGameLevelIsland : MonoBehaviour
{
    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;
    public GameObject vehicle;
    GameObject spawnedVehicle;
    CGameManager gameManager;
    CMainMenu mainMenu;
    private void Start()
    {
        gameManager = CGameManager.manager;
        mainMenu = null;
        GameObject mainMenuObject = GameObject.Find("MAINMENU");
        if (mainMenuObject)
        {
            mainMenuObject.SetActive(false);
        }
        // StartLevel runs as the callback once the world is ready, so the player load below does
        // not come earlier.
        gameManager.world.StartNewGameWithoutSave(StartLevel);
    }

    void AfterSave()
    {
        gameManager.world.MovePlayerToMonument(0);
    }

    void StartLevel()
    {
        gameManager.playerControlUI.SetActive(true);
        gameManager.OptionsButton.SetActive(true);
        gameManager.world.LoadOnlyPLayerFromFile("quick", null);
        StartCoroutine(LevelStartScript());
    }

    IEnumerator LevelStartScript()
    {
        spawnedVehicle = Instantiate(vehicle, gameObject.transform);
        Vector3 spawnPoint = FindShorePoint();
        spawnedVehicle.transform.position = spawnPoint;
        spawnPoint.z += 3;
        // The player and camera are set 3 units along z from the vehicle, so both start beside it.
        gameManager.playerObject.transform.position = spawnPoint;
        gameManager.playerCamera.transform.position = spawnPoint;
        yield return new WaitForSeconds(0.1f);//нужно для того, чтобы загрузочный экран показался
        if (gameManager.unseenUpdatesMap)
        {
            gameManager.unseenUpdatesMap.SeenAll();
        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in objectsToActivate)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in objectsToDeactivate)
        {
            g.SetActive(false);
        }
        // The loading screen is hidden only after the objects have been switched.
        CGameManager.manager.uiLoadingScreen.SetActive(false);
    }

    Vector3 FindShorePoint()
    {
        Vector3 checkPoint = Vector3.zero;
        float x = (float)(CGameManager.manager.world.worldSize / 2) * CGameManager.manager.world.cellSize;
        checkPoint.x = x;
        for (int i = 0; i < CGameManager.manager.world.worldSize; i++)
        {
            checkPoint.z = i * CGameManager.manager.world.cellSize;
            float surfaceValue = CGameManager.manager.world.GetSurfaceColorAt(checkPoint);
            if (surfaceValue > 0)
            {
                return checkPoint;
            }
        }

        return checkPoint;
    }

    public void SaveGameEvent()
    {
        gameManager.world.QuickSaveOnlyPlayer(null);
    }

    public void LeaveLocationEvent()
    {
        // The main island is loaded from the save callback, so player data is written before the
        // scene changes.
        gameManager.world.QuickSaveOnlyPlayer(LoadMainLocation);
    }

    public void LoadMainLocation()
    {
        gameManager.world.LoadMainIsland();
    }

    public void GameOverEvent()
    {
        // Setting id and count to 0 empties each slot in place, and the save below then stores the
        // player with an empty backpack and quickbar.
        foreach(BIItem item in gameManager.playerInventory.inventoryBackpack.Content)
        {
            item.id = 0;
            item.count = 0;
        }
        foreach (BIItem item in gameManager.playerInventory.inventoryQuickbar.Content)
        {
            item.id = 0;
            item.count = 0;
        }
        SaveGameEvent();
    }
}
