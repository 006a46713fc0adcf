/*
 * Zombie horde event whose anchor drifts toward a destination and spawns its zombies when the
 * player comes near. A once-per-second coroutine first counts down, showing the number on a
 * marker, and pauses while the player is in a house. After the countdown it measures the player's
 * distance to the anchor or its nearest zombie. Inside spawnDistance, on a non-zero surface, it
 * spawns the horde once. Otherwise the anchor moves; zombies within twice spawnDistance are
 * dragged along, and those within four times are removed so they can respawn later. When every
 * spawned zombie is dead, it reports its id as a kill and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CGameEventZombieHorde : CGameEvent
{
    public List<GameObject> zombiesPrefabs;
    public float spawnDistance;
    public int zombiesCount;
    public int countDown;
    public float hordeSpeed = 0.002f;
    public Vector3 hordeDestination;
    bool spawned = false;
    List<GameObject> spawnedZombies = new List<GameObject>();
    CGameManager gameManager;
    Vector3 shift;
    private void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        // Overrides any inspector value, so every horde heads for the same fixed point.
        hordeDestination = new Vector3(500, 1, 500);
        StartCoroutine(PlayerDistanceCheck());
    }


    IEnumerator PlayerDistanceCheck()
    {
        yield return new WaitForSeconds(1f);

        if (!CGameManager.manager.dayNightCycle.isInHouse)
        {
            if (countDown > 0)
            {
                countDown--;
                GetComponent<CSimpleMarkerPlacer>().SetMarkerText(countDown.ToString());
            }
            else
            {
                // The clear check runs only once zombies exist, so a horde that has not spawned is
                // never treated as defeated.
                if(spawnedZombies.Count > 0)
                {
                    bool zombiesGone = true;
                    for (int i = 0; i < zombiesCount; i++)
                    {
                        // A missing object or one without CAIBase counts as gone; only a live AI
                        // with health above zero keeps the event running.
                        CAIBase zombieAI = spawnedZombies[i] != null ? spawnedZombies[i].GetComponent<CAIBase>() : null;
                        if (zombieAI && zombieAI.parameters.health > 0)
                        {
                            zombiesGone = false;
                            break;
                        }
                    }
                    if (zombiesGone)
                    {
                        gameManager.questDataBase.InformKill(id);
                        // Destroy takes effect at the end of the frame, so the rest of this pass
                        // still runs.
                        Destroy(gameObject);
                    }
                }

                GetComponent<CSimpleMarkerPlacer>().SetMarkerText(string.Empty);
                float distance = Vector3.Distance(gameManager.playerObject.transform.position, transform.position);

                // Once the horde is out, the distance is the smaller of the distance to the anchor
                // and the distance to the nearest live zombie, so a zombie chasing the player
                // keeps the horde "near".
                if(spawnedZombies.Count >= zombiesCount)
                {
                    for (int i = zombiesCount-1; i >= 0; i--)
                    {
                        if(spawnedZombies[i] != null)
                        {
                            float zombieDistance = Vector3.Distance(gameManager.playerObject.transform.position, spawnedZombies[i].transform.position);
                            if (distance > zombieDistance)
                            {
                                distance = zombieDistance;
                            }
                        }
                    }
                }

                // The spawned flag makes sure the horde is made once, until the far branch below
                // clears it.
                if (distance < spawnDistance && CGameManager.manager.world.GetSurfaceColorAt(transform.position) != 0 )
                {
                    if (!spawned)
                    {
                        for (int i = 0; i < zombiesCount; i++)
                        {
                            // Int Random.Range excludes the upper bound, so passing the count lets
                            // any prefab in the list be chosen.
                            GameObject zombie = Instantiate(zombiesPrefabs[Random.Range(0, zombiesPrefabs.Count)]);
                            // Each zombie is placed within ±3 units of the anchor on x and z and
                            // faces the destination.
                            zombie.transform.position = transform.position + new Vector3(Random.Range(-3f, 3f), 0f , Random.Range(-3f, 3f));
                            zombie.transform.LookAt(hordeDestination);
                            gameManager.dayNightCycle.EnemySpotted();
                            spawnedZombies.Add(zombie);
                            CAIZombie zombieAI = zombie.GetComponent<CAIZombie>();
                            if (zombieAI)
                            {
                                zombieAI.ForceTarget(gameManager.playerObject);
                                zombieAI.neverLooseTarget = true;
                            }
                        }
                        gameManager.world.UpdateNavigation(1.5f);
                        spawned = true;
                    }

                }
                else
                {
                    // shift ends as old position minus new, so subtracting it from a zombie moves
                    // it by the same step as the anchor.
                    shift = transform.position;
                    // Moves a fixed fraction of the remaining distance each second: with 0.002 and
                    // 1000 units left, the anchor moves 2 units.
                    transform.position = Vector3.Lerp(transform.position, hordeDestination, hordeSpeed);
                    shift -= transform.position;
                    if (spawnedZombies.Count == zombiesCount && distance < spawnDistance * 2)
                    {
                        for (int i = zombiesCount - 1; i >= 0; i--)
                        {
                            if (spawnedZombies[i] != null)
                            {
                                UnityEngine.AI.NavMeshAgent navMesh = spawnedZombies[i].GetComponent<UnityEngine.AI.NavMeshAgent>();
                                CAIBase zombieAI = spawnedZombies[i].GetComponent<CAIBase>();
                                // Dead zombies are destroyed and their slot set to null, but the
                                // list keeps its length so indexing by zombiesCount stays valid.
                                if (zombieAI != null && zombieAI.parameters.health <= 0)
                                {
                                    Destroy(spawnedZombies[i].gameObject);
                                    spawnedZombies[i] = null;
                                }
                                if (navMesh != null)
                                {
                                    // The agent is turned off so it does not fight the direct
                                    // transform moves below.
                                    navMesh.enabled = false;
                                }
                                if (spawnedZombies[i] != null)
                                {
                                    spawnedZombies[i].transform.position -= shift;
                                }
                            }
                        }
                    }
                    else if (spawnedZombies.Count == zombiesCount && distance < spawnDistance * 4)
                    {
                        // Live zombies are destroyed and null slots are subtracted, so for example
                        // 5 slots with 2 nulls leave zombiesCount at 3, and the next spawn makes
                        // only the survivors.
                        int zombiesCountToDespawn = zombiesCount;
                        for (int i = zombiesCount - 1; i >= 0; i--)
                        {
                            if (spawnedZombies[i] != null)
                            {
                                Destroy(spawnedZombies[i].gameObject);
                            }
                            else
                            {
                                zombiesCountToDespawn--;
                            }
                        }
                        zombiesCount = zombiesCountToDespawn;
                        // Clearing the list and resetting spawned lets the horde spawn again when
                        // the player comes back within spawnDistance.
                        spawnedZombies.Clear();
                        spawned = false;
                    }
                }


            }
        }
        StartCoroutine(PlayerDistanceCheck());
    }
}
