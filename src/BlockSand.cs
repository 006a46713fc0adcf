/*
 * Sand block that only passes its type and material to Block.
 */
using UnityEngine;

public class BlockSand : Block {
	public BlockSand (BlockType type) : base (type) {}

	public BlockSand (BlockType type, DiggingType material) : base (type, material) {}
}
