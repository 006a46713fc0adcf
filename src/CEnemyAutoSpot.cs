/*
 * Drives the enemy-spotted level of the day-night cycle when this object wakes, after first
 * zeroing spottedEnemies. In spot mode it raises the level once straight away and 22 more times
 * after delay seconds, then turns off scene fog. In despot mode it steps the level down every half
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEnemyAutoSpot : MonoBehaviour {


    public float delay;

    [HideInInspector]
    public CGameManager gameManager;
    public bool despot;

    private int despotter = 5;


    // Use this for initialization
    void Awake ()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        gameManager.dayNightCycle.spottedEnemies = 0;
        if (!despot)
        {
            gameManager.dayNightCycle.EnemySpotted();
            StartCoroutine(DelayCoroutine(delay));
        }
        else
        {
            // Despot mode runs 4 steps, one each half second. spottedEnemies is set to 3, 2, 1 and
            // 0, and each step also starts a downward ramp.
            despotter = 4;
            StartCoroutine(SmoothDespot());
        }
        
    }

    IEnumerator SmoothDespot()
    {
        while (despotter > 0)
        {
            yield return new WaitForSeconds(0.5f);
            despotter--;
            gameManager.dayNightCycle.spottedEnemies = despotter;
            gameManager.dayNightCycle.EnemyDespotted();
        }
    }

    /// <summary>
    /// Each EnemySpotted call starts its own ramp of about one unit. The 22 calls here plus the one
    /// in Awake therefore raise spottedEnemies by about 23 over EnemySpottedUpdateSpeed seconds.
    /// </summary>
    IEnumerator DelayCoroutine(float timer)
    {
        yield return new WaitForSeconds(timer);
        gameManager.dayNightCycle.EnemySpotted();
        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();

        gameManager.dayNightCycle.EnemySpotted();
        RenderSettings.fog = false;
    }

}
