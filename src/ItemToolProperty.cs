/// <summary>
/// A tool, weapon or armour piece: its kind, defense and material.
/// </summary>
public class ItemToolProperty : ItemCommonProperty
{
    public ToolType toolType;
    public int defense;
    public ItemMaterial itemMaterial;

    public ItemToolProperty(ItemType itemType, ToolType toolType, int defense, ItemMaterial itemMaterial) : base(itemType, false)
    {
        this.toolType = toolType;
        this.defense = defense;
        this.itemMaterial = itemMaterial;
    }
}
