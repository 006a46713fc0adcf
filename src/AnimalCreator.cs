using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, pools and recycles the creatures, within a count per kind.
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    // How many of each kind may live at once before the map size adds to it.
    private const int BASE_MAX_COUNT = 3;
    // By day an animal is tried this often, in seconds, between these distances from the player.
    private const float DAY_SPAWN_INTERVAL = 5f;
    private const int DAY_SPAWN_MIN_DISTANCE = 8;
    private const int DAY_SPAWN_MAX_DISTANCE = 32;

    public List<EntityLiving>[] usingEntityTable;

    // Recycled creatures by kind, ready to be taken again.
    private List<EntityLiving>[] storedEntityTable;
    // The prefab of each kind, from the entity list (the first one that is not a boss).
    private EntityLiving[] prefabTable;
    private int[] maxCountTable;
    private Queue<AnimalCreateRequest> createRequest;
    private Queue<EntityLiving> recycleRequest;
    private Regulator daySpawnRegulator;

    new protected void Awake()
    {
        base.Awake();
        int count = (int)AnimalType.NULL_END;
        usingEntityTable = new List<EntityLiving>[count];
        storedEntityTable = new List<EntityLiving>[count];
        maxCountTable = new int[count];
        for (int i = 0; i < count; i++)
        {
            usingEntityTable[i] = new List<EntityLiving>();
            storedEntityTable[i] = new List<EntityLiving>();
            maxCountTable[i] = BASE_MAX_COUNT;
        }
        createRequest = new Queue<AnimalCreateRequest>();
        recycleRequest = new Queue<EntityLiving>();
        daySpawnRegulator = new Regulator(DAY_SPAWN_INTERVAL);
    }

    public EntityLiving GetPrefab(AnimalType type)
    {
        if (prefabTable == null)
        {
            prefabTable = new EntityLiving[(int)AnimalType.NULL_END];
            Entity[] entities = MonoInstance<cytarenClass_EsseFactory>.instance.cytarenVib_Esse_List;
            for (int i = 0; i < entities.Length; i++)
            {
                EntityLiving living = entities[i] as EntityLiving;
                if (living != null && !living.IsBoss() && prefabTable[(int)living.animalType] == null)
                {
                    prefabTable[(int)living.animalType] = living;
                }
            }
        }
        return prefabTable[(int)type];
    }

    /// <summary>
    /// A creature of the request's kind at its place (a saved one's moved from the axis it was saved
    /// with onto the world's), taken from the pool or made from its prefab, with the health, time,
    /// taming and buff the request brings.
    /// </summary>
    public EntityLiving Create(AnimalCreateRequest request)
    {
        int index = (int)request.animalType;
        EntityLiving entity;
        if (storedEntityTable[index].Count > 0)
        {
            entity = storedEntityTable[index][0];
            storedEntityTable[index].RemoveAt(0);
        }
        else
        {
            entity = Instantiate(GetPrefab(request.animalType).gameObject).GetComponent<EntityLiving>();
            entity.transform.parent = transform;
        }
        entity.transform.position = request.checkAxis ? request.position + (Vector3)(request.centerAxis - MonoInstance<World>.instance.centerAxis) : request.position;
        entity.transform.rotation = request.rotation;
        entity.gameObject.SetActive(true);
        entity.Reset();
        entity.isTamed = false;
        if (entity.saddle != null)
        {
            entity.saddle.enabled = false;
        }
        entity.SetHealth(request.health);
        entity.lastTimeTick = request.timeTick;
        if (request.isRidable)
        {
            entity.SetTamingState(request.favorability, request.tamingProbability);
        }
        if (request.buffType != BuffType.None)
        {
            entity.buffController.Reset(request.buffType, request.buffLevel, request.buffPassedTime);
        }
        usingEntityTable[index].Add(entity);
        return entity;
    }

    /// <summary>
    /// May come from another thread: the request is made in the next Update.
    /// </summary>
    public void AddCreateRequest(AnimalCreateRequest request)
    {
        lock (createRequest)
        {
            createRequest.Enqueue(request);
        }
    }

    public void AddRecycleRequest(EntityLiving entity)
    {
        lock (recycleRequest)
        {
            recycleRequest.Enqueue(entity);
        }
    }

    private void Recycle(EntityLiving entity)
    {
        int index = (int)entity.animalType;
        if (!usingEntityTable[index].Remove(entity))
        {
            return;
        }
        // A fire still burning on it goes out with it.
        entity.buffController.ResetAllEffect();
        entity.gameObject.SetActive(false);
        if (!entity.IsBoss())
        {
            storedEntityTable[index].Add(entity);
        }
    }

    /// <summary>
    /// Every creature goes back to the pool, as when the whole world is made again.
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = 0; i < usingEntityTable.Length; i++)
        {
            for (int j = usingEntityTable[i].Count - 1; j >= 0; j--)
            {
                if (!usingEntityTable[i][j].isRiding)
                {
                    Recycle(usingEntityTable[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// The first creature about with this entity id, or null.
    /// </summary>
    public EntityLiving GetTargetEntity(int entityID)
    {
        for (int i = 0; i < usingEntityTable.Length; i++)
        {
            for (int j = 0; j < usingEntityTable[i].Count; j++)
            {
                if (usingEntityTable[i][j].entityID == entityID)
                {
                    return usingEntityTable[i][j];
                }
            }
        }
        return null;
    }

    public int GetCurrentCount(AnimalType type)
    {
        return usingEntityTable[(int)type].Count;
    }

    /// <summary>
    /// 0 for a kind with no prefab: it is never asked for.
    /// </summary>
    public int GetMaxCount(AnimalType type)
    {
        if (GetPrefab(type) == null)
        {
            return 0;
        }
        return maxCountTable[(int)type];
    }

    /// <summary>
    /// A bigger map holds more creatures: one more of each kind per map size level.
    /// </summary>
    public void IncreaseMaxCountByMapSize(int mapSizeLevel)
    {
        for (int i = 0; i < maxCountTable.Length; i++)
        {
            maxCountTable[i] = BASE_MAX_COUNT + mapSizeLevel;
        }
    }

    /// <summary>
    /// The dungeon's boss (entity monsterID of the list) at position, its health, damage and
    /// defence scaled from its prefab's, with the dungeon's drops.
    /// </summary>
    public EntityBoss SpawnBoss(int monsterID, Vector3 position, List<DropoutUnion> dropoutItems, float healthRadio, float damageRadio, float defenseRadio)
    {
        EntityBoss prefab = (EntityBoss)MonoInstance<cytarenClass_EsseFactory>.instance.GetEntityByID(monsterID);
        EntityBoss boss = Instantiate(prefab.gameObject).GetComponent<EntityBoss>();
        boss.transform.parent = transform;
        boss.transform.position = position;
        boss.transform.rotation = Quaternion.identity;
        boss.gameObject.SetActive(true);
        boss.maxHealth = Mathf.RoundToInt(prefab.maxHealth * healthRadio);
        boss.damage = prefab.damage * damageRadio;
        boss.defense = prefab.defense * defenseRadio;
        boss.dropoutItems = dropoutItems;
        boss.Reset();
        usingEntityTable[(int)boss.animalType].Add(boss);
        return boss;
    }

    /// <summary>
    /// Recycles first, so creatures freed this frame serve this frame's requests; then creatures
    /// far from the player go back to the pool, the others mark the chunk they stand in (its next
    /// save holds them, and the one they left is saved without them), and by day an animal may come
    /// out on the grass.
    /// </summary>
    private void Update()
    {
        lock (recycleRequest)
        {
            while (recycleRequest.Count > 0)
            {
                Recycle(recycleRequest.Dequeue());
            }
        }
        lock (createRequest)
        {
            while (createRequest.Count > 0)
            {
                Create(createRequest.Dequeue());
            }
        }

        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded || world.isTutorial || world.isInBossStage)
        {
            return;
        }
        for (int i = 0; i < usingEntityTable.Length; i++)
        {
            for (int j = usingEntityTable[i].Count - 1; j >= 0; j--)
            {
                EntityLiving entity = usingEntityTable[i][j];
                if (!entity.isTamed && !entity.isRiding && !entity.IsBoss() && entity.IsAwayFromPlayer())
                {
                    Recycle(entity);
                }
                else
                {
                    entity.ResetSavedChunk();
                }
            }
        }
        if (daySpawnRegulator.IsReady(Time.deltaTime) && !MonoInstance<DayNightCycleController>.instance.IsAtNight())
        {
            SpawnAnimal(world);
        }
    }

    /// <summary>
    /// An animal kind below its count, on a grass top around the player.
    /// </summary>
    private void SpawnAnimal(World world)
    {
        List<EntityLiving> kinds = new List<EntityLiving>();
        for (int i = 0; i < (int)AnimalType.NULL_END; i++)
        {
            EntityLiving prefab = GetPrefab((AnimalType)i);
            if (prefab != null && !prefab.isDarkMonster && prefab.animalType != AnimalType.dragon && GetCurrentCount(prefab.animalType) < GetMaxCount(prefab.animalType))
            {
                kinds.Add(prefab);
            }
        }
        if (kinds.Count == 0)
        {
            return;
        }
        EntityLiving kind = kinds[world.worldRandom.Next(kinds.Count)];
        float angle = (float)(world.worldRandom.NextDouble() * Mathf.PI * 2);
        int distance = world.worldRandom.Next(DAY_SPAWN_MIN_DISTANCE, DAY_SPAWN_MAX_DISTANCE + 1);
        Vector3 playerPos = world.cytarenVib_Man.pos;
        int x = MathHelper.FastFloor(playerPos.x + Mathf.Cos(angle) * distance) + world.centerAxis.x;
        int z = MathHelper.FastFloor(playerPos.z + Mathf.Sin(angle) * distance) + world.centerAxis.z;
        int y = world.cytarenVib_Map.GetPrecipitationHeight(x, z);
        if (y <= 0 || y >= world.cytarenVib_Map.maxHeight - 2 || world.cytarenVib_Map.GetBlockType(x, y - 1, z) != BlockType.GrassLand)
        {
            return;
        }
        Vector3 position = new Vector3(x + 0.5f - world.centerAxis.x, y, z + 0.5f - world.centerAxis.z);
        AddCreateRequest(new AnimalCreateRequest(kind.animalType, position, Quaternion.Euler(0, world.worldRandom.Next(360), 0), kind.maxHealth));
    }
}
