public class BlockLavaStill : Block
{
    public int maxDecay;

    public BlockLavaStill(BlockType type) : base(type)
    {
    }

    public BlockLavaStill(BlockType type, DiggingType material) : base(type, material)
    {
    }

    /// <summary>
    /// Whether lava of level decay may spread into pos: not outside the map or into a solid
    /// block; water there turns to stone; still lava, or flowing lava at decay or more, is left as
    /// it is; anything else is replaced.
    /// </summary>
    public OccupyType IsBlockLavaCanOccupy(Map map, Vector3i pos, int decay)
    {
        if (!map.IsBlockExist(pos.x, pos.y, pos.z)) {
            return OccupyType.Forbid;
        }
        Block target = map.GetBlock(pos.x, pos.y, pos.z);
        if (target.IsSolid22()) {
            return OccupyType.Forbid;
        }
        if (target.IsWater()) {
            return OccupyType.Stone;
        }
        if (target.type == BlockType.LavaStill
            || (target.type == BlockType.LavaFlow && map.GetBlockMetaData(pos.x, pos.y, pos.z) >= decay)) {
            return OccupyType.None;
        }
        return OccupyType.Override;
    }
}
