/*
 * Holds a base list and a current list of game events and caches the game manager; its Update does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameEventManager : MonoBehaviour
{
    CGameManager gameManager;
    public List<CGameEvent> gameEventsBase = new List<CGameEvent>();
    public List<CGameEvent> gameEventsCurrent = new List<CGameEvent>();

    private void Awake()
    {
        // Requires a scene object named GAMEMANAGER that carries a CGameManager.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    private void Update()
    {

    }
}
