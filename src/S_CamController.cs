using UnityEngine;

/// <summary>
/// The player's camera, turned by the swipe input.
/// </summary>
public class S_CamController : MonoInstance<S_CamController>
{
    // Degrees turned per pixel swiped, by GlobalData.SensitivityLevel (low, medium, high).
    private static readonly float[] degreesPerPixel = new float[] { 0.1f, 0.2f, 0.3f };
    // The view looks at most this far up or down.
    private const float MAX_PITCH = 89f;

    /// <summary>
    /// A swipe right turns the view right, a swipe up looks up (down with reverse Y).
    /// </summary>
    public void UpdateRotate(Vector2 delta)
    {
        float factor = degreesPerPixel[(int)GlobalData.sensitivityLevel];
        Vector3 angles = base.transform.eulerAngles;
        float pitch = angles.x > 180f ? angles.x - 360f : angles.x;
        float yaw = angles.y + delta.x * factor;
        float deltaPitch = delta.y * factor;
        if (GlobalData.reverseYAxis)
        {
            deltaPitch = -deltaPitch;
        }
        pitch = Mathf.Clamp(pitch - deltaPitch, -MAX_PITCH, MAX_PITCH);
        base.transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
    }
}
