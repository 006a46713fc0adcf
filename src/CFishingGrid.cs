/*
 * Fishing grid that acts as a chest container and now and then drops one fish into its own item
 * container. Each pass rolls a 1-in-spawnChance chance; a hit doubles the next wait, and a miss
 * resets it to fishSpawnRate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFishingGrid : CChestContainer
{
    public ParticleSystem fishEffect;
    public int fishItemId;
    BIItem fish = new BIItem();
    public float fishSpawnRate = 5f;
    public int spawnChance = 1;

    public override void AfterAwake()
    {
        // The fish template is copied once from the item collection and reused for every catch.
        fish.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(fishItemId));
    }

    private void OnEnable()
    {
        // Stops any earlier cycle, so re-enabling leaves only one spawn chain, which starts at the
        // base rate.
        StopAllCoroutines();
        StartCoroutine(FishSpawn(fishSpawnRate));
    }

    IEnumerator FishSpawn(float timer)
    {
        yield return new WaitForSeconds(timer);
        // Random.Range(0, spawnChance) takes 0..spawnChance-1, so with the default of 1 every pass
        // succeeds.
        if(Random.Range(0,spawnChance) == 0)
        {
            fish.count = 1;
            itemContainer.PutItem(fish, false);
            fishEffect.Play();
            // Waits grow after each catch: with a rate of 5 they run 5, 10, 20, 40 seconds, until
            // a miss resets them.
            StartCoroutine(FishSpawn(timer*2));
        }
        else
        {
            StartCoroutine(FishSpawn(fishSpawnRate));
        }

    }
}
