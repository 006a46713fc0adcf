/*
 * Furnace built on the campfire that turns input items into outputs. AfterAwake builds item
 * templates for each cook pair. Cook converts on demand with a smoke effect. OnEnable replays the
 * fuel burns and cook events that would have happened while the object was disabled, using
 * parameters.time as the last activity time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFurnace : CCampFire
{
    public float cookTimer = 0;
    public float cookTime = 10;
    public ParticleSystem particlesSmoke;
    public override void AfterAwake()
    {
        // Each pair gets fresh BIItem instances filled from the item collection, with counts taken
        // from the inspector counts rather than from the collection.
        foreach (CFurnaceCookPair cookPair in cookPairs)
        {
            cookPair.itemFrom = new BIItem();
            cookPair.itemFrom.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(cookPair.itemFromID));
            cookPair.itemFrom.count = cookPair.itemFromCOUNT;
            cookPair.itemTo = new BIItem();
            cookPair.itemTo.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(cookPair.itemToID));
            cookPair.itemTo.count = cookPair.itemToCOUNT;
        }
    }

    public List<CFurnaceCookPair> cookPairs;
    private void OnDisable()
    {
        UpdateParametersContainer();
    }

    private void OnEnable()
    {
        // The number of missed burns is the elapsed time divided by fuelBurnTimer, rounded; for
        // example, 26 seconds over a 10 second timer rounds 2.6 to 3 burns.
        int fuelBurnCircle = Mathf.RoundToInt((Time.time - parameters.time) / fuelBurnTimer);
        for (int i = 0; i < fuelBurnCircle; i++)
        {
            BurnFuel();
        }
        // The count is worked out before the loop, so CookEvent resetting parameters.time inside
        // it does not change how many catch-up cooks run.
        int coolCircle = Mathf.RoundToInt((Time.time - parameters.time) / cookTime);
        for (int i = 0; i < coolCircle; i++)
        {
            CookEvent();
        }
        AfterEnable();
    }

    public override void Cook()
    {
        if (burned)
        {
            return;
        }
        // Only the on-demand path passes true, so catch-up cooks in OnEnable make no smoke.
        CookEvent(true);
    }

    void CookEvent(bool needEffect = false)
    {
        foreach (CFurnaceCookPair cookPair in cookPairs)
        {
            // Every pair whose input is present converts once per event, so one event can cook
            // several different pairs.
            if (itemContainer.CheckIfHasItem(cookPair.itemFrom))
            {
                parameters.time = Time.time;
                // New copies are handed to the container, so the templates in cookPairs are never
                // passed to it.
                BIItem takingItem = new BIItem();
                BIItem puttingItem = new BIItem();
                takingItem.CopyValuesFrom(cookPair.itemFrom);
                puttingItem.CopyValuesFrom(cookPair.itemTo);
                itemContainer.TakeItem(takingItem, 0);
                itemContainer.PutItem(puttingItem, false);
                if (needEffect)
                {
                    // A random seed each time makes the smoke look different on each cook.
                    particlesSmoke.randomSeed = (uint)Random.Range(0, 10000);
                    particlesSmoke.Play();
                }
            }
        }
    }
}
