using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, pools and recycles the creatures, within a count per kind.
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    public List<EntityLiving>[] usingEntityTable;

    public EntityLiving Create(AnimalCreateRequest request) { throw new NotImplementedException(); }

    public void AddCreateRequest(AnimalCreateRequest request) { throw new NotImplementedException(); }

    public void AddRecycleRequest(EntityLiving entity) { throw new NotImplementedException(); }

    public void RecycleAllUnused() { throw new NotImplementedException(); }

    public EntityLiving GetTargetEntity(int entityID) { throw new NotImplementedException(); }

    public int GetCurrentCount(AnimalType type) { throw new NotImplementedException(); }

    public int GetMaxCount(AnimalType type) { throw new NotImplementedException(); }

    public void IncreaseMaxCountByMapSize(int mapSizeLevel) { throw new NotImplementedException(); }

    public EntityBoss SpawnBoss(int monsterID, Vector3 position, List<DropoutUnion> dropoutItems, float healthRadio, float damageRadio, float defenseRadio) { throw new NotImplementedException(); }
}
