using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event that passes a point (where a sound came from).
/// </summary>
[Serializable]
public class MyVector3Event : UnityEvent<Vector3>
{
}
