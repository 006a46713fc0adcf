/*
 * Torch block that can be placed on any face of a solid block except from Up, with metadata 1 to 5
 * giving its mounting. The metadata picks the collision box and the flame position, and it decides
 * which dug neighbour removes the torch. Building the mesh also creates a fire particle keyed by
 * the block's world position. Destroying the block recycles that particle by the same key.
 */
using UnityEngine;

public class BlockTorch : Block {
	public BlockTorch (BlockType type) : base (type) {}

	public BlockTorch (BlockType type, DiggingType material) : base (type, material) {}

	public override bool CanPlaceBlockAt (Block attachBlock, BlockFromDirection direction) {
		return direction != BlockFromDirection.Up && attachBlock.IsSolid ();
	}

	public override DiggingConvertType ConvertAfterDiggingAround (BlockFromDirection direction, int metaData) {
		// Only these five direction and metadata pairs turn the torch into air, for example
		// metadata 5 with Down. Any other digging leaves it in place.
		if ((direction == BlockFromDirection.Back && metaData == 1)
			|| (direction == BlockFromDirection.Forward && metaData == 2)
			|| (direction == BlockFromDirection.Right && metaData == 3)
			|| (direction == BlockFromDirection.Left && metaData == 4)
			|| (direction == BlockFromDirection.Down && metaData == 5)) {
			return DiggingConvertType.Air;
		}

		return DiggingConvertType.None;
	}

    /// <summary>
    /// Each row is the box for metadata minus one, and in every row the first three values are no
    /// larger than the last three. For example, metadata 5 spans 0.4 to 0.6 across and 0.0 to 0.6
    /// up.
    /// </summary>
    private static float[][] torchAABBOffset = new float[][] {
        new float[] {0.4f, 0.2f, 0.0f, 0.6f, 0.8f, 0.4f},
        new float[] {0.4f, 0.2f, 0.6f, 0.6f, 0.8f, 1.0f},
        new float[] {0.6f, 0.2f, 0.4f, 1.0f, 0.8f, 0.6f},
        new float[] {0.0f, 0.2f, 0.4f, 0.4f, 0.8f, 0.6f},
        new float[] {0.4f, 0.0f, 0.4f, 0.6f, 0.6f, 0.6f}
    };

	/// <summary>
	/// Flame offsets inside the cell, indexed by metadata minus one. The wall mountings sit at
	/// height 0.8 and metadata 5 sits at 0.6.
	/// </summary>
	private static Vector3[] torchFirePosList = {
        new Vector3(0.5f, 0.8f, 0.3f),
        new Vector3(0.5f, 0.8f, 0.7f), 
        new Vector3(0.7f, 0.8f, 0.5f), 
        new Vector3(0.3f, 0.8f, 0.5f), 
        new Vector3(0.5f, 0.6f, 0.5f), 
        new Vector3(0.5f, 0.6f, 0.5f)
    };

    public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
        meshGenerator.AddTorch(chunk, blockX, blockY, blockZ, x, y, z, blockLight);

        var metaData = map.GetBlockMetaData(blockX, blockY, blockZ);
        Vector3i blockPos = new Vector3i(blockX, blockY, blockZ);
        // The particle is placed in the frame relative to centerAxis but keyed by the absolute
        // blockPos. For example, metadata 2 at (10,5,3) with centerAxis (8,0,0) gives
        // (2.5,5.8,3.7).
        Vector3i shortBlockPos = blockPos - MonoInstance<World>.instance.centerAxis;
        MonoInstance<ParticleController>.instance.Create(ParticleType.TorchFire, blockPos, (Vector3)shortBlockPos + torchFirePosList[metaData - 1]);
    }

    public override float[] GetAABBOffset(int metaData) {
        // Metadata outside 1 to 5 returns null instead of a box.
        if (metaData >= 1 && metaData <= torchAABBOffset.Length) {
            return torchAABBOffset[metaData - 1];
        }

        return null;
    }

    public override bool IsDirectional() {
        return true;
    }

    /// <summary>
    /// This uses the same world position that GenBlockMesh used to key the particle, so it recycles
    /// that torch's flame.
    /// </summary>
    public override void OnBlockDestroy(World world, int worldX, int worldY, int worldZ) {
        MonoInstance<ParticleController>.instance.Recycle(ParticleType.TorchFire, new Vector3i(worldX, worldY, worldZ));
    }
}
