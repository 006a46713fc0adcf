/*
 * Lets the player drag a placement marker over the ground with the mouse, optionally snapped to a
 * grid. The player can also turn its content in 90 degree steps and confirm placement through the
 * inventory. A press that hits the given layer starts a drag and a release ends it. While
 * dragging, each frame projects the cursor onto the ground plane and moves the marker there.
 * Enabling the marker places it beside the player and shows the grid, and layer-11 trigger
 * contacts recolor the grid and set isBlocked.
 */
using UnityEngine;

public class CDraggableBuildMarker : MonoBehaviour
{
    public Renderer gridRenderer;
    public GameObject grid;
    /// <summary>
    /// Screen-space position of the marker when the drag starts; only its z is used, as the cursor
    /// depth.
    /// </summary>
    private Vector3 screenPoint;
    public Vector3 offset;
    private Vector3 cursorPoint;
    private Vector3 cursorPosition;
    [HideInInspector]
    public bool started = false;
    private CGameManager gameManager;
    public bool isSnapToGrid;
    public float gridSize = 1f;
    public Transform contentTransform;
    public LayerMask layer;
    public bool isBlocked;

    public Color normalColor;
    public Color blockedColor;


    // Use this for initialization
    void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    void Update()
    {
        // A press must hit a collider on layer within 200 units of the camera to start a drag.
        if (Input.GetMouseButtonDown(0))
        {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 200f, layer))
            {
                started = true;
                screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            started = false;
        }
        if (started)
        {
            cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            // The plane hit is at height 0, and the height is forced back to 0 after the offset is
            // added, so a dragged marker stays on the ground plane.
            cursorPosition = GetWorldPositionOnPlane(cursorPoint, 0) + offset;
            cursorPosition.y = 0;
            if (isSnapToGrid)
            {
                // Subtracting the remainder snaps toward zero because C# % keeps the dividend's
                // sign: with gridSize 1, x 3.7 becomes 3 and x -3.7 becomes -3.
                cursorPosition.x = cursorPosition.x - (cursorPosition.x % gridSize);
                cursorPosition.z = cursorPosition.z - (cursorPosition.z % gridSize);
            }

            transform.position = cursorPosition;
        }
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        // A plane with an up normal through (0, 0, z) is the y = 0 plane for any z, so z does not
        // change the result.
        Plane xy = new Plane(Vector3.up, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public void SnapToGrid()
    {
        // Unlike the drag snap, this adds one gridSize after dropping the remainder: with gridSize
        // 1, x 3.7 becomes 4 and x 3.0 also becomes 4.
        transform.position = new Vector3
            (transform.position.x - (transform.position.x % gridSize) + gridSize,
            transform.position.y,
             transform.position.z - (transform.position.z % gridSize) + gridSize);
    }

    public void OnEnable()
    {
        Vector3 pos = transform.position;
        pos.y = 0;
            // The marker starts one unit along +x from the player at height 0; it is then snapped,
            // and the grid is moved onto it.
            pos = CGameManager.manager.playerObjectTransform.position;
        pos.x++;
        pos.y = 0;
        transform.position = pos;
        SnapToGrid();
        grid.transform.position = transform.position;

        if (gridRenderer)
        {
            gridRenderer.material.SetColor("_Color", normalColor);
        }

        // Each enable resets the blocked flag and the grid color, so a block from an earlier
        // placement does not carry over.
        isBlocked = false;
        grid.SetActive(true);
    }

    void OnDisable()
    {
        grid.SetActive(false);
    }

    /// <summary>
    /// Handles button names: left and right turn the content 90 degrees about the up axis in
    /// opposite directions, and check asks the inventory to craft and place the object. Any other
    /// name is ignored.
    /// </summary>
    void ClickReporter(string name)
    {
        if (name.Equals("left"))
        {
            contentTransform.Rotate(Vector3.up * 90f);
        }
        else if (name.Equals("right"))
        {
            contentTransform.Rotate(-Vector3.up * 90f);
        }
        else if (name.Equals("check"))
        {
            gameManager.playerInventory.CraftAndPlaceObjectFromInventoryToWorld();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders on layer 11 block placement; entering one turns the grid blockedColor,
        // and leaving one restores normalColor.
        if (other.gameObject.layer == 11)
        {
            if (gridRenderer)
            {
                gridRenderer.material.SetColor("_Color", blockedColor);
            }
            isBlocked = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            if (gridRenderer)
            {
                gridRenderer.material.SetColor("_Color", normalColor);
            }
            isBlocked = false;
        }
    }
}
