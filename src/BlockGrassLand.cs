/*
 * Grass block that takes its tint from the biome's grass-land colour and drops item id 1 whatever
 * its metadata.
 */
using UnityEngine;

public class BlockGrassLand : Block
{
	public BlockGrassLand(BlockType type) : base (type)
	{
	}

	public BlockGrassLand(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override Color ColorMultiplier (Biome biome, BlockType type)
	{
		return biome.GetGrassLandColor();
	}

	[System.Obsolete("To avoid data race, directly get color from biome")]
	public override Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ)
	{
		//获取生物群系index
		int biomeIndex = map.GetBiomeAt(worldX, worldZ);
		return Biome.biomeList[biomeIndex].GetGrassLandColor();
	}

	public override int GetDropItem(int metaData)
	{
		return 1;
	}
}
