using UnityEngine;

// вспомогательный класс которые ИИ будут использовать для дропа лута
[System.Serializable]
public class CAILootTable
{
    /// <summary>
    /// Item id to look up. The matching item is filled in at runtime, which is why it is hidden in
    /// the inspector.
    /// </summary>
    public int itemID;
    [HideInInspector] public BIItem item;
    public float dropChance;
}
