/*
 * Photo that hangs like a ladder. It goes only on a side face of a solid block, its metadata 1 to
 * 5 picks its thin collision box and the dug neighbour that removes it, and its mesh comes from
 * MeshGenerator.AddPhoto.
 */
using UnityEngine;

public class BlockPhoto : Block
{
	/// <summary>
	/// Holds the same five boxes as BlockLadder's table; row n-1 serves metadata n.
	/// </summary>
	private static readonly float[][] ladderAABBOffset = new float[][]
	{
        new float[]{0, 0, 0, 1, 1, 0.1f},//对着南面
        new float[]{ 0, 0, 0.9f, 1, 1,   1   },//对着北面
        new float[]{ 0.9f, 0, 0, 1, 1,   1   },//对着东面
        new float[]{0, 0, 0, 0.1f, 1, 1},//对着西面
        new float[]{0, 0, 0.4f, 1, 1,0.6f}//对着底面
    };

	public BlockPhoto(BlockType type) : base(type)
	{
	}

	public BlockPhoto(BlockType type, DiggingType material) : base(type, material)
	{
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		return direction != BlockFromDirection.Up && direction != BlockFromDirection.Down && attachBlock.IsSolid();
	}

	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
		// Metadata 1 falls to air when the Back neighbour is dug, 2 for Forward, 3 Right, 4 Left,
		// 5 Down; any other dig leaves the photo.
		if (((direction == BlockFromDirection.Back && metaData == 1) || (direction == BlockFromDirection.Forward && metaData == 2) || (direction == BlockFromDirection.Right && metaData == 3) || (direction == BlockFromDirection.Left && metaData == 4) || (direction == BlockFromDirection.Down && metaData == 5)))
		{
			return DiggingConvertType.Air;
		}
		return DiggingConvertType.None;
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddPhoto(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override float[] GetAABBOffset(int metaData)
	{
		// Metadata outside 1 to 5 returns null rather than reading past the table.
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
