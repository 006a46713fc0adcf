/// <summary>
/// Berry bush with a box from 0.1 to 0.9 in X and Z and 0.9 tall, drawn as crossed faces using its
/// metadata. It can be placed only on GrassLand or Dirt below, and it turns to Air when the block
/// below is dug. On random updates, metadata of 0 or less becomes 1 when worldRandom.Next(5)
/// returns 0, and the chunk is marked for update. Only metadata 1 gives the extra drop
/// Item.berries.id; any other value returns -1.
/// </summary>
public class BlockBerryTree : Block
{
	public BlockBerryTree(BlockType type) : base(type)
	{
		this.berryTreeAABBOffset = new float[]
		{
			0.1f,
			0f,
			0.1f,
			0.9f,
			0.9f,
			0.9f
		};
	}

	public BlockBerryTree(BlockType type, DiggingType material) : base(type, material)
	{
		this.berryTreeAABBOffset = new float[]
		{
			0.1f,
			0f,
			0.1f,
			0.9f,
			0.9f,
			0.9f
		};
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		return direction == BlockFromDirection.Down && (attachBlock.type == BlockType.GrassLand || attachBlock.type == BlockType.Dirt);
	}

	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
	{
		if (direction == BlockFromDirection.Down)
		{
			return DiggingConvertType.Air;
		}
		return DiggingConvertType.None;
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		meshGenerator.AddCrossFace(chunk, this.type, blockX, blockY, blockZ, x, y, z, blockLight, blockMetaData);
	}

	public override float[] GetAABBOffset(int metaData)
	{
		return this.berryTreeAABBOffset;
	}

	public override int GetExtraDropItem(int metaData)
	{
		if (metaData != 1)
		{
			return -1;
		}
		return Item.berries.id;
	}

	public override bool NeedRandomUpdate()
	{
		return true;
	}

	public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
	{
		if (chunk.GetBlockMetaData(x, y, z) <= 0 && world.worldRandom.Next(5) == 0)
		{
			chunk.SetBlockMetaData(x, y, z, 1);
			chunk.markedUpdate = true;
		}
	}

	private float[] berryTreeAABBOffset;
}
