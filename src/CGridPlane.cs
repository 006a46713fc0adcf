/*
 * On a click, moves the build marker to the clicked point at the marker's height, shifted by -1 on
 * X and Z, and snaps it to the grid. The first click after each enable is ignored, as are clicks
 * while the marker has started.
 */
using UnityEngine;

public class CGridPlane : MonoBehaviour
{
    public CDraggableBuildMarker buildMarker;
    private bool firstIgnore = true;
    void OnEnable()
    {
        firstIgnore = true;
    }
    private void MouseClick(Vector3 pos)
    {
        if (firstIgnore)
        {
            firstIgnore = false;
            return;
        }
        if (buildMarker.started) return;

        pos.y = buildMarker.transform.position.y;
        pos.x-=1;
        pos.z-=1;

        buildMarker.transform.position = pos;

        buildMarker.SnapToGrid();
    }
}
