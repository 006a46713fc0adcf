using System;

/// <summary>
/// The seeded number generator of the world generation.
/// </summary>
public class LCG
{
    public static void SetSeed(int seed) { throw new NotImplementedException(); }
}
