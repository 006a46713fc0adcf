/*
 * Decorates a chunk with ore clusters. Each attempt passes a percentage check, then picks a center
 * and a radius of 1 to 3. It turns every stone block within that Manhattan distance of the center
 * into the configured ore type.
 */
using System;
using UnityEngine;

public class OreGenerator : DecorationGenerator
{
	private int countPerChunk = 0;

	private int maxHeight = 0;

	private int minHeight = 0;

	private BlockType oreType = BlockType.Air;

	private int probabilityPercentage = 0;

	public OreGenerator(BlockType oreType, int minHeight, int maxHeight, int count, int probabilityPercentage)
	{
		this.oreType = oreType;
		this.minHeight = minHeight;
		this.maxHeight = maxHeight;
		this.countPerChunk = count;
		this.probabilityPercentage = probabilityPercentage;
	}

	public override void Decorate(Chunk chunk, System.Random rand)
	{
		int originX = chunk.chunkX * 16 + 4;
		int originZ = chunk.chunkZ * 16 + 4;
		// The loop runs from 0 through countPerChunk, so a count of 3 makes 4 attempts.
		for (int i = 0; i <= countPerChunk; i++)
		{
			// At 100 or more every attempt places a cluster. Otherwise rand.Next(100) must be
			// under the percentage, so 25 gives about a one-in-four chance.
			if (probabilityPercentage >= 100 || rand.Next(100) < probabilityPercentage)
			{
				// Centers are drawn from 24 blocks starting 4 blocks into the chunk, so a cluster
				// can reach into neighboring chunks. The height is drawn from minHeight up to
				// maxHeight - 1.
				int centerX = originX + rand.Next(24);
				int centerZ = originZ + rand.Next(24);
				int centerY = rand.Next(minHeight, maxHeight);
				int clusterRadius = 1 + rand.Next(3);
				for (int j = -clusterRadius; j <= clusterRadius; j++)
				{
					// Layers below y = 2 are skipped, so ore never replaces the lowest rows.
					if (centerY + j < 2)
					{
						continue;
					}
					// Each layer and row shrinks by the distance already used, which gives a
					// diamond shape. For a radius of 2, the center layer spans 5 blocks along x
					// and the layers 2 away hold only a single block.
					int layerRadius = clusterRadius - Mathf.Abs(j);
					for (int k = -layerRadius; k <= layerRadius; k++)
					{
						int rowRadius = layerRadius - Mathf.Abs(k);
						for (int l = -rowRadius; l <= rowRadius; l++)
						{
							// Only stone is replaced, so air, water and other blocks inside the
							// diamond stay as they are.
							if (World.instance.cytarenVib_Map.GetBlockType(centerX + l, centerY + j, centerZ + k) == BlockType.Stone)
							{
								World.instance.cytarenVib_Map.SetBlockType(centerX + l, centerY + j, centerZ + k, oreType);
							}
						}
					}
				}
			}
		}
	}
}
