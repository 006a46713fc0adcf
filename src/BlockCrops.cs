/// <summary>
/// Wheat and sugarbeet sown on farmland: metadata 0 to 4 are the growth stages, 4 ripe. Each
/// random tick on farmland may grow a stage, more often when the farmland is wet.
/// </summary>
public class BlockCrops : Block
{
    public const int RIPE_STAGE = 4;

    public BlockCrops(BlockType type) : base(type)
    {
    }

    public BlockCrops(BlockType type, DiggingType material) : base(type, material)
    {
    }

    public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
    {
        return direction == BlockFromDirection.Down && attachBlock.type == BlockType.FarmLand;
    }

    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        if (direction == BlockFromDirection.Down) {
            return DiggingConvertType.Air;
        }
        return DiggingConvertType.None;
    }

    /// <summary>
    /// Ripe crops give their harvest, unripe ones the seed back.
    /// </summary>
    public override int GetDropItem(int metaData)
    {
        if (metaData < RIPE_STAGE) {
            return blockID;
        }
        return type == BlockType.Wheat ? Item.ripeWheat.id : Item.ripeSugarbeet.id;
    }

    /// <summary>
    /// A ripe crop gives one to four of its harvest.
    /// </summary>
    public override int GetDropCount(int metaData)
    {
        return metaData < RIPE_STAGE ? 1 : RandomDropCount(1, 4);
    }

    public override bool NeedRandomUpdate()
    {
        return true;
    }

    /// <summary>
    /// One stage in two ticks on wet farmland (metadata 1), one in four on dry.
    /// </summary>
    public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
        int stage = chunk.GetBlockMetaData(x, y, z);
        if (stage >= RIPE_STAGE || y == 0 || chunk.GetBlockType(x, y - 1, z) != BlockType.FarmLand) {
            return;
        }
        int chance = chunk.GetBlockMetaData(x, y - 1, z) == 1 ? 2 : 4;
        if (world.worldRandom.Next(chance) == 0) {
            chunk.SetBlockMetaData(x, y, z, stage + 1);
            chunk.markedUpdate = true;
        }
    }
}
