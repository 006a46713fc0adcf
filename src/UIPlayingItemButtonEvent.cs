using UnityEngine;

/// <summary>
/// A hotbar button; the index of the last one tapped is kept.
/// </summary>
public class UIPlayingItemButtonEvent : MonoBehaviour
{
    public static int currentIndex;
}
