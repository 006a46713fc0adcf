/*
 * Models a harvestable world resource that is worn down in chunks. TakeDamage subtracts each hit
 * from the current chunk, and every emptied chunk costs one point of parameters.health, with
 * leftover damage carried into the next chunk. Depending on spawnResourceOnlyAfterFullDeath,
 * pickups drop once per chunk through SpawnResource, or once at depletion through
 * SpawnLootTableResource. At zero health the full model is swapped for the harvested one, and if
 * canRegrow is set, Grow later restores health and scales the model back in. OnDisable stamps the
 * time, so OnEnable can resume regrowth with the time spent disabled counted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.GlobalComponent;

#pragma warning disable 0109

public class CGatherableObject : CWorldObjectBase
{
    [Header("Параметры добычи ресурса:")] public BIItemCollection itemsCollection;
    /// <summary>
    /// Damage needed to empty one chunk; each emptied chunk takes one point off parameters.health.
    /// </summary>
    public float resourceChunkHealth = 10.0f;
    public EInventoryItemGatheringType toolType;

    public List<CGatherableObjectLoot> lootTable = new List<CGatherableObjectLoot>();

    public int resourceId;

    public int resourceAmount;
    /// <summary>
    /// When false, one resource pickup drops per chunk; when true, nothing drops until health
    /// reaches zero, and then the loot table is rolled once.
    /// </summary>
    public bool spawnResourceOnlyAfterFullDeath = false;
    public float spawnRange = 1f;

    public EBIItemGatheringGroup toolNeeded = EBIItemGatheringGroup.Everything;

    private BIItem itemToSpawn;
    private float currentChunkHealth = 0f;

    public GameObject objectForShake;

    public GameObject objectFullState;
    public GameObject objectHarvestedState;

    public bool canRegrow = true;
    [Header("Параметры спавна объекта на карте:")] public float cellSpawnType = 0.25f;
    public int spawnChance = 10;

    public float regrowTimer = 10.0f;

    private Vector3 savedPos;

    private float shakeTimer;
    [FMODUnity.EventRef] public string FMODEvent_gathering_wrong_sound;
    private FMOD.Studio.EventInstance FMODEventInstance_gathering_wrong_sound;
    [FMODUnity.EventRef] public string FMODEvent_gathering_sound;
    private FMOD.Studio.EventInstance FMODEventInstance_gathering_sound;
    [FMODUnity.EventRef] public string FMODEvent_gathered_sound;
    private FMOD.Studio.EventInstance FMODEventInstance_gathered_sound;

    /// <summary>
    /// Health captured in Awake so that Grow can restore it after depletion.
    /// </summary>
    private float maxHealth = 1;


    void Awake()
    {
        savedPos = objectForShake.transform.position;
        currentChunkHealth = resourceChunkHealth;
        // Falls back to the scene object named OBJECTS_COLLECTION when no collection is assigned
        // in the inspector.
        if (itemsCollection == null)
        {
            GameObject go = GameObject.Find("OBJECTS_COLLECTION");

            if (go != null) itemsCollection = go.GetComponent<BIItemCollection>();

            if (itemsCollection == null) Debug.LogError("Items Collection not set for : " + gameObject.name);
        }

        // Each loot entry gets its own BIItem copied from the collection entry, with the entry's
        // count written over it, so SpawnLootTableResource reads prefab, id and count from one
        // place.
        foreach (CGatherableObjectLoot clootitem in lootTable)
        {
            clootitem.itemToSpawn = new BIItem();
            clootitem.itemToSpawn.CopyValuesFrom(itemsCollection.GetItemById(clootitem.id));
            clootitem.itemToSpawn.count = clootitem.count;
        }

        itemToSpawn = itemsCollection.GetItemById(resourceId);


        savedPos = objectForShake.transform.position;
        objectForShake.transform.Rotate(0f, UnityEngine.Random.Range(0f, 360f), 0f, Space.World);

        maxHealth = parameters.health;
        FMODEventInstance_gathered_sound = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_gathered_sound);
        FMODEventInstance_gathering_sound = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_gathering_sound);
        FMODEventInstance_gathering_wrong_sound = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_gathering_wrong_sound);
    }

    public void PlayWrongImpactSound()
    {
        FMODEventInstance_gathering_wrong_sound.start();
        PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Error);
    }
    public void PlayImpactSound()
    {
        FMODEventInstance_gathering_sound.start();
        PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Gathered_sound);
    }

    public void TakeDamage(CDamage damage)
    {
        Debug.Log("Recource damage taken : " + damage.damage + " name : " + gameObject.name+" currentChunkHealth: "+currentChunkHealth+" parameters.health: "+parameters.health);
        // Depleted objects ignore hits entirely, without shaking, until Grow restores health.
        if (parameters.health <= 0) return;

        StartCoroutine(Shake(0.2f));

        if (resourceChunkHealth == 0 || currentChunkHealth == 0) return;

        // Leftover damage carries from chunk to chunk. With a chunk size of 10, a full chunk and
        // 25 damage: 10-25=-15 drops a chunk and carries 15, then 10-15=-5 drops another and
        // carries 5, then 10-5=5 remains and the loop ends.
        int iterations = 0;
        while (damage.damage > 0 && iterations < 100)
        {
            iterations++;
            currentChunkHealth -= damage.damage;
            damage.damage = 0;

            if (currentChunkHealth <= 0)
            {
                damage.damage = Mathf.Abs(currentChunkHealth);
                currentChunkHealth = resourceChunkHealth;


                Debug.Log("resource spawned");
                if (!spawnResourceOnlyAfterFullDeath) SpawnResource();
                parameters.health -= 1;

                if (parameters.health == 0)
                {
                    if (spawnResourceOnlyAfterFullDeath) SpawnLootTableResource();

                    FMODEventInstance_gathered_sound.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Gathered_sound);

                    objectFullState.SetActive(false);

                    objectHarvestedState.transform.localScale = new Vector3(1, 1, 1);
                    objectHarvestedState.SetActive(true);

                    if (canRegrow) StartCoroutine(Grow(0));
                }
            }
        }
    }

    private void SpawnLootTableResource()
    {
        // With an empty loot table, resourceAmount copies of the single resource item are spawned
        // instead.
        if (lootTable.Count == 0)
        {
            for (int i = 0; i < resourceAmount; i++)
            {
                SpawnResource();
            }

            return;
        }

        Vector3 spawnAtPos = objectForShake.transform.position;
        foreach (var lootitem in lootTable)
        {
            // Integer Random.Range excludes the upper bound and gives 0..99, so chance is a
            // percentage: 10 passes about one roll in ten, 0 never passes, and 100 or more always
            // passes.
            if (UnityEngine.Random.Range(0, 100) < lootitem.chance)
            {
                for (int i = 0; i < lootitem.itemToSpawn.count; i++)
                {
                    spawnAtPos = objectForShake.transform.position;
                    // The random direction is normalized and then scaled, so each pickup lands on
                    // a circle of radius spawnRange around the object rather than inside it.
                    Vector3 shiftVec = new Vector3(UnityEngine.Random.Range((float)-spawnRange, (float)spawnRange),0, UnityEngine.Random.Range((float)-spawnRange, (float)spawnRange));
                    shiftVec.Normalize();
                    spawnAtPos += shiftVec * spawnRange;
                    GameObject go = Instantiate(lootitem.itemToSpawn.worldRepresentationPrefab);
                    if (spawnAtPos.y < 1)
                    {
                        spawnAtPos += Vector3.up * 1.5f;
                    }

                    go.transform.position = spawnAtPos;
                    CPickableItem cpi = go.GetComponent<CPickableItem>();
                    if (cpi)
                    {
                        cpi.itemId = lootitem.itemToSpawn.id;
                        // Each pickup carries one unit, so a count of 3 gives three separate
                        // pickups.
                        cpi.itemCount = 1;
                    }
                }
            }
        }
    }

    private void SpawnResource()
    {
        if (itemsCollection == null)
        {
            return;
        }

        Vector3 spawnAtPos = objectForShake.transform.position;
        // The X and Z offsets are random within a square of side 2*spawnRange, and the Y term puts
        // the pickup at a world height of exactly 1.2, whatever the object's own height.
        spawnAtPos += new Vector3(UnityEngine.Random.Range((float)-spawnRange, (float)spawnRange),
            1.2f - objectForShake.transform.position.y, UnityEngine.Random.Range((float)-spawnRange, (float)spawnRange));

        GameObject go = Instantiate(itemToSpawn.worldRepresentationPrefab);
        go.transform.position = spawnAtPos;
        CPickableItem cpi = go.GetComponent<CPickableItem>();
    }


    private IEnumerator Shake(float time)
    {
        savedPos = objectForShake.transform.position;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            // Jitter is horizontal only and at most 0.1 units from savedPos, which is re-read at
            // the start of each shake.
            Vector3 rndshift = UnityEngine.Random.insideUnitSphere * 0.1f;
            rndshift.y = 0f;
            objectForShake.transform.position = savedPos + rndshift;

            yield return new WaitForSeconds(0.02f);
        }

        yield break;
    }

    IEnumerator Grow(float timeAlreadyHappened)
    {
        // Only the remaining part of regrowTimer is waited. With regrowTimer 10 and 4 seconds
        // already elapsed it waits 6, and with 10 or more elapsed it regrows at once.
        if (regrowTimer - timeAlreadyHappened > 0) yield return new WaitForSeconds(regrowTimer - timeAlreadyHappened);

        parameters.health = maxHealth;

        currentChunkHealth = resourceChunkHealth;
        objectFullState.SetActive(true);


        objectFullState.transform.localScale = new Vector3(0, 0, 0);
        Vector3 scalerVec = new Vector3(1, 1, 1);
        float scaler = 0;

        while (scaler < 1.0f)
        {
            // Each step raises the full model's scale and lowers the harvested model's by the same
            // amount, so their scales sum to one while the loop runs.
            scaler += Time.deltaTime * 2.0f;
            if (scaler < 1.0f)
            {
                objectFullState.transform.localScale = scalerVec * scaler;
                objectHarvestedState.transform.localScale = scalerVec * (1.0f - scaler);
                yield return new WaitForSeconds(0.01f);
            }
            else
                objectForShake.transform.localScale = scalerVec;
        }

        objectHarvestedState.SetActive(false);
        yield break;
    }

    public void OnEnable()//resurrection
    {
        float scaler = UnityEngine.Random.Range(-0.15f, 0.15f);
        objectFullState.transform.localScale = new Vector3(1 + scaler, 1 + scaler, 1 + scaler);
        savedPos = objectForShake.transform.position;

        if (parameters.health <= 0)
        {
            objectFullState.SetActive(false);
            objectHarvestedState.SetActive(true);

            // Time.time minus the stamp from OnDisable is the time spent disabled, which counts
            // toward regrowth.
            if (canRegrow) StartCoroutine(Grow(Time.time - parameters.time));
        }
        else
        {
            objectFullState.SetActive(true);
            objectHarvestedState.SetActive(false);
        }
    }

    public void OnDisable()
    {
        StopAllCoroutines();
        // OnEnable reads this stamp to work out how long the object was disabled; stopping
        // coroutines ends any Grow in progress, and OnEnable restarts it.
        parameters.time = Time.time;
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
    }
}
