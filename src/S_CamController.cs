using System;
using UnityEngine;

/// <summary>
/// The player's camera, turned by the swipe input.
/// </summary>
public class S_CamController : MonoInstance<S_CamController>
{
    public void UpdateRotate(Vector2 delta) { throw new NotImplementedException(); }
}
