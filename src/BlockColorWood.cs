/*
 * Wood block whose color multiplier is the biome's wood color for the requested block type, passed
 * straight through.
 */
using UnityEngine;
using LitJson;

public class BlockColorWood : Block {

    public BlockColorWood (BlockType type) : base(type) {

    }

    public BlockColorWood (BlockType type, DiggingType material) : base (type, material) {

    }

    public override Color ColorMultiplier (Biome biome, BlockType type) {
        return biome.GetWoodColor (type);
    }
}
