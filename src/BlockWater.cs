/*
 * Water block that renders as liquid and drops nothing. Digging next to it from any direction
 * except Up turns it into still water. Hitting it with an empty bucket swaps the bucket for a
 * water bucket, removes this block and sets the block type to place to still water.
 */
using UnityEngine;

public class BlockWater : Block {
	public BlockWater (BlockType type) : base (type) {}

	public BlockWater (BlockType type, DiggingType material) : base (type, material) {}

	public override DiggingConvertType ConvertAfterDiggingAround (BlockFromDirection direction, int metaData) {
		if (direction != BlockFromDirection.Up) {
			return DiggingConvertType.WaterStill;
		}
		return DiggingConvertType.None;
	}

	public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
        meshGenerator.AddLiquid(chunk, type, x, y, z, blockLight);    
	}

    public override int GetDropItem(int metaData) {
        return -1;
    }

	public override bool OnHit (AABB hitAABB) {
        // Any held item other than the empty bucket leaves the hit unhandled and causes no side
        // effects.
        if (MonoInstance<World>.instance.handHolder.currentHoldItemId != Item.emptyBucket.id) {
            return false;
        }

        MonoInstance<AudioManager>.instance.PlayBlockWater();

        MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItem(Item.waterBucket.id);

        // The hit box position is relative to centerAxis, so centerAxis is added back to get the
        // world coordinates to remove.
        var fillVec = (Vector3i)hitAABB.getPos();
        fillVec = fillVec + MonoInstance<World>.instance.centerAxis;
        MonoInstance<World>.instance.blockRemover.RemoveBlockAt(fillVec.x, fillVec.y, fillVec.z, false);
        MonoInstance<World>.instance.blockAdder.ChangeCurrentBlockType(BlockType.WaterStill);
        return true;
	}
}
