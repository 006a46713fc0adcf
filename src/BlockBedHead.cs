/*
 * Bed head block that is 0.6 tall, drops nothing and calls World.SkipNight when hit.
 */
using UnityEngine;

public class BlockBedHead : Block
{
	public BlockBedHead(BlockType type) : base(type)
	{
		// The box covers the full cell in X and Z and 0.6 in height, because the unset entries
		// stay zero.
		this.bedAABBOffset = new float[6];
		this.bedAABBOffset[3] = 1f;
		this.bedAABBOffset[4] = 0.6f;
		this.bedAABBOffset[5] = 1f;
	}

	public BlockBedHead(BlockType type, DiggingType material) : base(type, material)
	{
		this.bedAABBOffset = new float[6];
		this.bedAABBOffset[3] = 1f;
		this.bedAABBOffset[4] = 0.6f;
		this.bedAABBOffset[5] = 1f;
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		// It can only rest on a solid block below.
		return direction == BlockFromDirection.Down && attachBlock.IsSolid();
	}

	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
	{
		// The facing pairs are the reverse of the foot's: 1 with Forward, 2 with Back, 3 with
		// Right and 4 with Left. A match makes it Air.
		if ((metaData != 1 || direction != BlockFromDirection.Forward) && (metaData != 2 || direction != BlockFromDirection.Back) && (metaData != 3 || direction != BlockFromDirection.Right) && (metaData != 4 || direction != BlockFromDirection.Left))
		{
			return DiggingConvertType.None;
		}
		return DiggingConvertType.Air;
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddBed(chunk, this.type, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override float[] GetAABBOffset(int metaData)
	{
		return this.bedAABBOffset;
	}

	public override int GetDropItem(int metaData)
	{
		// It returns -1 for any metadata.
		return -1;
	}

	public override bool OnHit(AABB hitAABB)
	{
		MonoInstance<World>.instance.SkipNight();
		return true;
	}

	private float[] bedAABBOffset;
}
