using System;
using UnityEngine;

/// <summary>
/// Places up to countPerChunk plus one small ore clusters per chunk, replacing only stone blocks.
/// </summary>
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
		// Cluster centres fall 4 to 27 blocks from the chunk origin, so clusters can reach into
		// neighbouring chunks.
		int num = chunk.chunkX * 16 + 4;
		int num2 = chunk.chunkZ * 16 + 4;
		for (int i = 0; i <= countPerChunk; i++)
		{
			if (probabilityPercentage >= 100 || rand.Next(100) < probabilityPercentage)
			{
				int num3 = num + rand.Next(24);
				int num4 = num2 + rand.Next(24);
				// Heights range from minHeight to maxHeight minus one, because Random.Next
				// excludes its upper bound.
				int num5 = rand.Next(minHeight, maxHeight);
				int num6 = 1 + rand.Next(3);
				for (int j = -num6; j <= num6; j++)
				{
					if (num5 + j < 2)
					{
						continue;
					}
					// The radius shrinks with distance from the centre in each axis, giving a
					// diamond-shaped cluster.
					int num7 = num6 - Mathf.Abs(j);
					for (int k = -num7; k <= num7; k++)
					{
						int num8 = num7 - Mathf.Abs(k);
						for (int l = -num8; l <= num8; l++)
						{
							if (World.instance.cytarenVib_Map.GetBlockType(num3 + l, num5 + j, num4 + k) == BlockType.Stone)
							{
								World.instance.cytarenVib_Map.SetBlockType(num3 + l, num5 + j, num4 + k, oreType);
							}
						}
					}
				}
			}
		}
	}
}
