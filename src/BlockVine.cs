/*
 * Vine block that attaches only to the side faces of solid blocks, rejecting Up and Down. It is
 * tinted with the biome's leaves colour, drops nothing, and picks its collision box from
 * single-bit metadata values.
 */
using UnityEngine;

public class BlockVine : Block {
    /// <summary>
    /// Rows 0 to 3 are 0.1-thick slabs against one face of the cell. Row 4 is the whole cell and
    /// serves as the fallback.
    /// </summary>
    private static float[][] vineAABBOffset = new float[][] {
        new float[] {0.0f, 0.0f, 0.9f, 1.0f, 1.0f, 1.0f},
        new float[] {0.0f, 0.0f, 0.0f, 0.1f, 1.0f, 1.0f},
        new float[] {0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 0.1f},
        new float[] {0.9f, 0.0f, 0.0f, 1.0f, 1.0f, 1.0f},
        new float[] {0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 1.0f}
    };

	public BlockVine (BlockType type) : base (type) {}

	public BlockVine (BlockType type, DiggingType material) : base (type, material) {}

	public override bool CanPlaceBlockAt (Block attachBlock, BlockFromDirection direction) {
		return direction != BlockFromDirection.Up && direction != BlockFromDirection.Down && attachBlock.IsSolid ();
	}

	public override Color ColorMultiplier (Biome biome, BlockType type) {
		return biome.GetLeavesColor ();
	}

    /// <summary>
    /// This overload looks up the biome from the map at each position, and the attribute points
    /// callers to the overload that takes a Biome.
    /// </summary>
    [System.ObsoleteAttribute("To avoid data race, directly get color from biome")]
	public override Color ColorMultiplier (Map map, int worldX, int worldY, int worldZ) {
		return Biome.biomeList[map.GetBiomeAt (worldX, worldZ)].GetLeavesColor ();
	}

	public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
		meshGenerator.AddVine (chunk, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	public override float[] GetAABBOffset (int metaData) {
		// Only metadata 1, 2, 4 and 8 map to a slab. Any other value, including a combination such
		// as 3, falls back to the whole cell at index 4.
		int factor = 4;
		if (metaData == 1) {
			factor = 0;
		} else if (metaData == 2) {
			factor = 1;
		} else if (metaData == 4) {
			factor = 2;
		} else if (metaData == 8) {
			factor = 3;
		}
		return vineAABBOffset[factor];
	}

    public override int GetDropItem(int metaData) {
        return -1;
    }
}
