/*
 * Serializable link from an interior id to its root object and entrance point.
 */
using UnityEngine;

[System.Serializable]
public class CInterior
{
    public int id;

    public GameObject interiorObject;

    public Transform interiorEntrancePoint;
}
