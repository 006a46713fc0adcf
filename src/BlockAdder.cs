using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the selected block type next to, or into, the block a ray hit. Map coordinates are world
/// coordinates shifted by World.centerAxis, and chunks are 16×16 columns with y kept whole.
/// </summary>
public class BlockAdder
{
	public BlockAdder(World _world, Map _map)
	{
		this.world = _world;
		this.map = _map;
	}

	/// <summary>
	/// Returns true only when the block was written.
	/// </summary>
	public bool AddBlockAt(Vector3 rayHitPos)
	{
		int num = MathHelper.FastFloor(rayHitPos.x);
		int num2 = MathHelper.FastFloor(rayHitPos.y);
		int num3 = MathHelper.FastFloor(rayHitPos.z);
		// Fractions of the hit inside its cell pick the face that was hit. For example, x 3.95
		// gives cell 3 and fraction 0.95.
		float num4 = rayHitPos.x - (float)num;
		float num5 = rayHitPos.y - (float)num2;
		float num6 = rayHitPos.z - (float)num3;
		num += MonoInstance<World>.instance.centerAxis.x;
		num2 += MonoInstance<World>.instance.centerAxis.y;
		num3 += MonoInstance<World>.instance.centerAxis.z;
		if (!this.map.IsBlockExist(num, num2, num3))
		{
			return false;
		}
		int num7 = num;
		int num8 = num2;
		int num9 = num3;
		Block block = this.map.GetBlock(num, num2, num3);
		int num10 = 0;
		int num11 = 0;
		// The byte cast keeps the index in 0–255. A type with no registered block gives null and
		// is refused.
		Block block2 = Block.blocks[(int)((byte)this.addBlockType)];
		if (block2 == null)
		{
			return false;
		}
		if (block.IsReplaceable() && block2.type == block.type)
		{
			return false;
		}
		// Non-replaceable targets go to the neighbor across the hit face, and so do fire and
		// lilies even on replaceable targets. Other replaceable targets are overwritten in place,
		// and num11 stays 0.
		if (!block.IsReplaceable() || block2.type == BlockType.Fire || block2.type == BlockType.WaterLily || block2.type == BlockType.WaterLilyPad)
		{
			float[] aabboffset = block.GetAABBOffset((int)this.map.GetBlockMetaData(num, num2, num3)) ?? new float[] { 0f, 0f, 0f, 1f, 1f, 1f };
			// Scales the hit into the block's own box and centers it on 0, so the largest
			// magnitude names the face. In a full box, (0.95, 0.5, 0.3) becomes (0.45, 0, -0.2),
			// which picks the +x neighbor. Equal magnitudes on x and y fall through to the z
			// branch.
			num4 = (num4 - aabboffset[0]) / (aabboffset[3] - aabboffset[0]) - 0.5f;
			num5 = (num5 - aabboffset[1]) / (aabboffset[4] - aabboffset[1]) - 0.5f;
			num6 = (num6 - aabboffset[2]) / (aabboffset[5] - aabboffset[2]) - 0.5f;
			float num12 = Mathf.Abs(num4);
			float num13 = Mathf.Abs(num5);
			float num14 = Mathf.Abs(num6);
			if (num12 > num13 && num12 > num14)
			{
				if (num4 > 0f)
				{
					num7++;
					// num11 is the blockAdjacentOffset index pointing from the new cell back to
					// the clicked block, so the support search tries that block first.
					num11 = 2;
				}
				else
				{
					num7--;
					num11 = 4;
				}
			}
			else if (num13 > num12 && num13 > num14)
			{
				if (num5 > 0f)
				{
					num8++;
					num11 = 1;
				}
				else
				{
					num8--;
					num11 = 0;
				}
			}
			else if (num6 > 0f)
			{
				num9++;
				num11 = 5;
			}
			else
			{
				num9--;
				num11 = 3;
			}
		}
		if (!this.map.IsBlockExist(num7, num8, num9))
		{
			return false;
		}
		AABB blockAABB = PhysicsHelper.GetBlockAABB(num7, num8, num9, false);
		// Refuses the cell if the player's box or any tracked animal's box overlaps it.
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
		if (block2.type == BlockType.Fire || block2.type == BlockType.WaterLily || block2.type == BlockType.WaterLilyPad)
		{
			if (this.map.GetBlockType(num7, num8, num9) != BlockType.Air)
			{
				return false;
			}
		}
		// A door top is only ever created as the second half of a door.
		if (block2.type == BlockType.WoodDoorTop || block2.type == BlockType.IronDoorTop)
		{
			return false;
		}
		if (block2.type == BlockType.WoodDoor || block2.type == BlockType.IronDoor)
		{
			// The door's top half needs air in the cell above.
			if (num8 < 127 && this.map.GetBlockType(num7, num8 + 1, num9) != BlockType.Air)
			{
				return false;
			}
		}
		// Tries the six neighbors starting at num11 and wrapping, so num11 4 tries 4, 5, 0, 1, 2,
		// 3. The first neighbor the block accepts sets the metadata; if none does, placement
		// fails.
		for (int k = 0; k < 6; k++)
		{
			int num15 = (num11 + k) % 6;
			if (!this.map.IsBlockExist(num7 + BlockAdder.blockAdjacentOffset[num15].x, num8 + BlockAdder.blockAdjacentOffset[num15].y, num9 + BlockAdder.blockAdjacentOffset[num15].z))
			{
				if (k == 5)
				{
					return false;
				}
			}
			else
			{
				Block block3 = this.map.GetBlock(num7 + BlockAdder.blockAdjacentOffset[num15].x, num8 + BlockAdder.blockAdjacentOffset[num15].y, num9 + BlockAdder.blockAdjacentOffset[num15].z);
				if (block2.CanPlaceBlockAt(block3, (BlockFromDirection)num15))
				{
					if (block2.IsDirectional())
					{
						num10 = BlockAdder.blockAdjacentMetaData[num15];
					}
					else if (block2.type == BlockType.Vine)
					{
						// The shift applies after the subtraction, so this is a single bit: table
						// value 2 gives 1 << 1 = 2, and 6 gives 32.
						num10 = 1 << BlockAdder.blockVineAdjacentMetaData[num15] - 1;
					}
					else if (block2.HasFrontFace())
					{
						// Facing follows the dominant horizontal axis from player to cell: 4
						// toward +x, 3 toward -x, 2 toward +z, otherwise 1. A cell at x 5 with the
						// player at x 2 and a z offset of 1 gives 4.
						Vector3 pos = MonoInstance<World>.instance.cytarenVib_Man.pos;
						int num16 = num7 - MonoInstance<World>.instance.centerAxis.x;
						int num17 = num9 - MonoInstance<World>.instance.centerAxis.z;
						float num18 = (float)num16 - pos.x;
						float num19 = (float)num17 - pos.z;
						if (Mathf.Abs(num18) > Mathf.Abs(num19))
						{
							if (num18 > 0f)
							{
								num10 = 4;
							}
							else
							{
								num10 = 3;
							}
						}
						else if (num19 > 0f)
						{
							num10 = 2;
						}
						else
						{
							num10 = 1;
						}
					}
					break;
				}
				if (k == 5)
				{
					return false;
				}
			}
		}
		// Splits map coordinates into chunk and local parts, so x 37 is chunk 2, local 5.
		int num20 = num7 >> 4;
		int num21 = num9 >> 4;
		int num22 = num7 & 15;
		int num23 = num8;
		int num24 = num9 & 15;
		Chunk chunk = this.map.GetChunk(num20, num21);
		// Re-reads the target cell; placement goes ahead only if it is replaceable and of a
		// different type.
		block = chunk.GetBlock(num22, num23, num24);
		if (block.IsReplaceable() && block2.type != block.type)
		{
			if (block.type == BlockType.Water)
			{
				MonoInstance<World>.instance.blockRemover.RemoveBlockAt(num7, num8, num9, true);
			}
			int num25 = 0;
			if (block2.type == BlockType.BedFeet || block2.type == BlockType.Furinature6 || block2.type == BlockType.Furinature8 || block2.type == BlockType.NEW_BED_01_FEET || block2.type == BlockType.NEW_BED_02_FEET)
			{
				// The head cell lies on the side away from the player: facing 1 is -z, 2 is +z, 3
				// is -x and 4 is +x. Any other facing leaves index 0, the cell above. That cell
				// must exist and be air.
				switch (num10)
				{
				case 1:
					num25 = 5;
					break;
				case 2:
					num25 = 3;
					break;
				case 3:
					num25 = 2;
					break;
				case 4:
					num25 = 4;
					break;
				}
				if (!this.map.IsBlockExist(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z) || this.map.GetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z) != BlockType.Air)
				{
					return false;
				}
			}
			UnityEngine.Debug.Log("num ===" + num7 + ",num 8==" + num8 + ",num9 ==" + num9);
			if (this.world.isTutorial && !MonoInstance<TutorialManager>.instance.CheckBuildingComplete(this.addBlockType, new Vector3i(num7, num8, num9)))
			{
				return false;
			}
			if (block2.IsDirectional() || block2.type == BlockType.Vine || block2.HasFrontFace())
			{
				if (num10 < 0)
				{
					return false;
				}
				chunk.SetBlockMetaData(num22, num23, num24, num10);
				if (this.addBlockType == BlockType.WoodDoor || this.addBlockType == BlockType.IronDoor)
				{
					// A door's top half shares the bottom's facing.
					chunk.SetBlockMetaData(num22, num23 + 1, num24, num10);
				}
			}
			else
			{
				chunk.SetBlockMetaData(num22, num23, num24, 0);
			}
			MonoInstance<AudioManager>.instance.PlayDigFinishAudio(block2.material);
			chunk.SetBlockType(num22, num23, num24, this.addBlockType);
			if ((int)chunk.maxPrecipitationHeight < num23)
			{
				chunk.maxPrecipitationHeight = (short)num23;
			}
			if (this.addBlockType == BlockType.WoodDoor)
			{
				chunk.SetBlockType(num22, num23 + 1, num24, BlockType.WoodDoorTop);
			}
			if (this.addBlockType == BlockType.IronDoor)
			{
				chunk.SetBlockType(num22, num23 + 1, num24, BlockType.IronDoorTop);
			}
			if (this.addBlockType == BlockType.BedFeet)
			{
				// The second half is written through the map, not the chunk, because it can fall
				// in the neighboring chunk.
				this.map.SetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, BlockType.BedHead);
				this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, num10);
			}
			if (this.addBlockType == BlockType.Furinature6)
			{
				this.map.SetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, BlockType.Furinature7);
				this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, num10);
			}
			if (this.addBlockType == BlockType.Furinature8)
			{
				this.map.SetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, BlockType.Furinature9);
				this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, num10);
			}
			if (this.addBlockType == BlockType.NEW_BED_01_FEET)
			{
				this.map.SetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, BlockType.NEW_BED_01_HEAD);
				this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, num10);
			}
			if (this.addBlockType == BlockType.NEW_BED_02_FEET)
			{
				this.map.SetBlockType(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, BlockType.NEW_BED_02_HEAD);
				this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num25].x, num8 + BlockAdder.blockAdjacentOffset[num25].y, num9 + BlockAdder.blockAdjacentOffset[num25].z, num10);
			}
			if (this.world.isTutorial)
			{
				MonoInstance<TutorialManager>.instance.InsertPlacedBlock(this.addBlockType);
				if (this.addBlockType == BlockType.Wheat)
				{
					MonoInstance<TutorialManager>.instance.WheatPos = new Vector3i(num7, num8, num9);
				}
				if (this.addBlockType == BlockType.Oven)
				{
					MonoInstance<TutorialManager>.instance.OvenPos = new Vector3i(num7, num8, num9);
				}
			}
			block2.OnBlockAdd(this.world, num7, num8, num9);
			if (block2.RenderAsNormalBlock())
			{
				// Sky light is recalculated with the old column height before SetHeight raises it.
				int height = (int)chunk.GetHeight(num22, num24);
				if (num23 > height)
				{
					this.world.lightProcessor.RecalculateSkyLightAroundOnTop(num7, num9, height, num23);
					chunk.SetHeight(num22, num24, num23);
				}
				else
				{
					this.world.lightProcessor.RecalculateSkyLightAround(num7, num8, num9, 0);
				}
			}
			if (this.addBlockType == BlockType.Torch || this.addBlockType == BlockType.Fire || this.addBlockType == BlockType.Lamp)
			{
				// Light sources are seeded at their level: 15 for torch, fire and lamp, 11 for the
				// light flower.
				this.world.lightProcessor.RecalculateBlockLightAround(num7, num8, num9, 15);
			}
			else if (this.addBlockType == BlockType.LightFlower)
			{
				this.world.lightProcessor.RecalculateBlockLightAround(num7, num8, num9, 11);
			}
			// A solid block blocks light, so surrounding block light is recalculated with this
			// cell at 0 and its sky light cleared.
			if (block2.IsSolid22())
			{
				this.world.lightProcessor.RecalculateBlockLightAround(num7, num8, num9, 0);
				chunk.SetSkyLight(num22, num23, num24, 0);
			}
			if (block2.IsSolid22() || block2.type == BlockType.Fence || block2.type == BlockType.FenceGate)
			{
				if (block2.type == BlockType.Fence)
				{
					// Fence bits are rebuilt from zero. Bit i stands for neighbor index 2+i: bit 0
					// is -x, 1 is +z, 2 is +x, 3 is -z.
					this.map.SetBlockMetaData(num7, num8, num9, 0);
				}
				for (int i = 0; i < 4; i++)
				{
					int num26 = 2 + i;
					if (this.map.IsBlockExist(num7 + BlockAdder.blockAdjacentOffset[num26].x, num8 + BlockAdder.blockAdjacentOffset[num26].y, num9 + BlockAdder.blockAdjacentOffset[num26].z))
					{
						Block block4 = this.map.GetBlock(num7 + BlockAdder.blockAdjacentOffset[num26].x, num8 + BlockAdder.blockAdjacentOffset[num26].y, num9 + BlockAdder.blockAdjacentOffset[num26].z);
						if (block2.type == BlockType.Fence && (block4.IsSolid22() || block4.type == BlockType.Fence || block4.type == BlockType.FenceGate))
						{
							int blockMetaData = this.map.GetBlockMetaData(num7, num8, num9) | 1 << i;
							this.map.SetBlockMetaData(num7, num8, num9, blockMetaData);
						}
						if (block4.type == BlockType.Fence)
						{
							// A neighboring fence gains the opposite bit (i+2)%4, so a fence on
							// our -x side (bit 0) gets bit 2. Placed solid blocks and fence gates
							// also attach to fences this way.
							int blockMetaData2 = this.map.GetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num26].x, num8 + BlockAdder.blockAdjacentOffset[num26].y, num9 + BlockAdder.blockAdjacentOffset[num26].z) | 1 << (i + 2) % 4;
							this.map.SetBlockMetaData(num7 + BlockAdder.blockAdjacentOffset[num26].x, num8 + BlockAdder.blockAdjacentOffset[num26].y, num9 + BlockAdder.blockAdjacentOffset[num26].z, blockMetaData2);
						}
					}
				}
			}
			chunk.markedUpdate = true;
			chunk.isBlockDirty = true;
			// A two-cell block's second half may lie in the next chunk, which is saved too.
			this.map.GetChunk(num7 + BlockAdder.blockAdjacentOffset[num25].x >> 4, num9 + BlockAdder.blockAdjacentOffset[num25].z >> 4).isBlockDirty = true;
			int num27 = 0;
			int num28 = 0;
			// A block on a chunk edge also changes the neighbor's mesh, so that chunk is rebuilt.
			// A corner cell marks three chunks: local x 0 and z 15 marks (cx-1,cz), (cx,cz+1) and
			// (cx-1,cz+1).
			if ((num7 & 15) == 0)
			{
				this.map.GetChunk(num20 - 1, num21).markedUpdate = true;
				num27 = -1;
			}
			else if ((num7 & 15) == 15)
			{
				this.map.GetChunk(num20 + 1, num21).markedUpdate = true;
				num27 = 1;
			}
			if ((num9 & 15) == 0)
			{
				this.map.GetChunk(num20, num21 - 1).markedUpdate = true;
				num28 = -1;
			}
			else if ((num9 & 15) == 15)
			{
				this.map.GetChunk(num20, num21 + 1).markedUpdate = true;
				num28 = 1;
			}
			if (num27 != 0 && num28 != 0)
			{
				this.map.GetChunk(num20 + num27, num21 + num28).markedUpdate = true;
			}
			// Chunks with dirty light are queued for rebuild and the flag is cleared.
			List<Chunk> allChunks = this.map.GetAllChunks();
			for (int j = 0; j < allChunks.Count; j++)
			{
				Chunk chunk2 = allChunks[j];
				if (chunk2.isLightDirt)
				{
					chunk2.isLightDirt = false;
					chunk2.markedUpdate = true;
				}
			}
			return true;
		}
		return false;
	}

	public void ChangeCurrentBlockType(BlockType type)
	{
		this.addBlockType = type;
	}

	private Map map;

	private World world;

	private BlockType addBlockType = BlockType.GrassLand;

	/// <summary>
	/// Metadata for directional blocks, indexed like blockAdjacentOffset by the neighbor the block
	/// attaches to.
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
	/// Neighbor order is up, down, -x, +z, +x, -z, which makes 0/1, 2/4 and 3/5 opposite pairs.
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
	/// Vine attachment side for each neighbor index; AddBlockAt turns it into a bit.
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
