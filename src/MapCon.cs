using System;
using UnityEngine;

/// <summary>
/// The minimap, turned with the view.
/// </summary>
public class MapCon : MonoBehaviour
{
    public void UpdateRotate(Vector3 rotation) { throw new NotImplementedException(); }
}
