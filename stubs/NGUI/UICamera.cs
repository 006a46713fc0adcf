// Stand-in for NGUI's UICamera: the UI's raycast; no UI collider is hit without a screen.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = default(RaycastHit);
        lastHit = hit;
        return false;
    }
}
