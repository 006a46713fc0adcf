using System;
using UnityEngine;

/// <summary>
/// A climate zone: the tints its grass, leaves and wood take.
/// </summary>
public class Biome
{
    public static Biome[] biomeList;

    public Color GetWoodColor() { throw new NotImplementedException(); }

    public Color GetWoodColor(BlockType type) { throw new NotImplementedException(); }

    public Color GetGrassLandColor() { throw new NotImplementedException(); }

    public Color GetLeavesColor() { throw new NotImplementedException(); }

    public Color GetCorrodedLeavesColor() { throw new NotImplementedException(); }
}
