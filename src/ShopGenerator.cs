/*
 * Marks a shop at a world column: the block above the chunk's top block gets the given metadata,
 * and surface water there becomes sand.
 */
using UnityEngine;

public class ShopGenerator:IBaseCampGenerator {

	readonly Map map;
	
	public ShopGenerator(Map worldData) {
		this.map = worldData;
	}
	
	public Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData) {
		// Shifting by 4 gives the chunk index and masking with 0x0F gives the local coordinate.
		// For example, blockX 37 is chunk 2, local 5.
		int i = blockX >> 4;
		int j = blockZ >> 4;
		int k = blockX & 0x0F;
		int l = blockZ & 0x0F;

		Chunk c = map.GetChunk(i, j);
		int h = c.GetHeight(k, l);
		c.SetBlockMetaData(k, h + 1, l, metaData);
		if(c.GetBlockType(k, h, l) == BlockType.Water) {
			c.SetBlockType(k, h, l, BlockType.Sand);
		}
		return c;
	}
}
