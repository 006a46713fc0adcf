/*
 * Paints a world map into a texture and keeps UI markers on it in step with world objects. DrawMap
 * builds a square texture with one pixel per cell plus waterBorders cells of margin on every side;
 * undiscovered cells get noisy fog and discovered cells get their type color, shaded by contents.
 * Markers are copied from markerTypes templates by id and tied to a watched world object; the
 * custom marker added in Awake sits at index 0, which the custom-marker methods and the pointer
 * update rely on. A self-restarting coroutine repositions markers, removes those whose object is
 * gone, and places an on-screen pointer image.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GlobalComponent;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using FMODUnity;

[System.Serializable]
public class CmapDrawerColor
{
    public Color color;
    /// <summary>
    /// Compared by exact float equality in GetColor against the cell types in the world's color
    /// map.
    /// </summary>
    public float cellType;
}

public class CMapDrawer : MonoBehaviour
{
    public Color fowColor;
    public CmapDrawerColor[] colors;
    public CmapMarker[] markerTypes;
    public Image mapMarkerImage;
    public GameObject mapCustomMarkerObject;

    [FMODUnity.EventRef]
    public string FMODEvent_marker_move;
    private FMOD.Studio.EventInstance FMODEventInstance_marker_move;

    CGameManager gameManager;
    List<CmapMarker> markers = new List<CmapMarker>();

    public RectTransform rectUI;
    public ScrollRect scrollRect;
    public RectTransform contentRect;

    public bool needToBeDiscovered = true;
    Texture2D texture;
    Image image;
    public GameObject mapGraphicObject;
    
    /// <summary>
    /// UI units per map cell, applied to the map rect, marker positions and the scroll conversions.
    /// </summary>
    float scale = 8f;
    /// <summary>
    /// One wait object shared by every pass of CoroutinedUpdate.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(0.01f);

    int viewScaler = 4000;

    /// <summary>
    /// Margin, in cells, added on each side of the world on the map.
    /// </summary>
    int waterBorders = 250;
    Vector3 vec;
    Vector3 markerPosition;
    public Vector2 scrollViewSize;
    void Awake()
    {
        // Needs a scene object named "GAMEMANAGER" with a CGameManager.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        image = mapGraphicObject.GetComponent<Image>();
        rectUI = image.rectTransform;
        
        FMODEventInstance_marker_move = RuntimeManager.CreateInstance(FMODEvent_marker_move);

        // Registered first so it occupies markers[0]; this needs a markerTypes entry with id 0.
        AddMarker(0, mapCustomMarkerObject, true);

        StartCoroutine(CoroutinedUpdate());
    }

    public void DrawMap()
    {
        // Example: worldSize 500 gives a 1000x1000 texture and an 8000x8000 UI rect.
        rectUI.sizeDelta = new Vector2(
            (waterBorders * 2 + gameManager.world.worldSize) * scale,
            (waterBorders * 2 + gameManager.world.worldSize) * scale
        );

        texture = new Texture2D(
            Mathf.RoundToInt(gameManager.world.worldSize + waterBorders * 2),
            Mathf.RoundToInt(gameManager.world.worldSize + waterBorders * 2),
            TextureFormat.RGB24,
            false
        );
        image.material.mainTexture = texture;

        // Fills every pixel, border included, with fowColor before the world area is painted over
        // it.
        for (int x = Mathf.RoundToInt(gameManager.world.worldSize + waterBorders * 2), i = 0; i < x; i++)
        {
            for (int j = 0; j < x; j++)
            {
                Color col = fowColor;
                col.r += Random.Range(0f, 0.05f);
                col.g += Random.Range(0f, 0.05f);
                col.b += Random.Range(0f, 0.05f);
                texture.SetPixel(i, j, fowColor);
            }
        }

        for (int i = 0; i < gameManager.world.worldSize; i++)
        {
            for (int j = 0; j < gameManager.world.worldSize; j++)
            {
                // Cells that stay hidden get fowColor plus up to 0.05 of random noise per channel.
                // Setting needToBeDiscovered to false reveals all cells.
                Color col = fowColor;
                col.r += Random.Range(0f, 0.05f);
                col.g += Random.Range(0f, 0.05f);
                col.b += Random.Range(0f, 0.05f);
                if (gameManager.world.cells[i][j].discovered || needToBeDiscovered == false)
                {  
                    float type = gameManager.world.cellColorsMap[i][j].cellType;

                    col = GetColor(type);
                    // Any exception while reading the cell's objects is swallowed, keeping the
                    // type color with whatever shading was applied before the throw.
                    try
                    {
                        if (gameManager.world.cells[i][j].objects.Count > 0 && gameManager.world.cells[i][j].objects[0].prefab.layer == 13)
                        {
                            col.r -= 0.1f;
                            col.g -= 0.1f;
                            col.b -= 0.1f;
                        }

                        if (gameManager.world.cells[i][j].monumentOccupied)
                        {
                            col.r += 0.02f;
                            col.g += 0.02f;
                            col.b += 0.02f;
                        }
                    }
                    catch (System.Exception ex)
                    {

                    }
                }
                // World cell (i, j) lands at pixel (i + 250, j + 250) with the default border;
                // texture rows count up from the bottom.
                texture.SetPixel(i + waterBorders, j + waterBorders, col);
            }
        }


        // Apply uploads the pixels; point filtering keeps each cell a sharp square when scaled by
        // 8.
        texture.Apply();
        texture.filterMode = FilterMode.Point;

    }

    /// <summary>
    /// Returns the first entry whose type matches, or black if none does.
    /// </summary>
    Color GetColor(float type)
    {
        for(int i = 0; i < colors.Length; i++)
        {
            if(colors[i].cellType == type)
            {
                return colors[i].color;
            }
        }
        return Color.black;
    }

    public void SetViewLocation(Vector2 loc)
    {
        // Normalized scroll is (loc + border) / (worldSize + 2 * border). Example: worldSize 500
        // and loc.x 250 give 500 / 1000 = 0.5.
        scrollRect.verticalNormalizedPosition = 1.0f  / (gameManager.world.worldSize + waterBorders * 2) * (loc.y + waterBorders);
        scrollRect.horizontalNormalizedPosition = 1.0f / (gameManager.world.worldSize + waterBorders * 2) * (loc.x + waterBorders);
    }

    /// <summary>
    /// Uses the first template with a matching id and returns null if there is none. World x and z
    /// are divided by cellSize to get cells, then scaled. A disabled marker is created hidden and
    /// raises no unseen-update notice until RevealMarker shows it.
    /// </summary>
    public GameObject AddMarker(int id, GameObject wathedObject, bool enabledMarker = true, int revealId = 0)//revealID表示并联对象的id
    {

        GameObject myGameObject = null;

        for (int i = 0; i < markerTypes.Length; i++)
        {


            if (markerTypes[i].id == id)
            {

                CmapMarker markerObject = new CmapMarker();

                markerObject.copyFrom(markerTypes[i]);


                GameObject newMarkerObject = Instantiate(markerTypes[i].prefab, rectUI.gameObject.transform);
                Image uiimage = newMarkerObject.GetComponent<Image>();
                Text markerText = newMarkerObject.GetComponentInChildren<Text>();
                if (markerText)
                {
                    markerText.text = LocalizationText.GetLocalizeTextByKey(markerTypes[i].name);
                }
                uiimage.sprite = markerTypes[i].sprite;
                if (wathedObject)
                {
                    uiimage.rectTransform.localPosition = new Vector3(
                        (waterBorders + wathedObject.transform.position.x / gameManager.world.cellSize) * scale,
                        (-(waterBorders + wathedObject.transform.position.z / gameManager.world.cellSize) * scale) + 32,
                        0
                    );
                }

                markerObject.worldObject = newMarkerObject;
                markerObject.image = uiimage;
                markerObject.wathedObject = wathedObject;
                markerObject.revealId = revealId;//这个是并联id
                markerObject.animator = newMarkerObject.GetComponent<Animator>();

                markers.Add(markerObject);
                myGameObject = newMarkerObject;

                if (enabledMarker == false)
                {
                    newMarkerObject.SetActive(false);
                }
                else
                {
                    if (gameManager.unseenUpdatesMap)
                    {
                        gameManager.unseenUpdatesMap.UnseenAdded();
                    }
                }

                break;
            }
        }

        return myGameObject;
    }

    public void RevealMarker(int id)
    {
        // 0 is the default revealId, so without this guard every marker added without one would be
        // revealed at once.
        if (id == 0)
            return;
        foreach (CmapMarker marker in markers)
        {

            // Each hidden marker sharing the id is shown, counted as unseen, and flagged through
            // its watched object's CPersistentMarkerPlacer.
            if (marker.revealId == id && !marker.worldObject.activeInHierarchy)
            {
                if (gameManager.unseenUpdatesMap)
                {
                    gameManager.unseenUpdatesMap.UnseenAdded();
                }
                marker.worldObject.SetActive(true);

                CPersistentMarkerPlacer comp = marker.wathedObject.GetComponent<CPersistentMarkerPlacer>();
                if (comp)
                {
                    comp.parameters.boolVarible01 = true;
                }
            }
        }
    }

    public void FocusViewOnMarker(int markerId)
    {
        if (markerId == 0)
            return;

        // Moves the scroll content so the first marker with this revealId comes into view, then
        // triggers its "Highlight" animation.
        foreach (CmapMarker marker in markers)
        {
            if (marker.revealId == markerId)
            {
                contentRect.transform.localPosition = new Vector3(
                    -marker.wathedObject.transform.position.x / gameManager.world.cellSize * scale  + scrollViewSize.x- waterBorders * scale
                    , gameManager.world.worldSize * scale -  (marker.wathedObject.transform.position.z / gameManager.world.cellSize * scale ) + scrollViewSize.y + waterBorders * scale
                    , 0);
                if (marker.animator)
                    marker.animator.SetTrigger("Highlight");
                break;
            }
        }
    }

    public void UpdateMarkers()
    {
        // Walking backwards lets RemoveAt drop entries without skipping the next one.
        for (int i = markers.Count - 1; i >= 0; i--)
        {
            CmapMarker marker = markers[i];
            if (marker.wathedObject)
            {
                // Map y grows downward as world z falls: y = -(worldSize - z / cellSize + border)
                // * scale. Example: worldSize 500, cellSize 2, z 200 give -(500 - 100 + 250) * 8 =
                // -5200.
                marker.image.rectTransform.anchoredPosition = new Vector3(
                    (marker.wathedObject.transform.position.x / gameManager.world.cellSize) * scale + waterBorders * (scale),
                    -(((gameManager.world.worldSize) * scale - marker.wathedObject.transform.position.z / gameManager.world.cellSize * scale + waterBorders * (scale)))
                );
            }
            else
            {
                markers.RemoveAt(i);
                Destroy(marker.worldObject);
            }
        }
    }

    public void MoveCustomMarkerObject(Vector3 position)
    {
        mapCustomMarkerObject.transform.position = position;
    }

    /// <summary>
    /// Moves the custom marker's world object onto the first marker with this revealId and shows
    /// the pointer image; id 0 is ignored.
    /// </summary>
    public void MoveCustomMarkerObjectToMarker(int id)
    {
        if (id == 0)
            return;
         
        foreach (CmapMarker marker in markers)
        {
            if (marker.revealId == id)
            {
                FMODEventInstance_marker_move.start();
                mapMarkerImage.gameObject.SetActive(true);
                mapCustomMarkerObject.transform.position = marker.wathedObject.transform.position;
                break;
            }
        }
    }

    /// <summary>
    /// Trace with scale 8 and border 250: the input (x, y) puts markers[0] at anchored (x - 4000,
    /// y) and the world object at x' = (x - 2000) * cellSize / 8, z' = (y + 2000) * cellSize / 8 +
    /// cellSize * worldSize.
    /// </summary>
    public void MoveCustomMarker(Vector2 vec)
    {
        FMODEventInstance_marker_move.start();
        mapMarkerImage.gameObject.SetActive(true);
        vec.x -= waterBorders * scale;
        vec.y += waterBorders * scale;
        markers[0].image.rectTransform.anchoredPosition = new Vector3(vec.x - waterBorders * scale, vec.y - waterBorders * scale,0);
        mapCustomMarkerObject.transform.position = new Vector3((vec.x) * gameManager.world.cellSize / (scale), 0, (vec.y) * gameManager.world.cellSize / (scale) + (gameManager.world.cellSize) * gameManager.world.worldSize);
    }

    public void HideCustomMarker()
    {
        // Parks the marker and its world object far off the map, then hides the pointer image.
        MoveCustomMarker(new Vector2(-9999,-9999));
        
        Debug.Log("position===================123123++++" + markers[0].image.rectTransform.anchoredPosition);
        mapMarkerImage.gameObject.SetActive(false);
    }

    IEnumerator CoroutinedUpdate()
    {
        yield return shortWait;
        // Needs at least two markers, since the pointer direction uses markers[0] and markers[1].
        if (markers.Count>=2)
        {

            UpdateMarkers();
            // Within 14 units of the player, the pointer sits on the custom marker's own screen
            // position.
            if (markers[0].wathedObject && Vector3.Distance(markers[0].wathedObject.transform.position, gameManager.playerObjectTransform.position) < 14 + 0)
            {
                markerPosition = gameManager.playerCamera.WorldToScreenPoint(markers[0].wathedObject.transform.position);
            }
            else
            {
                // Otherwise the pointer follows the UI-space direction from markers[1] to
                // markers[0], scaled to the screen from its centre and kept 32 px inside the
                // edges. Example: direction (1, 0) on a 1920-wide screen gives 2880, clamped to
                // 1888.
                vec = Quaternion.Euler(0, 0, 0) * Vector3.Normalize(-markers[1].image.rectTransform.position + markers[0].image.rectTransform.position);
                float x = vec.x * Screen.width + Screen.width / 2.0f;
                if (x > Screen.width)
                {
                    x = Screen.width - 32;
                }
                if (x < 0)
                {
                    x = 32;
                }
    


                float y = vec.y * Screen.height + Screen.height / 2.0f;
                if (y > Screen.height) y = Screen.height - 32;
                if (y < 0) y = 32;

                markerPosition.Set(x, y, 0);

            }
            mapMarkerImage.rectTransform.position = markerPosition;
            
        }
        // Each pass starts a fresh coroutine and lets the current one end, so the loop runs every
        // 0.01 s or once per frame when frames are longer.
        StartCoroutine(CoroutinedUpdate());
    }
}
