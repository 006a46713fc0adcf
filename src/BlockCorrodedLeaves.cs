/*
 * Leaves block tinted by the biome's single corroded-leaves color, whatever block type is asked
 * for, and returning -1 as its drop item.
 */
using UnityEngine;
using System;
using LitJson;

public class BlockCorrodedLeaves : Block {

    public BlockCorrodedLeaves (BlockType type) : base(type) {

    }

    public BlockCorrodedLeaves (BlockType type, DiggingType material) : base (type, material) {

    }

    public override Color ColorMultiplier (Biome biome, BlockType type) {
        return biome.GetCorrodedLeavesColor ();
    }

    [Obsolete("To avoid data race, directly get color from biome")]
    public override Color ColorMultiplier (Map map, int worldX, int worldY, int worldZ) {
        // Resolves the biome by indexing Biome.biomeList with the map's biome id at this column,
        // then reads the same color as the other overload.
        return Biome.biomeList [map.GetBiomeAt (worldX, worldZ)].GetCorrodedLeavesColor ();
    }

    public override int GetDropItem (int metaData) {
        return -1;
    }
}
