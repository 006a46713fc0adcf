/*
 * Crafting table block: a hit plays the block interface sound, opens the crafting interface and
 * returns true.
 */
using UnityEngine;

public class BlockCraftingTable : Block {

	public BlockCraftingTable (BlockType type) : base(type) {

	}

	public BlockCraftingTable (BlockType type, DiggingType material) : base (type, material) {

	}

	public override bool OnHit (AABB hitAABB) {
		MonoInstance<AudioManager>.instance.PlayBlockInterface ();
		MonoInstance<GameSceneController>.instance.ShowCraftingInterface();
		return true;
	}
}
