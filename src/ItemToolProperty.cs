/// <summary>
/// A tool, weapon or armour piece: its kind, defense and material.
/// </summary>
public class ItemToolProperty : ItemCommonProperty
{
    public ToolType toolType;
    public int defense;
    public ItemMaterial itemMaterial;
    /// <summary>
    /// Uses a new one has (0: it does not wear); the item table sets it.
    /// </summary>
    public int maxDurability;

    public ItemToolProperty(ItemType itemType, ToolType toolType, int defense, ItemMaterial itemMaterial) : base(itemType, false)
    {
        this.toolType = toolType;
        this.defense = defense;
        this.itemMaterial = itemMaterial;
    }
}
