using UnityEngine;

/// <summary>
/// The on-screen stick that moves the player.
/// </summary>
public class JoyStick : MonoBehaviour
{
    public bool isInActiveState;
    public int currentTouchID;
    public Vector2 position;

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hiding lets go of the stick, so the player stops.
    /// </summary>
    public void Hide()
    {
        isInActiveState = false;
        position = Vector2.zero;
        base.gameObject.SetActive(false);
    }
}
