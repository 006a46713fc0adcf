using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, pools and recycles the creatures, within a count per kind.
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    // How many of each kind may live at once before the map size adds to it.
    private const int BASE_MAX_COUNT = 3;

    public List<EntityLiving>[] usingEntityTable;
    private int[] maxCounts;

    new void Awake()
    {
        base.Awake();
        usingEntityTable = new List<EntityLiving>[(int)AnimalType.NULL_END];
        maxCounts = new int[(int)AnimalType.NULL_END];
        for (int i = 0; i < usingEntityTable.Length; i++) {
            usingEntityTable[i] = new List<EntityLiving>();
            maxCounts[i] = BASE_MAX_COUNT;
        }
    }

    public EntityLiving Create(AnimalCreateRequest request) { throw new NotImplementedException(); }

    public void AddCreateRequest(AnimalCreateRequest request) { throw new NotImplementedException(); }

    public void AddRecycleRequest(EntityLiving entity) { throw new NotImplementedException(); }

    public void RecycleAllUnused() { throw new NotImplementedException(); }

    public EntityLiving GetTargetEntity(int entityID) { throw new NotImplementedException(); }

    public int GetCurrentCount(AnimalType type)
    {
        return usingEntityTable[(int)type].Count;
    }

    public int GetMaxCount(AnimalType type)
    {
        return maxCounts[(int)type];
    }

    /// <summary>
    /// A bigger map holds more creatures: one more of each kind per render level.
    /// </summary>
    public void IncreaseMaxCountByMapSize(int mapSizeLevel)
    {
        for (int i = 0; i < maxCounts.Length; i++) {
            maxCounts[i] = BASE_MAX_COUNT + mapSizeLevel;
        }
    }

    public EntityBoss SpawnBoss(int monsterID, Vector3 position, List<DropoutUnion> dropoutItems, float healthRadio, float damageRadio, float defenseRadio) { throw new NotImplementedException(); }
}
