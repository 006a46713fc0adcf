/*
 * Bootstraps the main level. Start either begins a new world or loads a save with Save as the
 * callback. Save may move the player to a monument and may autosave before StartLevel. StartLevel
 * turns on the play UI and runs LevelStartScript, which places the vehicle on the shore and
 * switches the listed objects after a delay. LoadGeneratedIsland shows the loading screen,
 * quick-saves, then loads the island scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CGameLevelBase : MonoBehaviour
{
    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;
    CGameManager gameManager;
    CMainMenu mainMenu;
    public GameObject vehicle;
    GameObject spawnedVehicle;
    public GameObject jiaochengbutton;
    public GameObject hlep;
    private void Start()
    {
        GameObject gameManagerObject = GameObject.Find("GAMEMANAGER");
        if (gameManagerObject)
        {
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        }

        mainMenu = null;
        GameObject mainMenuObject = GameObject.Find("MAINMENU");
        if (mainMenuObject)
        {
            mainMenu = mainMenuObject.GetComponent<CMainMenu>();
        }
        // A new game starts only when a main menu exists and asks for no save; with no main menu
        // the save-loading path runs.
        if (mainMenu && !mainMenu.isLoadSaveNeeded)
        {
            gameManager.world.StartNewGame();
        }
        else
        {
            gameManager.world.StartGame(Save);
        }
    }

    public void LoadGeneratedIsland()
    {
        StartCoroutine(LoadGeneratedIslandEnumerated());
    }

    IEnumerator LoadGeneratedIslandEnumerated()
    {
        gameManager.uiLoadingScreen.SetActive(true);
        yield return new WaitForSeconds(0.1f); // ждем отрисовку загрузочного экрана
        // The scene change is passed as the save callback, so it happens only after the quick save
        // completes.
        gameManager.world.QuickSave(LoadIsland);
    }

    public void LoadIsland()
    {
        SceneManager.LoadScene("ChristmasIslandScene");
    }

    void Save()
    {
        // A player within 10 units of the world origin is moved to monument 0.
        if(gameManager.playerObjectTransform.position.magnitude <= 10)
        {
            gameManager.world.MovePlayerToMonument(0);
        }

        if (CMainMenu.Instance && CMainMenu.Instance.isLoadSaveNeeded && CMainMenu.Instance.isAutoSaveNeeded)
        {
            // Both flags are cleared before saving, so this autosave happens once per load.
            CMainMenu.Instance.isLoadSaveNeeded = false;
            CMainMenu.Instance.isAutoSaveNeeded = false;
            gameManager.world.SaveGame(StartLevel);
        }
        else
        {
            StartLevel();
        }
    }

    void StartLevel()
    {
        // When this wy123 flag is false, the two tutorial objects are hidden.
        if(!wy123.shifouguanbijiaocheng)
        {
            jiaochengbutton.SetActive(false);
            hlep.SetActive(false);
        }
        Debug.Log("hahahahha11111111111111111");
        gameManager.OptionsButton.SetActive(true);
        gameManager.playerControlUI.SetActive(true);
        StartCoroutine(LevelStartScript());
    }
    IEnumerator LevelStartScript()
    {
        yield return new WaitForSeconds(0.1f); // ждем отрисовку загрузочного экрана
        spawnedVehicle = Instantiate(vehicle, gameObject.transform);
        Vector3 spawnPoint = FindShorePoint();
        spawnedVehicle.transform.position = spawnPoint;
        spawnPoint.z += 3;
        CGameManager.manager.playerInventory.inventoryQuickbar.UpdateUI();
        if (gameManager.unseenUpdatesMap)
        {
            gameManager.unseenUpdatesMap.SeenAll();
        }
        // The extra second passes before the listed objects are switched on and off.
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in objectsToActivate)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in objectsToDeactivate)
        {
            g.SetActive(false);
        }
        if (CGameManager.manager.dayNightCycle.isInHouse)
        {
            // Re-applies the in-house state after the objects are switched.
            CGameManager.manager.dayNightCycle.MoveInHouse();
        }
    }

    Vector3 FindShorePoint()
    {
        Vector3 checkPoint = Vector3.zero;
        // The column is taken from worldSize / 2 in integer division, so a worldSize of 101 gives
        // column 50, then scales it by cellSize.
        float x = (float)(CGameManager.manager.world.worldSize / 2) * CGameManager.manager.world.cellSize;
        checkPoint.x = x;
        // Steps along z one cell at a time and returns the first point whose surface value is
        // positive; with worldSize 64 and cellSize 2 it checks z = 0, 2, 4 and so on.
        for (int i = 0; i < CGameManager.manager.world.worldSize; i++)
        {
            checkPoint.z = i * CGameManager.manager.world.cellSize;
            float surfaceValue = CGameManager.manager.world.GetSurfaceColorAt(checkPoint);
            if (surfaceValue > 0)
            {
                return checkPoint;
            }
        }

        // If no cell is positive, the last checked point, at z = (worldSize-1) * cellSize, is
        // returned.
        return checkPoint;
    }
}
