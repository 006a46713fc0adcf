/// <summary>
/// An ore in the stone: dug, it gives its ore item (Item.darkIronOre, Item.amethystOre,
/// Item.magicCrystal), the one the recipes, portals and dungeons take.
/// </summary>
public class BlockOre : Block
{
    private int dropItem;

    public BlockOre(BlockType type, Item dropItem) : base(type, DiggingType.Stone)
    {
        this.dropItem = dropItem.id;
    }

    public override int GetDropItem(int metaData)
    {
        return dropItem;
    }
}
