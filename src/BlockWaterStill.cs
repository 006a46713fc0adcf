public class BlockWaterStill : Block
{
    public int maxDecay;

    public BlockWaterStill(BlockType type) : base(type)
    {
    }

    public BlockWaterStill(BlockType type, DiggingType material) : base(type, material)
    {
    }

    /// <summary>
    /// Whether water of level decay may spread into pos: not outside the map or into what stops
    /// it (solid, glass, what entities collide with); lava there turns to stone; still water, or
    /// flowing water at decay or more, is left as it is; anything else is replaced.
    /// </summary>
    public OccupyType IsBlockWaterCanOccupy(Map map, Vector3i pos, int decay)
    {
        if (!map.IsBlockExist(pos.x, pos.y, pos.z)) {
            return OccupyType.Forbid;
        }
        Block target = map.GetBlock(pos.x, pos.y, pos.z);
        if (target.IsSolid22() || target.type == BlockType.Glass || target.blockProperty.isCollideWithEntity) {
            return OccupyType.Forbid;
        }
        if (target.type == BlockType.LavaFlow || target.type == BlockType.LavaStill) {
            return OccupyType.Stone;
        }
        if (target.type == BlockType.WaterStill || target.type == BlockType.Water
            || (target.type == BlockType.WaterFlow && map.GetBlockMetaData(pos.x, pos.y, pos.z) >= decay)) {
            return OccupyType.None;
        }
        return OccupyType.Override;
    }
}
