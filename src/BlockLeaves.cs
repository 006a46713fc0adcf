/*
 * Leaves tinted by the biome's leaf colour, which may give an extra drop when broken.
 */
using UnityEngine;

public class BlockLeaves : Block
{
	const float orangeDropRatio = 0.02f;
	const float saplingDropRatio = 0.05f;

	public BlockLeaves(BlockType type) : base (type)
	{
	}

	public BlockLeaves(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override Color ColorMultiplier (Biome biome, BlockType type)
	{
		return biome.GetLeavesColor();
	}

	[System.Obsolete("To avoid data race, directly get color from biome")]
	public override Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ)
	{
		//获取生物群系index
		int biomeIndex = map.GetBiomeAt(worldX, worldZ);
		return Biome.biomeList[biomeIndex].GetLeavesColor();
	}

	public override int GetExtraDropItem(int metaData)
	{
		// The 0.05 check runs first and returns 34. The orange check at 0.02 is made only when
		// that one fails, and -1 results when both fail.
		if (MathHelper.IsProbabilityTrue(saplingDropRatio))
		{
			return 34;
		}

		if (MathHelper.IsProbabilityTrue(orangeDropRatio))
		{
			return Item.orange.id;
		}

		return -1;
	}
}
