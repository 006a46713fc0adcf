/*
 * Wood blocks tinted with the biome's wood colour, taken either from a biome passed in or by
 * looking up the biome at a world column through the map.
 */
using System;
using UnityEngine;

public class BlockWood : Block {
	public BlockWood(BlockType type) : base(type) {}

	public BlockWood(BlockType type, DiggingType material) : base(type, material) {}

	public override Color ColorMultiplier(Biome biome, BlockType type) {
		return biome.GetWoodColor();
	}

	[Obsolete("To avoid data race, directly get color from biome")]
	public override Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ) {
		return Biome.biomeList[map.GetBiomeAt(worldX, worldZ)].GetWoodColor();
	}
}
