public class BlockWaterStill : Block
{
    public int maxDecay;

    public BlockWaterStill(BlockType type) : base(type)
    {
    }

    public BlockWaterStill(BlockType type, DiggingType material) : base(type, material)
    {
    }

    public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        meshGenerator.AddLiquid(chunk, type, x, y, z, blockLight);
    }

    public override int GetDropItem(int metaData)
    {
        return -1;
    }

    /// <summary>
    /// An empty bucket takes still water, as it takes the sea's (BlockWater.OnHit); flowing water
    /// is not taken.
    /// </summary>
    public override bool OnHit(AABB hitAABB)
    {
        if (type != BlockType.WaterStill || MonoInstance<World>.instance.handHolder.currentHoldItemId != Item.emptyBucket.id)
        {
            return false;
        }
        MonoInstance<AudioManager>.instance.PlayBlockWater();
        MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItem(Item.waterBucket.id);
        Vector3i pos = (Vector3i)hitAABB.getPos() + MonoInstance<World>.instance.centerAxis;
        MonoInstance<World>.instance.blockRemover.RemoveBlockAt(pos.x, pos.y, pos.z, false);
        MonoInstance<World>.instance.blockAdder.ChangeCurrentBlockType(BlockType.WaterStill);
        return true;
    }

    public override bool NeedUpdate()
    {
        return true;
    }

    /// <summary>
    /// Still water is the source that flowing water counts: it falls into the block below as
    /// flowing water at maxDecay and, where it cannot fall, spreads flowing water at maxDecay to
    /// its four sides, as far as IsBlockWaterCanOccupy lets it (lava there turns to stone).
    /// </summary>
    public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
        Map map = world.cytarenVib_Map;
        Vector3i pos = new Vector3i((chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z);
        Vector3i below = pos + Vector3i.Down;
        OccupyType down = IsBlockWaterCanOccupy(map, below, maxDecay);
        if (down == OccupyType.Override || down == OccupyType.Stone)
        {
            Occupy(world, below, down);
        }
        else if (down == OccupyType.Forbid || map.GetBlockType(below.x, below.y, below.z) != BlockType.WaterFlow)
        {
            for (int i = 2; i < directions.Length; i++)
            {
                Vector3i side = pos + directions[i];
                Occupy(world, side, IsBlockWaterCanOccupy(map, side, maxDecay));
            }
        }
    }

    private void Occupy(World world, Vector3i pos, OccupyType occupy)
    {
        Map map = world.cytarenVib_Map;
        if (occupy == OccupyType.Override)
        {
            world.blockRemover.RemoveBlockAt(pos.x, pos.y, pos.z, true);
            map.SetBlockType(pos.x, pos.y, pos.z, BlockType.WaterFlow);
            map.SetBlockMetaData(pos.x, pos.y, pos.z, maxDecay);
        }
        else if (occupy == OccupyType.Stone)
        {
            map.SetBlockType(pos.x, pos.y, pos.z, BlockType.Stone);
        }
        else
        {
            return;
        }
        map.GetChunk(pos.x >> 4, pos.z >> 4).markedUpdate = true;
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
        if (target.IsSolid() || target.type == BlockType.Glass || target.blockProperty.isCollideWithEntity) {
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
