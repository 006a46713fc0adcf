using System;
using UnityEngine;

/// <summary>
/// One saved world object: the prefab it is made from, where it stands and its parameters.
/// </summary>
[Serializable]
public class CWorldObjectSaveData
{
    public string prefabName;
    public Vector3 position;
    public Quaternion rotation;
    public CWorldObjectBaseParameters parameters;
}
