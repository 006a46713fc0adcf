using UnityEngine;

/// <summary>
/// Single-player game mode choice, made by the main menu for its object.
/// </summary>
public class danliyouximoshixuanze
{
    public GameObject gameObject;
}
