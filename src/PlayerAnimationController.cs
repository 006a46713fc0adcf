using UnityEngine;

/// <summary>
/// The player's body and its first or third person view. In first person the camera is at the eyes and
/// the hand is seen; in third person it stands back behind the head, along the view, and the body is
/// seen. Either way the camera's direction is the view that moves, digs and places.
/// </summary>
public class PlayerAnimationController : MonoBehaviour
{
    public static bool isThirdView;
    public static PlayerAnimationController Instance;

    // In third person the camera stands this far behind the eyes.
    private const float THIRD_VIEW_DISTANCE = 3f;

    public Transform cameraTransform;
    // The eyes, in the player's space.
    public Vector3 eyePosition;
    public GameObject body;
    public GameObject hand;

    /// <summary>
    /// How far the camera stands behind the eyes: 0 in first person.
    /// </summary>
    public static float ViewDistance
    {
        get { return isThirdView ? THIRD_VIEW_DISTANCE : 0f; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SetThridPlayerView();
    }

    /// <summary>
    /// Shows the body or the hand for the view chosen (isThirdView) and puts the camera there.
    /// </summary>
    public void SetThridPlayerView()
    {
        body.SetActive(isThirdView);
        hand.SetActive(!isThirdView);
        LateUpdate();
    }

    private void LateUpdate()
    {
        cameraTransform.position = transform.TransformPoint(eyePosition) - cameraTransform.forward * ViewDistance;
    }
}
