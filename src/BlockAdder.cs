/*
 * Places the block type chosen by ChangeCurrentBlockType into the map from a ray hit position.
 * AddBlockAt moves the hit into map coordinates by adding centerAxis, then picks a target cell: a
 * replaceable hit block is overwritten, and otherwise the hit face decides which neighbor receives
 * the block. It then rejects the placement on several checks: missing cells, overlap with
 * cytarenVib_Man or an entity, type-specific rules, no accepted support, or the tutorial. Metadata
 * comes from the first accepted support side. Finally it writes the cell and any second half, then
 * updates lighting, fence links and chunk flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockAdder
{
	public BlockAdder(World _world, Map _map)
	{
		this.world = _world;
		this.map = _map;
	}

	public bool AddBlockAt(Vector3 rayHitPos)
	{
		int hitX = MathHelper.FastFloor(rayHitPos.x);
		int hitY = MathHelper.FastFloor(rayHitPos.y);
		int hitZ = MathHelper.FastFloor(rayHitPos.z);
		// The fractions are taken before the centerAxis shift, so they stay relative to the hit
		// cell; only the integer cell indices are shifted into map space.
		float fracX = rayHitPos.x - (float)hitX;
		float fracY = rayHitPos.y - (float)hitY;
		float fracZ = rayHitPos.z - (float)hitZ;
		hitX += MonoInstance<World>.instance.centerAxis.x;
		hitY += MonoInstance<World>.instance.centerAxis.y;
		hitZ += MonoInstance<World>.instance.centerAxis.z;
		if (!this.map.IsBlockExist(hitX, hitY, hitZ))
		{
			return false;
		}
		int targetX = hitX;
		int targetY = hitY;
		int targetZ = hitZ;
		Block block = this.map.GetBlock(hitX, hitY, hitZ);
		int metaData = 0;
		int clickedSide = 0;
		// addBlockType is cast to byte to index the Block.blocks registry; an empty entry means
		// the type has no Block object and placement fails.
		Block newBlock = Block.blocks[(int)((byte)this.addBlockType)];
		if (newBlock == null)
		{
			return false;
		}
		// Placing a replaceable type onto the same type, such as water on water, is refused.
		if (block.IsReplaceable() && newBlock.type == block.type)
		{
			return false;
		}
		// Non-replaceable targets go to the neighbor across the hit face, and so do fire and
		// lilies even on replaceable targets. Other replaceable targets are overwritten in place,
		// and clickedSide stays 0.
		if (!block.IsReplaceable() || newBlock.type == BlockType.Fire || newBlock.type == BlockType.WaterLily || newBlock.type == BlockType.WaterLilyPad)
		{
			// The offset array is min X, Y, Z then max X, Y, Z. Each fraction is rescaled to the
			// block's own box and centred on zero. For a box 0.6 tall, a hit at fracY 0.6 becomes
			// 0.6 / 0.6 - 0.5 = 0.5, so it counts as the top face instead of scoring lower than a
			// side.
			float[] aabboffset = block.GetAABBOffset((int)this.map.GetBlockMetaData(hitX, hitY, hitZ)) ?? new float[] { 0f, 0f, 0f, 1f, 1f, 1f };
			fracX = (fracX - aabboffset[0]) / (aabboffset[3] - aabboffset[0]) - 0.5f;
			fracY = (fracY - aabboffset[1]) / (aabboffset[4] - aabboffset[1]) - 0.5f;
			fracZ = (fracZ - aabboffset[2]) / (aabboffset[5] - aabboffset[2]) - 0.5f;
			float absX = Mathf.Abs(fracX);
			float absY = Mathf.Abs(fracY);
			float absZ = Mathf.Abs(fracZ);
			// The axis with the largest centred offset picks the face. Ties fall through to the Z
			// branch: fracX 0.5 and fracZ 0.5 fail both strict tests and go to Z.
			if (absX > absY && absX > absZ)
			{
				if (fracX > 0f)
				{
					targetX++;
					// clickedSide is the blockAdjacentOffset index pointing from the new cell back to
					// the clicked block, so the support search tries that block first.
					clickedSide = 2;
				}
				else
				{
					targetX--;
					clickedSide = 4;
				}
			}
			else if (absY > absX && absY > absZ)
			{
				if (fracY > 0f)
				{
					targetY++;
					clickedSide = 1;
				}
				else
				{
					targetY--;
					clickedSide = 0;
				}
			}
			else if (fracZ > 0f)
			{
				targetZ++;
				clickedSide = 5;
			}
			else
			{
				targetZ--;
				clickedSide = 3;
			}
		}
		// The target may leave the stored map, for example past a world edge, and then nothing is
		// placed.
		if (!this.map.IsBlockExist(targetX, targetY, targetZ))
		{
			return false;
		}
		AABB blockAABB = PhysicsHelper.GetBlockAABB(targetX, targetY, targetZ, false);
		// The new cell's box must not overlap cytarenVib_Man's aabb or the aabb of any entity in
		// any list of usingEntityTable.
		if (MonoInstance<World>.instance.cytarenVib_Man.aabb.intersectWith(blockAABB))
		{
			return false;
		}
		for (int i = 0; i < MonoInstance<AnimalCreator>.instance.usingEntityTable.Length; i++)
		{
			for (int j = 0; j < MonoInstance<AnimalCreator>.instance.usingEntityTable[i].Count; j++)
			{
				if (MonoInstance<AnimalCreator>.instance.usingEntityTable[i][j].aabb.intersectWith(blockAABB))
				{
					return false;
				}
			}
		}
		// Fire and lilies always go to the neighbor cell, so that cell must be Air rather than a
		// replaceable block.
		if (newBlock.type == BlockType.Fire || newBlock.type == BlockType.WaterLily || newBlock.type == BlockType.WaterLilyPad)
		{
			if (this.map.GetBlockType(targetX, targetY, targetZ) != BlockType.Air)
			{
				return false;
			}
		}
		// Door tops cannot be placed directly; they are written only as the upper half of a door
		// further down.
		if (newBlock.type == BlockType.WoodDoorTop || newBlock.type == BlockType.IronDoorTop)
		{
			return false;
		}
		if (newBlock.type == BlockType.WoodDoor || newBlock.type == BlockType.IronDoor)
		{
			// A door also needs the cell above the target to be Air, because its top half is
			// written there.
			if (targetY < 127 && this.map.GetBlockType(targetX, targetY + 1, targetZ) != BlockType.Air)
			{
				return false;
			}
		}
		// Tries the six neighbors starting at clickedSide and wrapping, so clickedSide 4 tries 4, 5, 0, 1, 2,
		// 3. The first neighbor the block accepts sets the metadata; if none does, placement
		// fails.
		for (int k = 0; k < 6; k++)
		{
			int side = (clickedSide + k) % 6;
			if (!this.map.IsBlockExist(targetX + BlockAdder.blockAdjacentOffset[side].x, targetY + BlockAdder.blockAdjacentOffset[side].y, targetZ + BlockAdder.blockAdjacentOffset[side].z))
			{
				// A missing neighbor is skipped, but if it is the sixth and last try, placement
				// fails.
				if (k == 5)
				{
					return false;
				}
			}
			else
			{
				Block supportBlock = this.map.GetBlock(targetX + BlockAdder.blockAdjacentOffset[side].x, targetY + BlockAdder.blockAdjacentOffset[side].y, targetZ + BlockAdder.blockAdjacentOffset[side].z);
				// The side index is cast straight to BlockFromDirection, so the enum order must
				// match blockAdjacentOffset.
				if (newBlock.CanPlaceBlockAt(supportBlock, (BlockFromDirection)side))
				{
					if (newBlock.IsDirectional())
					{
						// Directional blocks take their metadata from the support side, so a
						// support below (side 1) gives 5.
						metaData = BlockAdder.blockAdjacentMetaData[side];
					}
					else if (newBlock.type == BlockType.Vine)
					{
						// Subtraction binds tighter than the shift, so this is 1 << (table - 1), a
						// single bit. Side 2 gives 1 << 1 = 2, and side 0 gives 1 << 5 = 32.
						metaData = 1 << BlockAdder.blockVineAdjacentMetaData[side] - 1;
					}
					else if (newBlock.HasFrontFace())
					{
						// Front-faced blocks ignore the support side. They face along the larger
						// horizontal distance from cytarenVib_Man's pos to the cell, with the cell
						// shifted back by centerAxis. A cell 5 units toward +X and 1 toward +Z
						// gives metadata 4.
						Vector3 pos = MonoInstance<World>.instance.cytarenVib_Man.pos;
						int cellX = targetX - MonoInstance<World>.instance.centerAxis.x;
						int cellZ = targetZ - MonoInstance<World>.instance.centerAxis.z;
						float deltaX = (float)cellX - pos.x;
						float deltaZ = (float)cellZ - pos.z;
						if (Mathf.Abs(deltaX) > Mathf.Abs(deltaZ))
						{
							if (deltaX > 0f)
							{
								metaData = 4;
							}
							else
							{
								metaData = 3;
							}
						}
						else if (deltaZ > 0f)
						{
							metaData = 2;
						}
						else
						{
							metaData = 1;
						}
					}
					// Only the first accepted support counts; later sides are not tried.
					break;
				}
				if (k == 5)
				{
					return false;
				}
			}
		}
		// Chunks are 16 by 16 columns. Target X 37 gives chunk 2 and local 5, and with an
		// arithmetic shift X -1 gives chunk -1 and local 15.
		int chunkX = targetX >> 4;
		int chunkZ = targetZ >> 4;
		int localX = targetX & 15;
		int localY = targetY;
		int localZ = targetZ & 15;
		Chunk chunk = this.map.GetChunk(chunkX, chunkZ);
		// The target block is read again here because block still held the clicked block, which
		// differs from the target when the neighbor was chosen.
		block = chunk.GetBlock(localX, localY, localZ);
		// Placement continues only into a replaceable cell of another type; a non-replaceable
		// neighbor falls through to the final false.
		if (block.IsReplaceable() && newBlock.type != block.type)
		{
			// Water in the target cell is removed through blockRemover before the new block is
			// written.
			if (block.type == BlockType.Water)
			{
				MonoInstance<World>.instance.blockRemover.RemoveBlockAt(targetX, targetY, targetZ, true);
			}
			// headSide stays 0 for every block that is not a bed. It is still used below to mark
			// the chunk of the upward neighbor.
			int headSide = 0;
			if (newBlock.type == BlockType.BedFeet || newBlock.type == BlockType.Furinature6 || newBlock.type == BlockType.Furinature8 || newBlock.type == BlockType.NEW_BED_01_FEET || newBlock.type == BlockType.NEW_BED_02_FEET)
			{
				// The bed head goes one cell away in the direction given by the facing metadata 1
				// to 4; metadata 1 puts it at offset (0, 0, -1). The head cell must exist and be
				// Air.
				switch (metaData)
				{
				case 1:
					headSide = 5;
					break;
				case 2:
					headSide = 3;
					break;
				case 3:
					headSide = 2;
					break;
				case 4:
					headSide = 4;
					break;
				}
				if (!this.map.IsBlockExist(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z) || this.map.GetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z) != BlockType.Air)
				{
					return false;
				}
			}
			UnityEngine.Debug.Log("num ===" + targetX + ",num 8==" + targetY + ",num9 ==" + targetZ);
			// In the tutorial, TutorialManager may refuse a block type or position.
			if (this.world.isTutorial && !MonoInstance<TutorialManager>.instance.CheckBuildingComplete(this.addBlockType, new Vector3i(targetX, targetY, targetZ)))
			{
				return false;
			}
			if (newBlock.IsDirectional() || newBlock.type == BlockType.Vine || newBlock.HasFrontFace())
			{
				if (metaData < 0)
				{
					return false;
				}
				chunk.SetBlockMetaData(localX, localY, localZ, metaData);
				// A door's upper cell gets the same metadata as its lower cell.
				if (this.addBlockType == BlockType.WoodDoor || this.addBlockType == BlockType.IronDoor)
				{
					chunk.SetBlockMetaData(localX, localY + 1, localZ, metaData);
				}
			}
			else
			{
				// Other blocks get metadata 0, so no value left in the cell carries over.
				chunk.SetBlockMetaData(localX, localY, localZ, 0);
			}
			MonoInstance<AudioManager>.instance.PlayDigFinishAudio(newBlock.material);
			chunk.SetBlockType(localX, localY, localZ, this.addBlockType);
			// maxPrecipitationHeight is only raised here, never lowered.
			if ((int)chunk.maxPrecipitationHeight < localY)
			{
				chunk.maxPrecipitationHeight = (short)localY;
			}
			if (this.addBlockType == BlockType.WoodDoor)
			{
				chunk.SetBlockType(localX, localY + 1, localZ, BlockType.WoodDoorTop);
			}
			if (this.addBlockType == BlockType.IronDoor)
			{
				chunk.SetBlockType(localX, localY + 1, localZ, BlockType.IronDoorTop);
			}
			// The second halves of two-cell beds are written through the map rather than the
			// chunk, because the head may lie in a neighboring chunk. Furinature6 pairs with
			// Furinature7 and Furinature8 with Furinature9.
			if (this.addBlockType == BlockType.BedFeet)
			{
				this.map.SetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, BlockType.BedHead);
				this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, metaData);
			}
			if (this.addBlockType == BlockType.Furinature6)
			{
				this.map.SetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, BlockType.Furinature7);
				this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, metaData);
			}
			if (this.addBlockType == BlockType.Furinature8)
			{
				this.map.SetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, BlockType.Furinature9);
				this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, metaData);
			}
			if (this.addBlockType == BlockType.NEW_BED_01_FEET)
			{
				this.map.SetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, BlockType.NEW_BED_01_HEAD);
				this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, metaData);
			}
			if (this.addBlockType == BlockType.NEW_BED_02_FEET)
			{
				this.map.SetBlockType(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, BlockType.NEW_BED_02_HEAD);
				this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[headSide].x, targetY + BlockAdder.blockAdjacentOffset[headSide].y, targetZ + BlockAdder.blockAdjacentOffset[headSide].z, metaData);
			}
			// The tutorial records each placed type, and the positions of Wheat and Oven.
			if (this.world.isTutorial)
			{
				MonoInstance<TutorialManager>.instance.InsertPlacedBlock(this.addBlockType);
				if (this.addBlockType == BlockType.Wheat)
				{
					MonoInstance<TutorialManager>.instance.WheatPos = new Vector3i(targetX, targetY, targetZ);
				}
				if (this.addBlockType == BlockType.Oven)
				{
					MonoInstance<TutorialManager>.instance.OvenPos = new Vector3i(targetX, targetY, targetZ);
				}
			}
			// OnBlockAdd runs after the type and metadata are in place.
			newBlock.OnBlockAdd(this.world, targetX, targetY, targetZ);
			// If the block is above the column's stored height, sky light is recalculated from the
			// old height up to the new cell and the height is raised. Otherwise sky light is
			// recalculated around the cell with 0.
			if (newBlock.RenderAsNormalBlock())
			{
				int height = (int)chunk.GetHeight(localX, localZ);
				if (localY > height)
				{
					this.world.lightProcessor.RecalculateSkyLightAroundOnTop(targetX, targetZ, height, localY);
					chunk.SetHeight(localX, localZ, localY);
				}
				else
				{
					this.world.lightProcessor.RecalculateSkyLightAround(targetX, targetY, targetZ, 0);
				}
			}
			// Torch, Fire and Lamp pass 15 to the block-light recalculation, and LightFlower
			// passes 11.
			if (this.addBlockType == BlockType.Torch || this.addBlockType == BlockType.Fire || this.addBlockType == BlockType.Lamp)
			{
				this.world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 15);
			}
			else if (this.addBlockType == BlockType.LightFlower)
			{
				this.world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 11);
			}
			// A solid block passes 0 to the block-light recalculation and has its own sky light
			// cleared.
			if (newBlock.IsSolid())
			{
				this.world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 0);
				chunk.SetSkyLight(localX, localY, localZ, 0);
			}
			// Loop index i 0 to 3 covers sides 2 to 5 (-X, +Z, +X, -Z), and bit i of a fence's
			// metadata marks a link that way. The neighbor fence gets the opposite bit, (i + 2) %
			// 4. At i = 0 the -X neighbor gets bit 2, its +X link.
			if (newBlock.IsSolid() || newBlock.type == BlockType.Fence || newBlock.type == BlockType.FenceGate)
			{
				if (newBlock.type == BlockType.Fence)
				{
					// The new fence's bits are cleared before they are ORed in, so only current
					// neighbors count.
					this.map.SetBlockMetaData(targetX, targetY, targetZ, 0);
				}
				for (int i = 0; i < 4; i++)
				{
					int neighborSide = 2 + i;
					if (this.map.IsBlockExist(targetX + BlockAdder.blockAdjacentOffset[neighborSide].x, targetY + BlockAdder.blockAdjacentOffset[neighborSide].y, targetZ + BlockAdder.blockAdjacentOffset[neighborSide].z))
					{
						Block neighborBlock = this.map.GetBlock(targetX + BlockAdder.blockAdjacentOffset[neighborSide].x, targetY + BlockAdder.blockAdjacentOffset[neighborSide].y, targetZ + BlockAdder.blockAdjacentOffset[neighborSide].z);
						if (newBlock.type == BlockType.Fence && (neighborBlock.IsSolid() || neighborBlock.type == BlockType.Fence || neighborBlock.type == BlockType.FenceGate))
						{
							int blockMetaData = this.map.GetBlockMetaData(targetX, targetY, targetZ) | 1 << i;
							this.map.SetBlockMetaData(targetX, targetY, targetZ, blockMetaData);
						}
						if (neighborBlock.type == BlockType.Fence)
						{
							int neighborMetaData = this.map.GetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[neighborSide].x, targetY + BlockAdder.blockAdjacentOffset[neighborSide].y, targetZ + BlockAdder.blockAdjacentOffset[neighborSide].z) | 1 << (i + 2) % 4;
							this.map.SetBlockMetaData(targetX + BlockAdder.blockAdjacentOffset[neighborSide].x, targetY + BlockAdder.blockAdjacentOffset[neighborSide].y, targetZ + BlockAdder.blockAdjacentOffset[neighborSide].z, neighborMetaData);
						}
					}
				}
			}
			chunk.markedUpdate = true;
			chunk.isBlockDirty = true;
			// A two-cell block's second half may lie in the next chunk, which is saved too.
			this.map.GetChunk(targetX + BlockAdder.blockAdjacentOffset[headSide].x >> 4, targetZ + BlockAdder.blockAdjacentOffset[headSide].z >> 4).isBlockDirty = true;
			int edgeX = 0;
			int edgeZ = 0;
			// A cell on a chunk border also marks the chunk beside it for update. A corner cell
			// also marks the diagonal chunk, so local X 0 and Z 15 mark (cx-1, cz), (cx, cz+1) and
			// (cx-1, cz+1).
			if ((targetX & 15) == 0)
			{
				this.map.GetChunk(chunkX - 1, chunkZ).markedUpdate = true;
				edgeX = -1;
			}
			else if ((targetX & 15) == 15)
			{
				this.map.GetChunk(chunkX + 1, chunkZ).markedUpdate = true;
				edgeX = 1;
			}
			if ((targetZ & 15) == 0)
			{
				this.map.GetChunk(chunkX, chunkZ - 1).markedUpdate = true;
				edgeZ = -1;
			}
			else if ((targetZ & 15) == 15)
			{
				this.map.GetChunk(chunkX, chunkZ + 1).markedUpdate = true;
				edgeZ = 1;
			}
			if (edgeX != 0 && edgeZ != 0)
			{
				this.map.GetChunk(chunkX + edgeX, chunkZ + edgeZ).markedUpdate = true;
			}
			List<Chunk> allChunks = this.map.GetAllChunks();
			// Every chunk with isLightDirt set has the flag cleared and is marked for update,
			// which covers chunks touched by the light recalculations above.
			for (int j = 0; j < allChunks.Count; j++)
			{
				Chunk checkedChunk = allChunks[j];
				if (checkedChunk.isLightDirt)
				{
					checkedChunk.isLightDirt = false;
					checkedChunk.markedUpdate = true;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// The type set here is read by every later AddBlockAt call.
	/// </summary>
	public void ChangeCurrentBlockType(BlockType type)
	{
		this.addBlockType = type;
	}

	private Map map;

	private World world;

	private BlockType addBlockType = BlockType.GrassLand;

	/// <summary>
	/// Directional metadata, indexed by the side of the accepted support.
	/// </summary>
	private static int[] blockAdjacentMetaData = new int[]
	{
		6,
		5,
		4,
		2,
		3,
		1
	};

	/// <summary>
	/// Neighbor offsets by side index: up, down, -X, +Z, +X, -Z. The support search, bed heads and
	/// fence links all use this order.
	/// </summary>
	private static Vector3i[] blockAdjacentOffset = new Vector3i[]
	{
		new Vector3i(0, 1, 0),
		new Vector3i(0, -1, 0),
		new Vector3i(-1, 0, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(1, 0, 0),
		new Vector3i(0, 0, -1)
	};

	/// <summary>
	/// Vine bit positions plus one, indexed by the support side; AddBlockAt subtracts 1 before
	/// shifting.
	/// </summary>
	private static int[] blockVineAdjacentMetaData = new int[]
	{
		6,
		5,
		2,
		1,
		4,
		3
	};
}
