/*
 * One entry of the item catalogue read from JSON: identity, stacking, display texts, asset paths,
 * consumable amounts, tool damage and durability, category, and crafting ingredients with their
 * recipe and tech kinds.
 */
using System;

/// <summary>
/// One item of the JSON catalogue; sprite and prefabs are Resources paths.
/// </summary>
[Serializable]
public class JItemData
{
    public int id;
    public int idCraft;
    public string name;
    public int count;
    public int stackMaxSize;
    public string cellSprite;
    public string localizedName;
    public string localizedDescription;
    public string worldRepresentationPrefab;
    public string handsRepresentationPrefab;
    public float healAmount;
    public float foodAmount;
    public float waterAmount;
    public float durability;
    public float damageGathering;
    public float damageFight;
    public EBIItemType itemType;
    public EBIItemGatheringGroup itemGatheringGroup;
    public BIItemIngridient[] craftingIngridients;
    public EBIItemType recipeType;
    public EBIItemTechType techType;
    public string buildingRepresentationPrefab;
    public string craftRepresentationPrefab;
}
