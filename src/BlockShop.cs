/*
 * Two block types: a shop block whose hit plays an interface sound and counts as handled only
 * while the playing UI is active, and a corroded surface dirt block that always drops item 45.
 */
using UnityEngine;

public class BlockShop : Block {
	public BlockShop (BlockType type) : base (type) {}

	public BlockShop (BlockType type, DiggingType material) : base (type, material) {}

	public override bool OnHit (AABB hitAABB) {
        MonoInstance<AudioManager>.instance.PlayBlockInterface();

        // The interface sound has already played before this check, so it plays even when the hit
        // is rejected.
        if (!MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active) {
            return false;
        }

        return true;
	}
}


public class BlockSurfaceCorrodedDirt : Block {
    public BlockSurfaceCorrodedDirt(BlockType type) : base(type) { }

    public BlockSurfaceCorrodedDirt(BlockType type, DiggingType material) : base(type, material) { }

    public override int GetDropItem(int metaData) {
        return 45;
    }
}
