/*
 * Spawns and removes roaming enemies around the player at night. Awake caches the game manager and
 * starts a self-restarting coroutine that wakes every four seconds. Each pass may spawn one enemy,
 * but only at night, away from light, outside a house and when the raft lock is off; otherwise it
 * only removes enemies. SpawnEnemy and DespawnEnemies share the enemies list, which caps live
 * spawns and holds what may later be removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEnemySpawner : MonoBehaviour
{
    CGameManager gameManager;
    public GameObject enemyToSpawn;
    /// <summary>
    /// Built once and reused for every cycle, so no new wait object is made each pass.
    /// </summary>
    WaitForSeconds longWait = new WaitForSeconds(4f);
    List<GameObject> enemies = new List<GameObject>();
    private void Awake()
    {
        GameObject gameManagerObject = GameObject.Find("GAMEMANAGER");
        if (gameManagerObject)
        {
            // If no object named GAMEMANAGER exists this stays null, yet the coroutine below is
            // still started.
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        }

        StartCoroutine(CheckIfNeedSpawnAnythingCycle());
    }

    IEnumerator CheckIfNeedSpawnAnythingCycle()
    {
        yield return longWait;
        if (gameManager.dayNightCycle)
        {
            if (gameManager.dayNightCycle.IsNight() && !gameManager.dayNightCycle.lightNearby && !gameManager.dayNightCycle.isInHouse && !gameManager.playerInteraction.raftLock)
            {
                SpawnEnemy();
                DespawnEnemies(false);
            }
            else
            {
                DespawnEnemies(false);
            }

        }
        // A new coroutine is started after each pass, so the cycle runs for as long as the
        // component is active.
        StartCoroutine(CheckIfNeedSpawnAnythingCycle());
    }

    void SpawnEnemy()
    {
        // Spawns only while fewer than four tracked enemies exist; the int roll takes -20..19, and
        // 6..19 passes, which is 14 of 40 values, a 35% chance.
        if(enemies.Count<4 && Random.Range(-20,20)>5)
        {
            // The roll takes -20..14 and 6..14 passes, which is 9 of 35 values, about 26%, so only
            // some spawns show the spoken hint.
            if (Random.Range(-20, 15) > 5)
            {
                gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("КАЖЕТСЯ Я ЧТО ТО СЛЫШАЛ"), false);
            }
            GameObject enemy = Instantiate(enemyToSpawn, transform);
            enemies.Add(enemy);
            // Integer x and z draws are normalized and scaled by 20, so the enemy appears 20 units
            // from the player in a random horizontal direction.
            Vector3 randomDirection = new Vector3(Random.Range(-20, 20), 0, Random.Range(-20, 20));
            randomDirection.Normalize();
            enemy.transform.position = gameManager.playerObjectTransform.position + randomDirection * 20;
            CAIZombie enemyAI = enemy.GetComponent<CAIZombie>();
            if (enemyAI)
            {
                // Records the actual spawn point as the AI's enable position, then has it chase
                // the player already alarmed.
                enemyAI.onEnablePosition = enemy.transform.position;
                enemyAI.ForceTarget(gameManager.playerObject);
                enemyAI.isAlarmed = true;
                gameManager.dayNightCycle.EnemySpotted();

            }
        }
    }

    void DespawnEnemies(bool forced)
    {
        if(enemies.Count == 0)
        {
            return;
        }
        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = enemies.Count-1; i >= 0; i--)
        {
            // A spawned zombie that destroyed itself after its death leaves the list too.
            if (forced || !enemies[i] || Vector3.Distance(enemies[i].transform.position, gameManager.playerObjectTransform.position) > 100)
            {
                Destroy(enemies[i]);
                enemies.RemoveAt(i);
            }
        }
    }
}
