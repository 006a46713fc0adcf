using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the slot's world file ({slot}-quick_World.zip) holds: the island's cells, the monuments and the objects kept
/// on the map with their parameters, the interiors' items, where the player stands and the time of day.
/// </summary>
[Serializable]
public class CWorldSaveData
{
    public int worldSize;
    public float cellSize;
    /// <summary>
    /// The random seed MapObjectsPlacer generated the island from.
    /// </summary>
    public int islandSeed;
    /// <summary>
    /// Cell types and discovered flags, cell (x, y) at x * worldSize + y.
    /// </summary>
    public float[] cellTypes;
    public bool[] discovered;

    public Vector3 playerPosition;
    public Quaternion playerRotation;

    public int currentDay;
    public float currentDayTime;
    public bool isInHouse;
    public Vector3 interiorExitPoint;

    /// <summary>
    /// Monuments in the order GenerateMonuments made them; monumentDetaches holds the parameters of every world object
    /// inside them, in the same order.
    /// </summary>
    public List<CWorldObjectSaveData> monuments = new List<CWorldObjectSaveData>();
    public List<CWorldObjectBaseParameters> monumentDetaches = new List<CWorldObjectBaseParameters>();

    /// <summary>
    /// Objects that CWorld.CreateObject put on the map to be saved.
    /// </summary>
    public List<CWorldObjectSaveData> objects = new List<CWorldObjectSaveData>();

    public List<CWorldObjectBaseParameters> interiorDetaches = new List<CWorldObjectBaseParameters>();
}
