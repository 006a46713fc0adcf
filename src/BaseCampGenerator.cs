using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the base camp around the player's first position, once a world.
/// </summary>
public class BaseCampGenerator
{
    public List<Chunk> populatedChunks;

    public BaseCampGenerator(Map map, int seed) { throw new NotImplementedException(); }

    public void GenerateBuildings(Vector3 position) { throw new NotImplementedException(); }
}
