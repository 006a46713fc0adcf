/*
 * Holds the tints for the ground, leaves and wood of each climate zone. The four shared instances
 * in biomeList are indexed by the constants PLAIN to CORRODED, the same numbers the terrain
 * generator writes into chunk.biomes, so the list order must match them. Dyed woods have fixed
 * colours; all other wood takes the biome's own tint.
 */
using System;
using UnityEngine;

/// <summary>
/// A climate zone: the tints its grass, leaves and wood take.
/// </summary>
public class Biome
{
    public const int PLAIN = 0;
    public const int DESERT = 1;
    public const int SNOW = 2;
    public const int CORRODED = 3;

    /// <summary>
    /// Each entry gives grass, leaves, then wood, in the constructor's order.
    /// </summary>
    public static Biome[] biomeList = new Biome[]
    {
        new Biome(new Color(0.55f, 0.8f, 0.35f), new Color(0.4f, 0.7f, 0.3f), new Color(1f, 1f, 1f)),
        new Biome(new Color(0.75f, 0.75f, 0.4f), new Color(0.6f, 0.65f, 0.35f), new Color(0.95f, 0.9f, 0.8f)),
        new Biome(new Color(0.8f, 0.9f, 0.9f), new Color(0.55f, 0.7f, 0.65f), new Color(0.9f, 0.9f, 0.95f)),
        new Biome(new Color(0.55f, 0.4f, 0.6f), new Color(0.5f, 0.35f, 0.6f), new Color(0.8f, 0.7f, 0.85f)),
    };

    private Color grassLandColor;
    private Color leavesColor;
    private Color woodColor;

    public Biome(Color grassLandColor, Color leavesColor, Color woodColor)
    {
        this.grassLandColor = grassLandColor;
        this.leavesColor = leavesColor;
        this.woodColor = woodColor;
    }

    public Color GetWoodColor()
    {
        return woodColor;
    }

    /// <summary>
    /// The colour of a coloured wood; plain wood takes the biome's tint.
    /// </summary>
    public Color GetWoodColor(BlockType type)
    {
        switch (type) {
        case BlockType.WhiteWood: return Color.white;
        case BlockType.YellowWood: return new Color(0.95f, 0.85f, 0.3f);
        case BlockType.RedWood: return new Color(0.85f, 0.3f, 0.25f);
        case BlockType.GreenWood: return new Color(0.35f, 0.75f, 0.35f);
        case BlockType.BlueWood: return new Color(0.3f, 0.45f, 0.9f);
        case BlockType.PurpleWood: return new Color(0.6f, 0.35f, 0.8f);
        case BlockType.BlackWood: return new Color(0.2f, 0.2f, 0.2f);
        case BlockType.OrangeWood: return new Color(0.95f, 0.6f, 0.2f);
        // Any block type not listed, plain wood included, gets this biome's woodColor.
        default: return woodColor;
        }
    }

    public Color GetGrassLandColor()
    {
        return grassLandColor;
    }

    public Color GetLeavesColor()
    {
        return leavesColor;
    }

    /// <summary>
    /// Corroded leaves are purple in every biome, darker outside the corroded one.
    /// </summary>
    public Color GetCorrodedLeavesColor()
    {
        // Compares the instance, not the colours, so only the shared biomeList entry counts as
        // corroded; a separately built Biome with the same tints gets the fixed colour.
        return this == biomeList[CORRODED] ? leavesColor : new Color(0.45f, 0.3f, 0.5f);
    }
}
