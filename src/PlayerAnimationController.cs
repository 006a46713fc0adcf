using System;
using UnityEngine;

/// <summary>
/// The player's body and its first or third person view.
/// </summary>
public class PlayerAnimationController : MonoBehaviour
{
    public static bool isThirdView;
    public static PlayerAnimationController Instance;

    public void SetThridPlayerView() { throw new NotImplementedException(); }
}
