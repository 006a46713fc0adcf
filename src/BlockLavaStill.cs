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
    /// Digging beside still lava from any direction but Up leaves still lava in the dug space, as
    /// the sea's water does; flowing lava leaves nothing.
    /// </summary>
    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        if (type == BlockType.LavaStill && direction != BlockFromDirection.Up) {
            return DiggingConvertType.LavaStill;
        }
        return DiggingConvertType.None;
    }

    public override bool NeedUpdate()
    {
        return true;
    }

    /// <summary>
    /// Still lava is the source that flowing lava counts, as still water is: it falls into the
    /// block below as flowing lava at maxDecay and, where it cannot fall, spreads flowing lava at
    /// maxDecay to its four sides, as far as IsBlockLavaCanOccupy lets it (water there turns to
    /// stone).
    /// </summary>
    public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
        Map map = world.cytarenVib_Map;
        Vector3i pos = new Vector3i((chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z);
        OccupyType down = IsBlockLavaCanOccupy(map, pos + Vector3i.Down, maxDecay);
        if (down != OccupyType.Forbid) {
            Occupy(world, pos + Vector3i.Down, down);
            return;
        }
        for (int i = 2; i < directions.Length; i++) {
            Occupy(world, pos + directions[i], IsBlockLavaCanOccupy(map, pos + directions[i], maxDecay));
        }
    }

    private void Occupy(World world, Vector3i pos, OccupyType occupy)
    {
        Map map = world.cytarenVib_Map;
        if (occupy == OccupyType.Override) {
            map.SetBlockType(pos.x, pos.y, pos.z, BlockType.LavaFlow);
            map.SetBlockMetaData(pos.x, pos.y, pos.z, maxDecay);
        }
        else if (occupy == OccupyType.Stone) {
            map.SetBlockType(pos.x, pos.y, pos.z, BlockType.Stone);
        }
        else {
            return;
        }
        map.GetChunk(pos.x >> 4, pos.z >> 4).markedUpdate = true;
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
        if (target.IsSolid()) {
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
