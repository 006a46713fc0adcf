using UnityEngine;

public enum EInventoryItemType
{
    Nothing,
    FoodItem,
    Resource,//swappable resource
    Misc,
    Tool,
    NPCFood,
}
public enum EInventoryItemGatheringType
{
    Axe,
    Pickaxe,
    Shovel,
    None
}
/*
 * самый базовый тип предтета в инвентаре игрока - значение предмета
 * у этих предметов нет особых свойств (оружия, инструмента, еды)
 * самый базовый и обобщщённы тип
 */
[System.Serializable]
public class CInventoryItem
{
    public EInventoryItemType itemType;
    public EInventoryItemGatheringType itemGatheringType;

    public Sprite sprite;
    public GameObject prefabHands;
    public GameObject prefabWorld;

    public string itemName = "default";

    public int id = 0;
    public int itemCount = 1;
    public int maxStackSize = 1;

    public float damageGathering = 1.0f;
    public float damageFight = 1.0f;

    public string itemNameDescription = string.Empty;
    public string itemDescription = string.Empty;
    public CInventoryItem()
    {

    }


    /// <summary>
    /// Creates a copy of the given item, including its gathering type.
    /// </summary>
    public CInventoryItem(CInventoryItem item)
    {
        itemName = item.itemName;
        itemCount = item.itemCount;
        maxStackSize = item.maxStackSize;
        itemType = item.itemType;
        itemGatheringType = item.itemGatheringType;
        sprite = item.sprite;
        id = item.id;
        damageGathering = item.damageGathering;
        damageFight = item.damageFight;
        // Null prefabs are not copied, so the fields keep their defaults.
        if (item.prefabHands != null)
        {
            prefabHands = item.prefabHands;
        }
        if (item.prefabWorld != null)
        {
            prefabWorld = item.prefabWorld;
        }

        itemNameDescription = item.itemNameDescription;
        itemDescription = item.itemDescription;
    }
}
