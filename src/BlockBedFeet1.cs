/*
 * Bed foot block that is 0.6 tall, is placed on solid ground and calls World.SkipNight when hit.
 */
using UnityEngine;

public class BlockBedFeet1 : Block
{
	public BlockBedFeet1(BlockType type) : base(type)
	{
		// The zeroed array leaves the box at 0 to 1 in X and Z and 0 to 0.6 in Y.
		this.bedAABBOffset = new float[6];
		this.bedAABBOffset[3] = 1f;
		this.bedAABBOffset[4] = 0.6f;
		this.bedAABBOffset[5] = 1f;
	}

	public BlockBedFeet1(BlockType type, DiggingType material) : base(type, material)
	{
		this.bedAABBOffset = new float[6];
		this.bedAABBOffset[3] = 1f;
		this.bedAABBOffset[4] = 0.6f;
		this.bedAABBOffset[5] = 1f;
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		// Only a solid block below is accepted as support.
		return direction == BlockFromDirection.Down && attachBlock.IsSolid();
	}

	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
	{
		// It becomes Air only when the dug side matches its facing: 1 with Back, 2 with Forward, 3
		// with Left or 4 with Right.
		if ((metaData != 1 || direction != BlockFromDirection.Back) && (metaData != 2 || direction != BlockFromDirection.Forward) && (metaData != 3 || direction != BlockFromDirection.Left) && (metaData != 4 || direction != BlockFromDirection.Right))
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

	public override bool OnHit(AABB hitAABB)
	{
		MonoInstance<World>.instance.SkipNight();
		return true;
	}

	private float[] bedAABBOffset;
}
