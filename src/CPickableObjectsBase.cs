/*
 * Holds the weapon, food and resource item lists, looks items up by name and fills in missing
 * sprites with a default at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPickableObjectsBase : MonoBehaviour
{
    public Sprite defaultItemSprite;

    public List<CInventoryItem> weapons = new List<CInventoryItem>();
    public List<CInventoryItem> food = new List<CInventoryItem>();
    public List<CInventoryItem> resources = new List<CInventoryItem>();

    /// <summary>
    /// Searches weapons, then food, then resources and returns the first exact name match, or null
    /// when none matches; a name present in several lists resolves to the earliest list.
    /// </summary>
    public CInventoryItem GetItemByName(string name)
    {
        foreach(CInventoryItem item in weapons)
        {
            if (item.itemName.Equals(name)) return item;
        }

        foreach (CInventoryItem item in food)
        {
            if (item.itemName.Equals(name)) return item;
        }

        foreach (CInventoryItem item in resources)
        {
            if (item.itemName.Equals(name)) return item;
        }

        return null;
    }


    void Start()
    {
        // Only items present at start get the default sprite.
        foreach(CInventoryItem itm in weapons)
        {
            if (itm.sprite == null) itm.sprite = defaultItemSprite;
        }
        foreach (CInventoryItem itm in food)
        {
            if (itm.sprite == null) itm.sprite = defaultItemSprite;
        }
        foreach (CInventoryItem itm in resources)
        {
            if (itm.sprite == null) itm.sprite = defaultItemSprite;
        }
    }

    void Update()
    {
        
    }

}
