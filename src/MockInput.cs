using UnityEngine;

/// <summary>
/// A touch the tutorial makes in the player's place.
/// </summary>
public class MockInput
{
    public enum InputType
    {
        Down,
        Stay,
        Up,
    }

    public bool IsEnabled;
    public InputType TouchType;
    public Vector2 TouchPosition;
}
