/*
 * Flowing lava, built on BlockLavaStill, that drops nothing and asks for a tick on every update.
 * Each tick looks first at the cell below. A non-solid, non-water cell there becomes LavaFlow at
 * maxDecay, water becomes stone, and still lava stops the tick. Only when that cell is missing or
 * solid does the lava spread to its four sides, writing one metadata lower through the map.
 * GetFlowDirection is separate: it reads the metadata of nearby lava and turns it into a unit
 * vector.
 */
using UnityEngine;

public class BlockLavaFlow : BlockLavaStill
{
	public BlockLavaFlow(BlockType type) : base (type)
	{
	}

	public BlockLavaFlow(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddLavaFlow(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override int GetDropItem(int metaData)
	{
		return -1;
	}

	/// <summary>
	/// Lava directly above gives straight down. Otherwise each side neighbour adds its direction
	/// times (our metadata minus its). For example, a west neighbour at 3 next to ours at 5 gives
	/// (-1)*(5-3) = -2 on x.
	/// </summary>
	public Vector3 GetFlowDirection(Map map, int worldX, int worldY, int worldZ)
	{
		Vector3 result = Vector3.zero;
		int myMetaData = map.GetBlockMetaData(worldX, worldY, worldZ);
		// Lava above takes priority, and the side neighbours are then never read.
		if (map.IsBlockExist(worldX, worldY+1, worldZ))//上面的格子是熔岩
		{
			switch (map.GetBlockType(worldX, worldY + 1, worldZ))
			{
				case BlockType.LavaFlow:
				case BlockType.LavaStill:
					return new Vector3(0, -1, 0);
			}
		}
		int otherX;
		int otherZ;
		// i walks -x, -z, +x, +z; only one coordinate moves per step, so each term adds to a
		// single axis.
		for (int i = 0; i < 4; i++)
		{
			otherX = worldX;
			otherZ = worldZ;
			switch (i)
			{
				case 0:
					otherX = worldX - 1;
					break;
				case 1:
					otherZ = worldZ - 1;
					break;
				case 2:
					otherX = worldX + 1;
					break;
				case 3:
					otherZ = worldZ + 1;
					break;
			}
			if (map.IsBlockExist(otherX, worldY, otherZ))//相同高度格子是灼烧类型
			{
				switch (map.GetBlockType(otherX, worldY, otherZ))
				{
					case BlockType.LavaFlow:
					case BlockType.LavaStill:
						int otherMetaData = map.GetBlockMetaData(otherX, worldY, otherZ);
						// The sum therefore points toward neighbours holding less metadata than
						// this cell and away from those holding more.
						result += new Vector3((otherX - worldX) * (myMetaData - otherMetaData), 0, (otherZ - worldZ) * (myMetaData - otherMetaData));
						break;
				}
			}
		}
		// With no lava nearby, or with contributions that cancel, result stays zero, and Unity's
		// Normalize keeps a near-zero vector at zero, so Vector3.zero comes back.
		result.Normalize();
		return result;
	}

	/// <summary>
	/// Forbid for missing or solid cells, None for still lava, Stone for any of the three water
	/// types, Override for everything else, flowing lava included.
	/// </summary>
	protected OccupyType IsBlockLavaCanFlowTo(Map map, Vector3i pos)
	{
		if (!map.IsBlockExist(pos.x, pos.y, pos.z))
		{
			return OccupyType.Forbid;
		}
		Block block = map.GetBlock(pos.x, pos.y, pos.z);
		if (block.IsSolid())//固体不能流动
		{
			return OccupyType.Forbid;
		}
		else if (block.type == BlockType.LavaStill)
		{
			return OccupyType.None;
		}
		else if (block.type == BlockType.WaterFlow || block.type == BlockType.WaterStill || block.type == BlockType.Water)
		{
			return OccupyType.Stone;
		}
		else
		{
			return OccupyType.Override;
		}
	}

	public override bool NeedUpdate()
	{
		return true;
	}

	public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
	{
		// Chunks are 16 wide: chunkX << 4 is chunkX*16, so local x 3 in chunk 2 is world x 35.
		Vector3i blockWorldPos = new Vector3i((chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z);
		int myMetaData = chunk.GetBlockMetaData(x, y, z);
		OccupyType downType = IsBlockLavaCanFlowTo(world.cytarenVib_Map, blockWorldPos + Vector3i.Down);
		switch (downType)
		{
			case OccupyType.Override:
				// The cell below is read through this chunk at y - 1; if it already holds metadata
				// of maxDecay or more, nothing is written and the chunk is not flagged.
				if (chunk.GetBlockMetaData(x, y - 1, z) < maxDecay)
				{
					chunk.SetBlockType(x, y - 1, z, BlockType.LavaFlow);
					chunk.SetBlockMetaData(x, y - 1, z, maxDecay);
					chunk.markedUpdate = true;
				}
				break;
			case OccupyType.Stone:
				chunk.SetBlockType(x, y - 1, z, BlockType.Stone);
				chunk.markedUpdate = true;
				break;
			case OccupyType.Forbid:
				// Lava at 1 or 0 stops spreading, so the spread shrinks by one per step: lava at 4
				// writes 3 beside it, those write 2, and cells at 1 go no further.
				if (myMetaData >= 2)//内部元素必须大于1
				{
					// directions 2 to 5 are the four sides.
					for (int i = 2; i < directions.Length; i++)
					{
						Vector3i blockNeighbour = blockWorldPos + directions[i];
						// The would-be metadata is passed in; only Override and Stone answers
						// change the neighbour, and any other answer leaves it as it is.
						OccupyType type = IsBlockLavaCanOccupy(world.cytarenVib_Map, blockNeighbour, myMetaData - 1);
						switch (type)
						{
							case OccupyType.Override:
								world.cytarenVib_Map.SetBlockType(blockNeighbour.x, blockNeighbour.y, blockNeighbour.z, BlockType.LavaFlow);
								world.cytarenVib_Map.SetBlockMetaData(blockNeighbour.x, blockNeighbour.y, blockNeighbour.z, myMetaData - 1);
								// The neighbour can lie in another chunk, so its own chunk, found
								// from world x and z shifted right by 4, is the one flagged.
								world.cytarenVib_Map.GetChunk(blockNeighbour.x >> 4, blockNeighbour.z >> 4).markedUpdate = true;
								break;
							case OccupyType.Stone:
								world.cytarenVib_Map.SetBlockType(blockNeighbour.x, blockNeighbour.y, blockNeighbour.z, BlockType.Stone);
								world.cytarenVib_Map.GetChunk(blockNeighbour.x >> 4, blockNeighbour.z >> 4).markedUpdate = true;
								break;
						}
					}
				}
				break;
		}
	}
}
