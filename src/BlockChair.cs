/*
 * Chair block whose metadata, 0 through 8, selects one of nine boxes and cycles between facings
 * when the chair is hit. Any neighbor for which CanDigging is true is accepted as support. On a
 * hit, OnHit shifts the hit box position by centerAxis into map coordinates. It then splits that
 * position into chunk and local indices and replaces the cell's metadata through indexTransform.
 * Finally it marks the chunk for update and saving.
 */
using UnityEngine;

public class BlockChair : Block
{
	public BlockChair(BlockType type) : base(type)
	{
		// Entry 0 is a full cube. Entries 1, 2, 5 and 6 are slabs from 0.4 to 0.6 in Z, and
		// entries 3, 4, 7 and 8 are slabs from 0.4 to 0.6 in X.
		this.fenceGateAABBOffset = new float[][]
		{
			new float[]
			{
				0f,
				0f,
				0f,
				1f,
				1f,
				1f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			}
		};
	}

	public BlockChair(BlockType type, DiggingType material) : base(type, material)
	{
		this.fenceGateAABBOffset = new float[][]
		{
			new float[]
			{
				0f,
				0f,
				0f,
				1f,
				1f,
				1f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0f,
				0f,
				0.4f,
				1f,
				1f,
				0.6f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			},
			new float[]
			{
				0.4f,
				0f,
				0f,
				0.6f,
				1f,
				1f
			}
		};
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		// Any support side is accepted if that block reports CanDigging.
		return attachBlock.CanDigging();
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddChair(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override float[] GetAABBOffset(int metaData)
	{
		// Metadata indexes the nine-entry table directly, so only 0 through 8 have a box.
		return this.fenceGateAABBOffset[metaData];
	}

	public override bool OnHit(AABB hitAABB)
	{
		MonoInstance<AudioManager>.instance.PlayBlockInterface();
		Vector3i vector3i = (Vector3i)hitAABB.getPos();
		vector3i += MonoInstance<World>.instance.centerAxis;
		int chunkX = vector3i.x >> 4;
		int chunkZ = vector3i.z >> 4;
		int blockX = vector3i.x & 15;
		int y = vector3i.y;
		int blockZ = vector3i.z & 15;
		Chunk chunk = MonoInstance<World>.instance.cytarenVib_Map.GetChunk(chunkX, chunkZ);
		int blockMetaData = chunk.GetBlockMetaData(blockX, y, blockZ);
		// indexTransform swaps 1 with 5, 2 with 6, 3 with 7 and 4 with 8, and leaves 0 as 0. Two
		// hits therefore restore the first value, and the box shape stays the same, because each
		// swapped pair shares a slab.
		chunk.SetBlockMetaData(blockX, y, blockZ, BlockChair.indexTransform[blockMetaData]);
		chunk.markedUpdate = true;
		chunk.isBlockDirty = true;
		return true;
	}

	private float[][] fenceGateAABBOffset;

	/// <summary>
	/// Next metadata for each current metadata, applied on every hit.
	/// </summary>
	public static int[] indexTransform = new int[]
	{
		0,
		5,
		6,
		7,
		8,
		1,
		2,
		3,
		4
	};
}
