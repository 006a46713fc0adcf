/// <summary>
/// Tall grass: dug, it gives no grass but up to six wheat seeds (item 12, the wheat block).
/// </summary>
public class BlockGrass : Block
{
    public BlockGrass(BlockType type) : base(type)
    {
    }

    public override int GetDropItem(int metaData)
    {
        return (int)BlockType.Wheat;
    }

    public override int GetDropCount(int metaData)
    {
        return RandomDropCount(0, 6);
    }
}
