using System;
using UnityEngine;

/// <summary>
/// A kind of world object (prefab) with its pool of copies, or one placed monument.
/// </summary>
[Serializable]
public class CWorldGameObject
{
    public GameObject prefab;
    public string prefabName;
    public Vector3 position;
    public CWorldObjectBase worldObject;
    public int monumentsMaxCount;

    [Header("Pool")]
    public int poolSize;
    public CWorldGameObject poolLocation;
    [HideInInspector]
    public GameObject[] pool;
    [HideInInspector]
    public int poolResizedSize;
}
