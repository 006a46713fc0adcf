/*
 * Loot entry holding an item id, a percent chance, a count, and an item copy filled in at Awake.
 */
using UnityEngine;

[System.Serializable]
public class CGatherableObjectLoot
{
    public int id;

    public int chance;

    public int count;
    
    public BIItem itemToSpawn;

    public CGatherableObjectLoot()
    {

    }
}
