/*
 * Ladder that hangs on the side face of a solid block. Its metadata, 1 to 5, selects a thin
 * collision box and also decides which dug neighbour turns it into air.
 */
using UnityEngine;

public class BlockLadder : Block
{
	/// <summary>
	/// Row n-1 serves metadata n; each row of six numbers bounds a slice of the unit cell, e.g.
	/// metadata 1 gets the row ending in 0.1.
	/// </summary>
	private static readonly float[][] ladderAABBOffset = new float[][]
	{
		new float[]{0, 0, 0, 1, 1, 0.1f},//对着南面
	    new float[]{ 0, 0, 0.9f, 1, 1,   1   },//对着北面
	    new float[]{ 0.9f, 0, 0, 1, 1,   1   },//对着东面
		new float[]{0, 0, 0, 0.1f, 1, 1},//对着西面
		new float[]{0, 0, 0.4f, 1, 1,0.6f}//对着底面
	};

	public BlockLadder(BlockType type) : base (type)
	{
	}

	public BlockLadder(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		// Up and Down are refused, so only side faces accept a ladder.
		return direction!=BlockFromDirection.Up && direction != BlockFromDirection.Down  && attachBlock.IsSolid();
	}

	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
		// Each metadata pairs with exactly one direction: 1 with Back, 2 Forward, 3 Right, 4 Left,
		// 5 Down; any other pair keeps the ladder.
		if (((direction == BlockFromDirection.Back && metaData == 1) || (direction == BlockFromDirection.Forward && metaData == 2) || (direction == BlockFromDirection.Right && metaData == 3) || (direction == BlockFromDirection.Left && metaData == 4) || (direction == BlockFromDirection.Down && metaData == 5)))
		{
			return DiggingConvertType.Air;
		}
		return DiggingConvertType.None;
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddLadder(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override float[] GetAABBOffset(int metaData)
	{
		// Metadata 0 or above 5 has no row, so null is returned instead of indexing outside the
		// table.
		if (metaData >= 1 && metaData <= ladderAABBOffset.Length)
		{
			return ladderAABBOffset[metaData - 1];
		}
		return null;
	}
	public override bool IsDirectional()
	{
		return true;
	}
}
