using UnityEngine;

/// <summary>
/// Sits on the player canvas (CanvasPlayer) to tell when the pointer is over the UI.
/// </summary>
public class MyUIHoverListener : MonoBehaviour
{
}
