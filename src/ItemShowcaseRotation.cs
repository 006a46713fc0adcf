using UnityEngine;

/// <summary>
/// Turns a pickup's showcase model while it lies in the world.
/// </summary>
public class ItemShowcaseRotation : MonoBehaviour
{
}
