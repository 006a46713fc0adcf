using System;
using UnityEngine;

/// <summary>
/// The on-screen stick that moves the player.
/// </summary>
public class JoyStick : MonoBehaviour
{
    public bool isInActiveState;
    public int currentTouchID;
    public Vector2 position;

    public void Show() { throw new NotImplementedException(); }

    public void Hide() { throw new NotImplementedException(); }
}
