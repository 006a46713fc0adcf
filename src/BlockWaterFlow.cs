/*
 * Flowing water: it draws with the water-flow mesh, gives a flow vector for the cells around it,
 * and on each tick drains, settles, falls or spreads. UpdateTick first looks for a supplier: water
 * above, still water beside it, flowing water beside it at a higher level, or a side position the
 * map reports as missing. Without a supplier the block loses one level. With one, two or more
 * still neighbours make it still water. Otherwise IsBlockWaterCanFlowTo picks between falling,
 * turning the cell below to stone, and spreading sideways one level lower, and each change sets
 * markedUpdate on the chunk it touches.
 */
using UnityEngine;

public class BlockWaterFlow : BlockWaterStill {
	public BlockWaterFlow(BlockType type) : base(type) {}

	public BlockWaterFlow(BlockType type, DiggingType material) : base(type, material) {}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
		meshGenerator.AddWaterFlow(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override int GetDropItem(int metaData) {
		return -1;
	}

	/// <summary>
	/// Water directly above always wins and points the flow straight down. Otherwise each water
	/// side neighbour adds its direction times this block's level minus its level, so the flow
	/// points toward lower levels and equal levels add nothing.
	/// </summary>
	public Vector3 GetFlowDirection(Map map, int worldX, int worldY, int worldZ) {
		Vector3 result = Vector3.zero;
		int metaData = map.GetBlockMetaData(worldX, worldY, worldZ);

		if (map.IsBlockExist(worldX, worldY + 1, worldZ)) {
			switch (map.GetBlockType(worldX, worldY + 1, worldZ)) {
			case BlockType.WaterFlow:
			case BlockType.WaterStill:
				return new Vector3(0, -1, 0);
			}
		}

		// Indexes 0 to 3 step -x, -z, +x and +z, so only the changed axis gives a non-zero product
		// below.
		for(int i=0;i<4;i++) {
			var adjacentWorldX = worldX;
			var adjacentWorldZ = worldZ;
			switch(i) {
			case 0: adjacentWorldX = worldX-1; break;
			case 1: adjacentWorldZ = worldZ-1; break;
			case 2: adjacentWorldX = worldX+1; break;
			case 3: adjacentWorldZ = worldZ+1; break;
			}
			if(map.IsBlockExist(adjacentWorldX, worldY, adjacentWorldZ))
				switch(map.GetBlockType(adjacentWorldX, worldY, adjacentWorldZ)) {
				case BlockType.WaterFlow:
				case BlockType.WaterStill:
					var neighborMetaData = map.GetBlockMetaData(adjacentWorldX, worldY, adjacentWorldZ);
					var metaDif = 0;
					metaDif = metaData - neighborMetaData;

					// Example: own level 3 and west neighbour level 5 add (-1 * -2, 0, 0) = (2, 0,
					// 0).
					result += new Vector3((adjacentWorldX - worldX) * metaDif, 0, (adjacentWorldZ - worldZ) * metaDif);
					break;
				}
		}

		// A zero result means no side neighbour differs in level, and Unity's Normalize leaves a
		// too-small vector at zero rather than giving NaN.
		result.Normalize();

		return result;
	}

	/// <summary>
	/// Missing, solid, glass or entity-colliding cells forbid flow, and still water or Water needs
	/// nothing done. Lava turns to stone, and anything else, such as air or flowing water, may be
	/// overwritten.
	/// </summary>
	protected OccupyType IsBlockWaterCanFlowTo(Map map, Vector3i pos) {
		if (!map.IsBlockExist(pos.x, pos.y, pos.z))
			return OccupyType.Forbid;

		var target = map.GetBlock(pos.x, pos.y, pos.z);
		if (target.IsSolid() || target.type == BlockType.Glass || target.blockProperty.isCollideWithEntity)
			return OccupyType.Forbid;
		else if (target.type == BlockType.WaterStill || target.type == BlockType.Water)
			return OccupyType.None;
		else if (target.type == BlockType.LavaFlow || target.type == BlockType.LavaStill)
			return OccupyType.Stone;
		else
			return OccupyType.Override;
	}

	public override bool NeedUpdate() {
		return true;
	}

	public override void UpdateTick(World world, Chunk chunk, int x, int y, int z) {
		// Chunks are 16 wide here, so chunk 2 with local x 5 gives world x 37.
		var worldX = (chunk.chunkX << 4) + x;
		var worldY = y;
		var worldZ = (chunk.chunkZ << 4) + z;

		var v = new Vector3i(worldX, worldY, worldZ);
		var farmWaterLevel = chunk.GetBlockMetaData(x, y, z);

		var supplierCount = 0;
		if (y < 126) {
			var upBlock = chunk.GetBlockType(x, y + 1, z);
			switch (upBlock) {
			case BlockType.WaterFlow:
			case BlockType.WaterStill:
			case BlockType.Water:
				supplierCount++;
				break;
			}
		}

		// directions 2 to 5 are the four sides; up is counted above.
		for(int i=2;i<directions.Length;i++) {
			var sideBlockPos = v + directions[i];

			if (world.cytarenVib_Map.IsBlockExist(sideBlockPos.x, sideBlockPos.y, sideBlockPos.z)) {
				var sideBlockType = world.cytarenVib_Map.GetBlockType(sideBlockPos.x, sideBlockPos.y, sideBlockPos.z);
				if (sideBlockType == BlockType.WaterStill) {
					supplierCount++;
				}

				// Flowing water feeds this block only when its level is higher: level 5 beside
				// level 4 counts, while level 4 beside level 4 does not.
				if (sideBlockType == BlockType.WaterFlow && world.cytarenVib_Map.GetBlockMetaData(sideBlockPos.x, sideBlockPos.y, sideBlockPos.z) > farmWaterLevel) {
					supplierCount++;
				}

				if (supplierCount > 0) {
					break;
				}
			} else {
				// A side position the map reports as missing counts as a supplier, so water at
				// such an edge does not drain.
				supplierCount++;
			}
		}

		// With no supplier the block decays one level per tick: level 3 becomes 2, and level 1
		// becomes air with its metadata cleared.
		if (supplierCount == 0) {
			if (farmWaterLevel - 1 < 1) {
				chunk.SetBlockType(x, y, z, BlockType.Air);
				chunk.SetBlockMetaData(x, y, z, 0);
			} else {
				chunk.SetBlockMetaData(x, y, z, farmWaterLevel - 1);
			}

			chunk.markedUpdate = true;
		} else {
			// Unlike the supplier check, only Water and WaterStill count here, and flowing water
			// does not.
			var adjacentStillCount = 0;
            if (y < world.cytarenVib_Map.maxHeight - 1) {
				var upBlock = chunk.GetBlockType(x, y + 1, z);
				if (upBlock == BlockType.Water || upBlock == BlockType.WaterStill) {
					adjacentStillCount++;
				}
			}
			for (int i=2;i<directions.Length;i++) {
				var sideBlockPos = v + directions[i];
				if (world.cytarenVib_Map.IsBlockExist(sideBlockPos.x, sideBlockPos.y, sideBlockPos.z)) {
					var sideBlockType = world.cytarenVib_Map.GetBlockType(sideBlockPos.x, sideBlockPos.y, sideBlockPos.z);
					if (sideBlockType == BlockType.Water || sideBlockType == BlockType.WaterStill) {
						adjacentStillCount++;
					}
				}

				if (adjacentStillCount > 1) {
					break;
				}
			}

			// Two or more still sources, such as still water above and at one side, turn this
			// block into still water and notify it through OnBlockAdd.
			if (adjacentStillCount > 1) {
				chunk.SetBlockType(x, y, z, BlockType.WaterStill);
				chunk.GetBlock(x, y, z).OnBlockAdd(MonoInstance<World>.instance, worldX, worldY, worldZ);
				chunk.markedUpdate = true;
			} else {
				var needFlowDown = IsBlockWaterCanFlowTo(world.cytarenVib_Map, v + Vector3i.Down);
				if (needFlowDown == OccupyType.Override) {
					// The cell below is rewritten unless it already holds flowing water at
					// maxDecay, so a full flow below is not reset each tick.
					if (chunk.GetBlockType(x, y-1, z) != BlockType.WaterFlow || chunk.GetBlockMetaData(x, y-1, z) < maxDecay) {
						world.blockRemover.RemoveBlockAt(v.x, v.y-1, v.z, true);
						chunk.SetBlockType(x, y-1, z, BlockType.WaterFlow);
						chunk.SetBlockMetaData(x, y-1, z, maxDecay);
						chunk.markedUpdate = true;
					}
				} else if (needFlowDown == OccupyType.Stone) {
					// Lava below becomes stone instead of taking the water.
					chunk.SetBlockType(x, y - 1, z, BlockType.Stone);
					chunk.markedUpdate = true;
				} else if (needFlowDown == OccupyType.Forbid || needFlowDown == OccupyType.None) {
					// Spreading needs level 2 or more because each neighbour gets one level less:
					// level 2 spreads as level 1, and level 1 does not spread.
					if (farmWaterLevel >= 2){
						for(int i=2;i<directions.Length;i++) {
							var expandTo = v + directions[i];
							// Outcomes other than Override and Stone leave the neighbour
							// unchanged.
							switch (IsBlockWaterCanOccupy(world.cytarenVib_Map, expandTo, farmWaterLevel - 1)) {
							case OccupyType.Override:
								world.blockRemover.RemoveBlockAt(expandTo.x, expandTo.y, expandTo.z, true);
								world.cytarenVib_Map.SetBlockType(expandTo.x, expandTo.y, expandTo.z, BlockType.WaterFlow);
								world.cytarenVib_Map.SetBlockMetaData(expandTo.x, expandTo.y, expandTo.z, farmWaterLevel - 1);
								// The neighbour may lie in another chunk, so its chunk is found
								// from world coordinates shifted right by 4 and marked for update.
								world.cytarenVib_Map.GetChunk(expandTo.x >> 4, expandTo.z >> 4).markedUpdate = true;
								break;
							case OccupyType.Stone:
								world.cytarenVib_Map.SetBlockType(expandTo.x, expandTo.y, expandTo.z, BlockType.Stone);
								world.cytarenVib_Map.GetChunk(expandTo.x >> 4, expandTo.z >> 4).markedUpdate = true;
								break;
							}
						}
					}
				}
			}
		}
	}
}
