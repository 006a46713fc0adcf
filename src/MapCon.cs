using UnityEngine;

/// <summary>
/// The minimap, turned with the view.
/// </summary>
public class MapCon : MonoBehaviour
{
    // Degrees turned per pixel dragged.
    private const float DEGREES_PER_PIXEL = 0.2f;

    /// <summary>
    /// A horizontal drag turns the map about the vertical axis.
    /// </summary>
    public void UpdateRotate(Vector3 rotation)
    {
        base.transform.Rotate(Vector3.up, -rotation.x * DEGREES_PER_PIXEL, Space.World);
    }
}
