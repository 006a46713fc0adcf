/*
 * Builds a square grid world over several frames. Start fills object pools and creates a worldSize
 * by worldSize grid of CWorldCell. A coroutine then gets a cell-type map from the attached
 * MapGeneratorUniversal, places monuments on it, and turns the map into border wall meshes and
 * per-material ground meshes. The cells grid and cellColorsMap share [x][y] indexing, and cell (x,
 * y) is centred at world (x * cellSize, 0, y * cellSize). So the grid must exist before monuments
 * are placed, and the map must come from the generator before any mesh is built. Monument
 * placement marks cells occupied and may change their type, which the later mesh passes then show.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace dalvinia.world
{
    /// <summary>
    /// GenerateNewWorldCoroutine finds MapGeneratorUniversal with GetComponent on this same
    /// GameObject, so both components belong on one object.
    /// </summary>
    public class UniversalWorld : MonoBehaviour
    {
        /// <summary>
        /// Number of cells along each side of the square map. It sizes the cells grid, is handed to
        /// the generator as mapSize, and bounds every loop and footprint clamp below.
        /// </summary>
        public int worldSize = 1;
        /// <summary>
        /// Margin in cells along each edge where monument footprints do not start. Both position
        /// finders use it, and it only narrows the random range.
        /// </summary>
        public int mapBorder = 45;

        public GameObject player;

        // Все локаЛьные объекты, ассетные
        public Transform cellsTransform;
        /// <summary>
        /// Parent transform for the monument instances created in GenerateMonuments.
        /// </summary>
        public Transform monumentsTransform;

        [Header("____________ПОВЕРХНОСТИ_________________________")]
        public CWorldGameObject[] surfaces;

        /// <summary>
        /// GenerateGroundNavMesh builds one set of chunk meshes for each entry. A cell goes into an
        /// entry's meshes when its cellType equals that entry's materialColor.
        /// </summary>
        public CSurfaceMaterial[] surfaceMaterials;

        /// <summary>
        /// InitPools gives each entry that has a prefab, in this array and in the gathering,
        /// pickable, AI and other arrays, a pool of poolSize inactive instances.
        /// </summary>
        [Header("____________СТРОИТЕЛЬСТВО________________________")]
        public CWorldGameObject[] buildingItems;

        [Header("____________ДОБЫЧА_______________________________")]
        public CWorldGameObject[] gatheringItems;

        [Header("____________ПОДБИРАЕМЫЕ ИТЕМЫ___________________")]
        public CWorldGameObject[] pickableItems;

        [Header("____________ИИ__________________________________")]
        public CWorldGameObject[] aiobjects;

        [Header("_______________ВСЯКОЕ ОСТАЛЬНОЕ__________________")]
        public CWorldGameObject[] otherSpawnableItems;

        /// <summary>
        /// Each entry is instantiated monumentsMaxCount times by GenerateMonuments. These instances
        /// are not pooled.
        /// </summary>
        [Header("____________МОНУМЕНТЫ___________________________")]
        public CWorldGameObject[] monuments;

        public List<CWorldObjectBaseParameters> monumentDetaches;

        [Header("   ")]
        public GameObject borderMeshObject;

        /// <summary>
        /// Receives the same walls with every triangle's winding reversed, so its faces and
        /// collider point the other way. The mesh stage runs only when both this and
        /// borderMeshObject are assigned.
        /// </summary>
        public GameObject borderMeshObjectFlip;

        /// <summary>
        /// Only its MeshFilter is set. It shows the graphic border from GenerateBorderMeshGraphic
        /// and gets no collider.
        /// </summary>
        public GameObject borderMeshObjectGraphic;

        /// <summary>
        /// Instantiated once per surface material per 100 by 100 chunk. It needs a MeshFilter, a
        /// MeshCollider and a Renderer.
        /// </summary>
        public GameObject groundNavPrefab;

        /// <summary>
        /// Parent for all ground chunk objects created by GenerateGroundNavMesh.
        /// </summary>
        public Transform groundNavTransform;

        public GameObject groundPrefab;

        public Transform groundTransform;

        public LocalNavMeshBuilder navMeshBuilder;

        [HideInInspector]
        [SerializeField]
        public List<List<CWorldCell>> cells;

        [HideInInspector]
        public List<List<MapCell>> cellColorsMap;

        [HideInInspector]
        public List<CWorldGameObject> monumentsObjects;

        /// <summary>
        /// Looked up at the start of GenerateNewWorldCoroutine, not in Start.
        /// </summary>
        private MapGeneratorUniversal generator;

        private Vector3 lastKnownPlayerPosition;

        private int playerCellX, playerCellY;

        [Header("Layout")]
        public float cellSize = 2f;

        /// <summary>
        /// Width in U of one tile on the ground texture. Each ground quad spans exactly this width
        /// and starts at 0 or at one tile width: with 0.125, U runs from 0 to 0.125 or from 0.125
        /// to 0.25.
        /// </summary>
        public float shiftUVTextureCellSize = 0.125f;

        public int playerViewDistance = 2;

        private int startX, startY, endX, endY; // фдя функции, определяющие в каких ячейках мира ижрок находится и в каких стоят объекты мира
        private int startX_hide, startY_hide, endX_hide, endY_hide;

        private int _replace_startX, _replace_startY, _replace_endX, _replace_endY;

        private Vector3 movedown = new Vector3(0, -900, 0);

        private UnityEngine.AI.NavMeshAgent na;

        private int count;

        private GameObject gameObj;
        private CWorldObjectBase cwob;
        private int x, y, i;

        private GameObject repObj;

        private CWorldGameObject replaced;
        private int replacedId;
        private int timeshift;

        private bool loadingObjectsLockFrame = false;

        private bool hidingObjectsLockFrame = false;

        /// <summary>
        /// Cached yield instructions. shortWait pushes each generation stage into a later frame, so
        /// the heavy steps do not all run in one frame.
        /// </summary>
        private WaitForSeconds shortWait = new WaitForSeconds(0.001f);
        private WaitForSeconds longWait = new WaitForSeconds(2f);

        /// <summary>
        /// The order matters. The cells grid must exist before the coroutine runs, because
        /// GenerateMonuments and both position finders read and write cells[x][y].
        /// </summary>
        private void Start()
        {
            InitPools();
            CreateCells(worldSize);

            GenerateNewWorld();
        }

        public void GenerateNewWorld()
        {
            // Returns at once. The map, monuments and meshes are built across later frames by the
            // coroutine.
            StartCoroutine(GenerateNewWorldCoroutine());
        }

        private IEnumerator GenerateNewWorldCoroutine()
        {
            generator = GetComponent<MapGeneratorUniversal>();

            if (generator == null)
            {
                Debug.LogError("No MapGenerator attached to " + gameObject.name);
            }

            // mapSize is set just before GenerateMap so that the generated map has the same
            // worldSize by worldSize shape as the cells grid.
            yield return shortWait;
            generator.mapSize = worldSize;
            generator.GenerateMap();

            // Grab colour map from generator for the mesh creation
            cellColorsMap = generator.cellMap;

            yield return shortWait;
            // Monuments come after the map because surface-specific placement reads cellType and
            // recolouring writes it. They come before the meshes so the meshes show any recoloured
            // cells.
            GenerateMonuments();

            yield return shortWait;

            // When either collision border object is unassigned, this whole block is skipped,
            // including the graphic border and the ground meshes.
            if (borderMeshObject != null && borderMeshObjectFlip != null)
            {
                // Arguments are a cell size of 2, a corner gap of 0.6 and a wall height of 5. This
                // cell size is a literal and does not follow the cellSize field.
                Mesh borderMesh = GenerateBorderMesh(cellColorsMap, worldSize, 2f, 0.6f, 5);
                borderMeshObject.GetComponent<MeshFilter>().mesh = borderMesh;
                borderMeshObject.GetComponent<MeshCollider>().sharedMesh = borderMesh;
                yield return shortWait;

                // Same geometry with flip set. Reversing the index list turns every triangle
                // around.
                Mesh borderMeshFlip = GenerateBorderMesh(cellColorsMap, worldSize, 2f, 0.6f, 5, true);
                borderMeshObjectFlip.GetComponent<MeshFilter>().mesh = borderMeshFlip;
                borderMeshObjectFlip.GetComponent<MeshCollider>().sharedMesh = borderMeshFlip;
                yield return shortWait;

                // This graphic version is also built with flip set. Besides the edges of type 0,
                // it outlines edges where cells of type 0.75 meet other types.
                Mesh borderMeshGraphic = GenerateBorderMeshGraphic(cellColorsMap, worldSize, 2f, 0.6f, 5, true);
                borderMeshObjectGraphic.GetComponent<MeshFilter>().mesh = borderMeshGraphic;
                yield return shortWait;

                // Ground chunks are created after the borders. The last call receives groundPrefab
                // and groundTransform.
                GenerateGroundNavMesh(groundNavPrefab, groundNavTransform, cellColorsMap, worldSize, 2f, 0.6f, 5, true);
                GenerateGroundMesh(groundPrefab, groundTransform, cellColorsMap, worldSize, 2f, 0.6f, 5, true);
            }

            yield break;
        }

        /// <summary>
        /// Spawns the copies of each monument one after another. A copy whose CWorldObjectBase has
        /// surfaceBlock marks its footprint occupied, so later copies are placed around earlier
        /// ones. A copy with searchForSurface is placed only where every footprint cell already has
        /// its recolorColor; otherwise any unoccupied spot is accepted.
        /// </summary>
        public void GenerateMonuments()
        {
            // generate monuments:
            for (int i = 0; i < monuments.Length; i++)
            {
                for (int z = 0; z < monuments[i].monumentsMaxCount; z++)
                {
                    GameObject go = Instantiate(monuments[i].prefab, monumentsTransform);
                    CWorldGameObject newGObj = new CWorldGameObject();

                    // The prefab must carry a CWorldObjectBase, because its surfaceBlockX/Y
                    // footprint and its flags drive placement and marking.
                    CWorldObjectBase cwob = go.GetComponent<CWorldObjectBase>();

                    if (cwob.searchForSurface == false)
                    {
                        go.transform.position = FindUncoloredPositionForMonument(cwob.surfaceBlockX, cwob.surfaceBlockY, mapBorder);
                    }
                    else
                    {
                        go.transform.position = FindUncoloredPositionForMonumentWithSpecifiedSurface(cwob.surfaceBlockX, cwob.surfaceBlockY, mapBorder, cwob.recolorColor);
                    }

                    // Turns the chosen world position back into cell indices. The finders always
                    // return whole-cell multiples of cellSize, so this gives exact indices; the
                    // clamps only trim the footprint to the grid.
                    int beginingPositionCellX = Mathf.RoundToInt(go.transform.position.x / cellSize);
                    if (beginingPositionCellX < 0)
                    {
                        beginingPositionCellX = 0;
                    }
                    int beginingPositionCellY = Mathf.RoundToInt(go.transform.position.z / cellSize);
                    if (beginingPositionCellY < 0)
                    {
                        beginingPositionCellY = 0;
                    }

                    // The end index is exclusive. For example, position x 100 with cellSize 2 and
                    // surfaceBlockX 6 covers cells 50 to 55, and the end is cut to worldSize if it
                    // would pass the edge.
                    int endingPositionCellX = beginingPositionCellX + cwob.surfaceBlockX;
                    if (worldSize < endingPositionCellX)
                    {
                        endingPositionCellX = worldSize;
                    }
                    int endingPositionCellY = beginingPositionCellY + cwob.surfaceBlockY;
                    if (worldSize < endingPositionCellY)
                    {
                        endingPositionCellY = worldSize;
                    }

                    for (int x = beginingPositionCellX; x < endingPositionCellX; x++)
                    {
                        for (int y = beginingPositionCellY; y < endingPositionCellY; y++)
                        {
                            // Recolouring writes the monument's recolorColor into the map before
                            // any mesh is built, so the ground under the monument takes that type.
                            if (cwob.recoloring)
                            {
                                cellColorsMap[x][y].cellType = cwob.recolorColor;
                            }
                            // This flag is what both finder methods test, so it keeps later
                            // monuments from overlapping this footprint.
                            if (cwob.surfaceBlock)
                            {
                                cells[x][y].monumentOccupied = true;
                            }
                        }
                    }

                    newGObj.position = go.transform.position;
                    newGObj.prefabName = monuments[i].prefab.name;
                    newGObj.prefab = monuments[i].prefab;
                    newGObj.worldObject = cwob;

                    // The record keeps the live instance's position and its CWorldObjectBase
                    // together with the prefab it came from.
                    monumentsObjects.Add(newGObj);
                }
            }
        }

        /// <summary>
        /// Rounds world x and z to the nearest cell and ignores y. For example, (3.1, 0, 8.9) with
        /// cellSize 2 gives 1.55 → 2 and 4.45 → 4, so cell [2][4]. A point outside the grid makes
        /// the list indexer throw.
        /// </summary>
        public float GetSurfaceColorAt(Vector3 searchPoint)
        {
            return cellColorsMap[Mathf.RoundToInt(searchPoint.x / cellSize)][Mathf.RoundToInt(searchPoint.z / cellSize)].cellType;
        }

        /// <summary>
        /// Tries up to 500 random whole-cell positions and returns the first whose footprint has no
        /// occupied cell. The integer Random.Range excludes its upper bound: with worldSize 200,
        /// mapBorder 45 and sizeX 10, it returns 0..99, so the start cell is 45..144. If every
        /// attempt fails, the last random position is returned anyway and a message is logged.
        /// </summary>
        private Vector3 FindUncoloredPositionForMonument(int sizeX, int sizeY, int mapBorder)
        {
            int attempts = 0;
            Vector3 thisMonumentCoords = new Vector3(0, 0, 0);

            while (attempts < 500)
            {
                attempts++;

                thisMonumentCoords.Set(UnityEngine.Random.Range(0, (int)worldSize - mapBorder * 2 - sizeX) * (float)this.cellSize + this.cellSize * mapBorder,
                    0,
                    UnityEngine.Random.Range(0, (int)worldSize - mapBorder * 2 - sizeY) * (float)this.cellSize + this.cellSize * mapBorder);

                // А вот тут мы проверим, попадает ли монумент в генерирусую зону:

                int beginingPositionCellX = Mathf.RoundToInt(thisMonumentCoords.x / cellSize);
                // Dividing by cellSize undoes the multiplication above, so these are the exact
                // start indices. The clamps only act if the range arithmetic goes below zero or
                // past the edge.
                if (beginingPositionCellX < 0)
                {
                    beginingPositionCellX = 0;
                }
                int beginingPositionCellY = Mathf.RoundToInt(thisMonumentCoords.z / cellSize);
                if (beginingPositionCellY < 0)
                {
                    beginingPositionCellY = 0;
                }

                int endingPositionCellX = beginingPositionCellX + sizeX;
                if (worldSize < endingPositionCellX)
                {
                    endingPositionCellX = worldSize;
                }
                int endingPositionCellY = beginingPositionCellY + sizeY;
                if (worldSize < endingPositionCellY)
                {
                    endingPositionCellY = worldSize;
                }

                // Set by the first occupied cell found. The inner break and the outer check below
                // then stop both loops at once.
                bool positionNotEmpty = false;

                for (int z = beginingPositionCellX; z < endingPositionCellX; z++)
                {
                    for (int a = beginingPositionCellY; a < endingPositionCellY; a++)
                    {
                        if (cells[z][a].monumentOccupied == true)
                        {
                            positionNotEmpty = true;
                            break;
                        }
                    }
                    if (positionNotEmpty == true)
                    {
                        break;
                    }
                }

                // Only a footprint with no occupied cell at all is accepted.
                if (positionNotEmpty == false)
                {
                    return thisMonumentCoords;
                }

            }

            // Reached only after all 500 attempts failed. The returned position may overlap
            // another monument.
            Debug.Log("Monument spawned at random location cause there is no place to spawn");

            return thisMonumentCoords;
        }

        /// <summary>
        /// Same search with up to 10000 attempts. A spot is also rejected unless every footprint
        /// cell's cellType equals colorNeed exactly, so the map and recolorColor must hold
        /// identical float values.
        /// </summary>
        private Vector3 FindUncoloredPositionForMonumentWithSpecifiedSurface(int sizeX, int sizeY, int mapBorder, float colorNeed)
        {
            int attempts = 0;
            Vector3 thisMonumentCoords = new Vector3(0, 0, 0);

            while (attempts < 10000)
            {
                attempts++;

                thisMonumentCoords.Set(UnityEngine.Random.Range(0, (int)worldSize - mapBorder * 2 - sizeX) * (float)this.cellSize + this.cellSize * mapBorder,
                    0,
                    UnityEngine.Random.Range(0, (int)worldSize - mapBorder * 2 - sizeY) * (float)this.cellSize + this.cellSize * mapBorder);

                // А вот тут мы проверим, попадает ли монумент в генерирусую зону:

                int beginingPositionCellX = Mathf.RoundToInt(thisMonumentCoords.x / cellSize);
                if (beginingPositionCellX < 0)
                {
                    beginingPositionCellX = 0;
                }
                int beginingPositionCellY = Mathf.RoundToInt(thisMonumentCoords.z / cellSize);
                if (beginingPositionCellY < 0)
                {
                    beginingPositionCellY = 0;
                }

                int endingPositionCellX = beginingPositionCellX + sizeX;
                if (worldSize < endingPositionCellX)
                {
                    endingPositionCellX = worldSize;
                }
                int endingPositionCellY = beginingPositionCellY + sizeY;
                if (worldSize < endingPositionCellY)
                {
                    endingPositionCellY = worldSize;
                }

                bool positionNotEmpty = false;

                for (int z = beginingPositionCellX; z < endingPositionCellX; z++)
                {
                    for (int a = beginingPositionCellY; a < endingPositionCellY; a++)
                    {
                        // A cell rejects the spot if it is occupied or if its type differs from
                        // the wanted surface.
                        if (cells[z][a].monumentOccupied == true || cellColorsMap[z][a].cellType != colorNeed)
                        {
                            positionNotEmpty = true;
                            break;
                        }
                    }
                    if (positionNotEmpty == true)
                    {
                        break;
                    }
                }

                if (positionNotEmpty == false)
                {
                    return thisMonumentCoords;
                }

            }

            // Reached only after all 10000 attempts failed. The position may then overlap other
            // monuments or lie on another surface.
            Debug.Log("Monument spawned at random location cause there is no place to spawn");

            return thisMonumentCoords;
        }

        /// <summary>
        /// Surfaces and monuments are not pooled. Every instance is parented under this world and
        /// deactivated, and a poolSize of 0 gives an empty array. Entries with no prefab keep
        /// whatever pool they had.
        /// </summary>
        public void InitPools()
        {
            // заполним пулы:
            foreach (CWorldGameObject go in buildingItems)
            {
                if (go.prefab != null)
                {
                    go.pool = new GameObject[go.poolSize];
                    for (int i = 0; i < go.poolSize; i++)
                    {
                        go.pool[i] = Instantiate(go.prefab, this.transform);
                        go.pool[i].SetActive(false);
                    }
                }
            }
            foreach (CWorldGameObject go in gatheringItems)
            {
                if (go.prefab != null)
                {
                    go.pool = new GameObject[go.poolSize];
                    for (int i = 0; i < go.poolSize; i++)
                    {
                        go.pool[i] = Instantiate(go.prefab, this.transform);
                        go.pool[i].SetActive(false);
                    }
                }
            }
            foreach (CWorldGameObject go in otherSpawnableItems)
            {
                if (go.prefab != null)
                {
                    go.pool = new GameObject[go.poolSize];
                    for (int i = 0; i < go.poolSize; i++)
                    {
                        go.pool[i] = Instantiate(go.prefab, this.transform);
                        go.pool[i].SetActive(false);
                    }
                }
            }
            foreach (CWorldGameObject go in pickableItems)
            {
                if (go.prefab != null)
                {
                    go.pool = new GameObject[go.poolSize];
                    for (int i = 0; i < go.poolSize; i++)
                    {
                        go.pool[i] = Instantiate(go.prefab, this.transform);
                        go.pool[i].SetActive(false);
                    }
                }
            }
            foreach (CWorldGameObject go in aiobjects)
            {
                if (go.prefab != null)
                {
                    go.pool = new GameObject[go.poolSize];
                    for (int i = 0; i < go.poolSize; i++)
                    {
                        go.pool[i] = Instantiate(go.prefab, this.transform);
                        go.pool[i].SetActive(false);
                    }
                }
            }
        }

        // анлак из пула
        private GameObject GetObjectFromPool(CWorldGameObject go)
        {
            // Searches the pool of go.poolLocation, not go's own pool, and returns the first slot
            // whose object exists and is inactive. The caller must activate it, or the next call
            // returns the same object. When none is free, the pool grows by one: a full pool of 8
            // becomes 9 and index 8 is returned. Any exception is logged and null is returned.
            try
            {
                CWorldGameObject cwgo = go.poolLocation;
                for (int i = 0; i < cwgo.pool.Length; ++i)
                {
                    // Unity's overloaded bool check treats destroyed objects as null, so such
                    // slots are passed over.
                    if (cwgo.pool[i] && !cwgo.pool[i].activeSelf)
                    {
                        return cwgo.pool[i];
                    }
                }

                // Existing instances are copied into a longer array. The new instance goes in the
                // last slot.
                GameObject[] newpool = new GameObject[cwgo.pool.Length + 1];
                for (int i = 0; i < cwgo.pool.Length; ++i)
                {
                    newpool[i] = cwgo.pool[i];
                }

                Debug.LogWarning("no object in pool for: " + go.prefab.name);

                newpool[cwgo.pool.Length] = Instantiate(cwgo.prefab, this.transform);
                Debug.Log("[+]Resized pool: " + cwgo.prefab.name + " " + cwgo.pool.Length + " " + newpool.Length);
                // Records the length before growth, for example 8 when the pool grows from 8 to 9.
                go.poolResizedSize = cwgo.pool.Length;

                cwgo.pool = newpool;

                // cwgo.pool now refers to newpool, so Length - 1 is the slot just filled.
                return newpool[cwgo.pool.Length - 1];
            }
            catch (Exception)
            {
                Debug.LogError("EXCEPTION IN GetObjectFromPool " + "");
            }

            return null;
        }

        /// <summary>
        /// Replaces the grid with size columns of size fresh cells, indexed [x][y]. Any earlier
        /// grid and its occupied flags are dropped.
        /// </summary>
        public void CreateCells(int size)
        {
            cells = new List<List<CWorldCell>>();
            for (int x = 0; x < size; x++)
            {
                List<CWorldCell> worldCollumn = new List<CWorldCell>();
                for (int y = 0; y < size; y++)
                {
                    worldCollumn.Add(new CWorldCell());
                }
                cells.Add(worldCollumn);
            }
        }

        /// <summary>
        /// For each cell with a non-zero cellType, adds a vertical wall quad from y 0 to cellHeight
        /// on every side where the neighbour is type 0 or the grid ends. Cell (3,4) with cellSize 2
        /// is centred at (6,8), so its -x wall lies at x 5 from z 7 to z 9. changesCount is the
        /// running vertex count and the base index of each new quad. Ends facing a non-zero
        /// diagonal neighbour are shortened by cellSizeGap.
        /// </summary>
        public Mesh GenerateBorderMesh(List<List<MapCell>> cellMap, int cellCount, float cellSize, float cellSizeGap, float cellHeight, bool flip = false)
        {
            Mesh generatedMesh = new Mesh();
            List<Vector3> verts = new List<Vector3>();
            List<int> tris = new List<int>();
            int changesCount = 0;

            for (int x = 0; x < cellCount; x++)
            {
                for (int y = 0; y < cellCount; y++)
                {
                    float leftGap = 0;
                    float rightGap = 0;
                    // Diagonal neighbours on the -x side decide whether the -x wall is shortened
                    // at its low-z end (leftGap) or its high-z end (rightGap).
                    if (x - 1 >= 0 && y - 1 >= 0)
                    {
                        if (cellMap[x - 1][y - 1].cellType != 0)
                        {
                            leftGap = cellSizeGap;
                        }
                    }
                    if (x - 1 >= 0 && y + 1 < cellCount)
                    {
                        if (cellMap[x - 1][y + 1].cellType != 0)
                        {
                            rightGap = cellSizeGap;
                        }
                    }
                    // The -x wall is built when the neighbour at x - 1 is type 0 and this cell is
                    // not, or when this cell sits on the x = 0 edge and is not type 0.
                    if (x - 1 >= 0 && cellMap[x - 1][y].cellType == 0 && cellMap[x][y].cellType != 0 || x - 1 < 0 && cellMap[x][y].cellType != 0)
                    {
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, 0, y * cellSize - cellSize / 2 + leftGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, 0, y * cellSize + cellSize / 2 - rightGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, cellHeight, y * cellSize + cellSize / 2 - rightGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, cellHeight, y * cellSize - cellSize / 2 + leftGap));
                        // Two triangles over vertices 0-3 of the quad, offset by changesCount so
                        // they index only the vertices just added.
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(0 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(1 + changesCount);
                        int extraGap = 0;
                        // A shortened end also gets a two-vertex strip set back by the gap toward
                        // -x. Its triangles join quad vertices 1 and 2 to the strip, slanting the
                        // wall across that corner.
                        if (rightGap != 0)
                        {
                            verts.Add(new Vector3(x * cellSize - cellSize / 2 - rightGap, 0, y * cellSize + cellSize / 2));
                            verts.Add(new Vector3(x * cellSize - cellSize / 2 - rightGap, cellHeight, y * cellSize + cellSize / 2));
                            tris.Add(5 + changesCount);
                            tris.Add(4 + changesCount);
                            tris.Add(1 + changesCount);
                            tris.Add(5 + changesCount);
                            tris.Add(1 + changesCount);
                            tris.Add(2 + changesCount);
                            extraGap += 2;
                        }
                        // Strip indices start at 4 + extraGap because the rightGap strip, when
                        // present, already used indices 4 and 5.
                        if (leftGap != 0)
                        {
                            verts.Add(new Vector3(x * cellSize - cellSize / 2 - leftGap, 0, y * cellSize - cellSize / 2));
                            verts.Add(new Vector3(x * cellSize - cellSize / 2 - leftGap, cellHeight, y * cellSize - cellSize / 2));
                            tris.Add(4 + changesCount + extraGap);
                            tris.Add(5 + changesCount + extraGap);
                            tris.Add(3 + changesCount);
                            tris.Add(4 + changesCount + extraGap);
                            tris.Add(3 + changesCount);
                            tris.Add(0 + changesCount);
                            changesCount += 2;
                        }
                        // Advances the base by all vertices this wall added: 4, 6 or 8.
                        changesCount += 4 + extraGap;
                    }
                    // The -y wall keeps leftGap from the (x-1, y-1) check and takes a fresh
                    // rightGap from (x+1, y-1), so it is shortened toward both lower diagonals
                    // without adding a strip.
                    rightGap = 0;
                    if (x + 1 < cellCount && y - 1 >= 0)
                    {
                        if (cellMap[x + 1][y - 1].cellType != 0)
                        {
                            rightGap = cellSizeGap;
                        }
                    }
                    // Same test as the -x wall, on the y - 1 neighbour and the y = 0 edge.
                    if (y - 1 >= 0 && cellMap[x][y - 1].cellType == 0 && cellMap[x][y].cellType != 0 || y - 1 < 0 && cellMap[x][y].cellType != 0)
                    {
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + leftGap, 0, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - rightGap, 0, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - rightGap, cellHeight, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + leftGap, cellHeight, y * cellSize - cellSize / 2));
                        tris.Add(0 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(3 + changesCount);
                        changesCount += 4;
                    }
                    // The +x wall shortens toward (x+1, y+1) at its high-z end and toward (x+1,
                    // y-1) at its low-z end.
                    leftGap = 0;
                    if (x + 1 < cellCount && y + 1 < cellCount)
                    {
                        if (cellMap[x + 1][y + 1].cellType != 0)
                        {
                            leftGap = cellSizeGap;
                        }
                    }
                    rightGap = 0;
                    if (x + 1 < cellCount && y - 1 >= 0)
                    {
                        if (cellMap[x + 1][y - 1].cellType != 0)
                        {
                            rightGap = cellSizeGap;
                        }
                    }
                    // The +x wall is built when the x + 1 neighbour is type 0, or when this cell
                    // sits on the last column and is not type 0.
                    if (x + 1 < cellCount && cellMap[x + 1][y].cellType == 0 && cellMap[x][y].cellType != 0 || x + 1 >= cellCount && cellMap[x][y].cellType != 0)
                    {
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, 0, y * cellSize - cellSize / 2 + rightGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, 0, y * cellSize + cellSize / 2 - leftGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, cellHeight, y * cellSize + cellSize / 2 - leftGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, cellHeight, y * cellSize - cellSize / 2 + rightGap));
                        tris.Add(0 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(3 + changesCount);
                        int extraGap = 0;
                        // Same corner strips as on the -x side, set back toward +x and joined to
                        // quad vertices 0 and 3 or 1 and 2.
                        if (rightGap != 0)
                        {
                            verts.Add(new Vector3(x * cellSize + cellSize / 2 + rightGap, 0, y * cellSize - cellSize / 2));
                            verts.Add(new Vector3(x * cellSize + cellSize / 2 + rightGap, cellHeight, y * cellSize - cellSize / 2));
                            tris.Add(5 + changesCount);
                            tris.Add(4 + changesCount);
                            tris.Add(0 + changesCount);
                            tris.Add(5 + changesCount);
                            tris.Add(0 + changesCount);
                            tris.Add(3 + changesCount);
                            extraGap += 2;
                        }
                        if (leftGap != 0)
                        {
                            verts.Add(new Vector3(x * cellSize + cellSize / 2 + leftGap, 0, y * cellSize + cellSize / 2));
                            verts.Add(new Vector3(x * cellSize + cellSize / 2 + leftGap, cellHeight, y * cellSize + cellSize / 2));
                            tris.Add(4 + changesCount + extraGap);
                            tris.Add(5 + changesCount + extraGap);
                            tris.Add(2 + changesCount);
                            tris.Add(4 + changesCount + extraGap);
                            tris.Add(2 + changesCount);
                            tris.Add(1 + changesCount);
                            changesCount += 2;
                        }
                        changesCount += 4 + extraGap;
                    }
                    // The +y wall keeps leftGap from (x+1, y+1) and takes rightGap from (x-1,
                    // y+1).
                    rightGap = 0;
                    if (x - 1 >= 0 && y + 1 < cellCount)
                    {
                        if (cellMap[x - 1][y + 1].cellType != 0)
                        {
                            rightGap = cellSizeGap;
                        }
                    }
                    // Same test on the y + 1 neighbour and the last-row edge. This quad adds only
                    // its four vertices.
                    if (y + 1 < cellCount && cellMap[x][y + 1].cellType == 0 && cellMap[x][y].cellType != 0 || y + 1 >= cellCount && cellMap[x][y].cellType != 0)
                    {
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + rightGap, 0, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - leftGap, 0, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - leftGap, cellHeight, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + rightGap, cellHeight, y * cellSize + cellSize / 2));
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(0 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(1 + changesCount);
                        changesCount += 4;
                    }
                }
            }
            // All vertices and indices go into submesh 0.
            generatedMesh.SetVertices(verts);
            generatedMesh.SetTriangles(tris, 0);
            // Reversing the flat index array reverses each triangle's vertex order, which flips
            // winding and so the facing of every wall.
            if (flip)
            {
                generatedMesh.triangles = generatedMesh.triangles.Reverse().ToArray();
            }
            return generatedMesh;
        }

        /// <summary>
        /// Same four side walls, but leftGap, rightGap and extraGap stay 0, so there are no
        /// shortened ends or corner strips. A side also gets a wall where a 0.75 neighbour meets a
        /// cell that is not 0.75. On the grid edge, every cell of any type gets a wall. Normals and
        /// tangents are recalculated at the end.
        /// </summary>
        public Mesh GenerateBorderMeshGraphic(List<List<MapCell>> cellMap, int cellCount, float cellSize, float cellSizeGap, float cellHeight, bool flip = false)
        {
            Mesh generatedMesh = new Mesh();
            List<Vector3> verts = new List<Vector3>();
            List<int> tris = new List<int>();
            int changesCount = 0;

            for (int x = 0; x < cellCount; x++)
            {
                for (int y = 0; y < cellCount; y++)
                {
                    float leftGap = 0;
                    float rightGap = 0;
                    // Interior cases: a type-0 neighbour beside a cell that is neither 0 nor 0.75,
                    // or a 0.75 neighbour beside any other type, type 0 included. The two edge
                    // clauses together match every cell type.
                    if (x - 1 >= 0 && cellMap[x - 1][y].cellType == 0 && cellMap[x][y].cellType != 0 && cellMap[x][y].cellType != 0.75 ||
                        x - 1 < 0 && cellMap[x][y].cellType != 0 ||
                        x - 1 >= 0 && cellMap[x - 1][y].cellType == 0.75f && cellMap[x][y].cellType != 0.75f ||
                        x - 1 < 0 && cellMap[x][y].cellType != 0.75f
                        )
                    {
                        // Walls of type-0 cells start 0.6 lower. With cellHeight 5, a type-0 cell
                        // beside a 0.75 cell gets a wall from -0.6 to 4.4 instead of 0 to 5.
                        float height = 0;
                        if (cellMap[x][y].cellType == 0)
                            height = -0.6f;
                        else height = 0;
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, height, y * cellSize - cellSize / 2 + leftGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, height, y * cellSize + cellSize / 2 - rightGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, height + cellHeight, y * cellSize + cellSize / 2 - rightGap));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2, height + cellHeight, y * cellSize - cellSize / 2 + leftGap));
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(0 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(1 + changesCount);
                        int extraGap = 0;

                        // extraGap is always 0 here, so each wall adds exactly four vertices.
                        changesCount += 4 + extraGap;
                    }
                    // Same rule on the -y side, with the y = 0 edge.
                    if (y - 1 >= 0 && cellMap[x][y - 1].cellType == 0 && cellMap[x][y].cellType != 0 && cellMap[x][y].cellType != 0.75 ||
                        y - 1 < 0 && cellMap[x][y].cellType != 0 ||
                        y - 1 >= 0 && cellMap[x][y - 1].cellType == 0.75f && cellMap[x][y].cellType != 0.75f ||
                        y - 1 < 0 && cellMap[x][y].cellType != 0.75f
                        )
                    {
                        float height = 0;
                        if (cellMap[x][y].cellType == 0)
                            height = -0.6f;
                        else height = 0;
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + leftGap, height, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - rightGap, height, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - rightGap, height + cellHeight, y * cellSize - cellSize / 2));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + leftGap, height + cellHeight, y * cellSize - cellSize / 2));
                        tris.Add(0 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(3 + changesCount);
                        changesCount += 4;
                    }
                    // Same rule on the +x side, with the last column as the edge.
                    if (x + 1 < cellCount && cellMap[x + 1][y].cellType == 0 && cellMap[x][y].cellType != 0 && cellMap[x][y].cellType != 0.75 ||
                        x + 1 >= cellCount && cellMap[x][y].cellType != 0 ||
                        x + 1 < cellCount && cellMap[x + 1][y].cellType == 0.75f && cellMap[x][y].cellType != 0.75f ||
                        x + 1 >= cellCount && cellMap[x][y].cellType != 0.75f
                        )
                    {
                        float height = 0;
                        if (cellMap[x][y].cellType == 0)
                            height = -0.6f;
                        else height = 0;
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, height, y * cellSize - cellSize / 2 + rightGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, height, y * cellSize + cellSize / 2 - leftGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, height + cellHeight, y * cellSize + cellSize / 2 - leftGap));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2, height + cellHeight, y * cellSize - cellSize / 2 + rightGap));
                        tris.Add(0 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(3 + changesCount);
                        int extraGap = 0;
                        changesCount += 4 + extraGap;
                    }
                    // Same rule on the +y side, with the last row as the edge.
                    if (y + 1 < cellCount && cellMap[x][y + 1].cellType == 0 && cellMap[x][y].cellType != 0 && cellMap[x][y].cellType != 0.75 ||
                        y + 1 >= cellCount && cellMap[x][y].cellType != 0 ||
                        y + 1 < cellCount && cellMap[x][y + 1].cellType == 0.75f && cellMap[x][y].cellType != 0.75f ||
                        y + 1 >= cellCount && cellMap[x][y].cellType != 0.75f
                        )
                    {
                        float height = 0;
                        if (cellMap[x][y].cellType == 0)
                            height = -0.6f;
                        else height = 0;
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + rightGap, height, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - leftGap, height, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize + cellSize / 2 - leftGap, height + cellHeight, y * cellSize + cellSize / 2));
                        verts.Add(new Vector3(x * cellSize - cellSize / 2 + rightGap, height + cellHeight, y * cellSize + cellSize / 2));
                        tris.Add(3 + changesCount);
                        tris.Add(1 + changesCount);
                        tris.Add(0 + changesCount);
                        tris.Add(3 + changesCount);
                        tris.Add(2 + changesCount);
                        tris.Add(1 + changesCount);
                        changesCount += 4;
                    }
                }
            }
            generatedMesh.SetVertices(verts);
            generatedMesh.SetTriangles(tris, 0);
            if (flip)
            {
                generatedMesh.triangles = generatedMesh.triangles.Reverse().ToArray();
            }

            // Normals follow the final winding, so they are recalculated only after the optional
            // flip.
            generatedMesh.RecalculateNormals();
            generatedMesh.RecalculateTangents();

            return generatedMesh;
        }

        /// <summary>
        /// Splits the grid into 100 by 100 chunks and, for each surface material, instantiates one
        /// groundPrefab per chunk. Each chunk holds a flat quad for every cell of that material, at
        /// the material's materialWorldLevel height. cellCount / 100 is integer division and the
        /// loops use &lt;=. So cellCount 250 gives chunks 0..2 on each axis, and cellCount 200
        /// still creates a third, empty row and column of chunk objects.
        /// </summary>
        public void GenerateGroundNavMesh(GameObject groundPrefab, Transform groundTransform, List<List<MapCell>> cellMap, int cellCount, float cellSize, float cellSizeGap, float cellHeight, bool flip = false)
        {
            int onePiece = 100;

            int countOfCalculatedChunks = Mathf.RoundToInt(cellCount / onePiece);

            foreach (CSurfaceMaterial csm in surfaceMaterials)
            {
                // Every material gets (count + 1) squared chunk objects, even when a chunk
                // contains none of its cells.
                for (int x = 0; x <= countOfCalculatedChunks; x++)
                {
                    for (int y = 0; y <= countOfCalculatedChunks; y++)
                    {
                        Mesh generatedMesh = new Mesh();
                        GameObject floor = Instantiate(groundPrefab, groundTransform);
                        List<Vector3> verts = new List<Vector3>();
                        List<Vector2> uvs = new List<Vector2>();
                        List<int> tris = new List<int>();
                        int changesCount = 0;

                        for (int xGround = x * onePiece; xGround < x * onePiece + onePiece; xGround++)
                        {
                            for (int yGround = y * onePiece; yGround < y * onePiece + onePiece; yGround++)
                            {
                                // Skips cells of the last partial chunk that lie past the grid
                                // edge.
                                if (xGround < cellCount && yGround < cellCount)
                                {
                                    // Type-0 cells never get ground, even for a material whose
                                    // materialColor is 0.
                                    if (cellMap[xGround][yGround].cellType != 0 && cellMap[xGround][yGround].cellType == csm.materialColor)
                                    {
                                        // Every quad of a material sits at that material's world
                                        // level. Each quad spans its cell's square from centre
                                        // minus half a cell to centre plus half a cell.
                                        float createdHeight = csm.materialWorldLevel;
                                        verts.Add(new Vector3(xGround * cellSize - cellSize / 2, createdHeight, yGround * cellSize - cellSize / 2));
                                        verts.Add(new Vector3(xGround * cellSize + cellSize / 2, createdHeight, yGround * cellSize - cellSize / 2));
                                        verts.Add(new Vector3(xGround * cellSize + cellSize / 2, createdHeight, yGround * cellSize + cellSize / 2));
                                        verts.Add(new Vector3(xGround * cellSize - cellSize / 2, createdHeight, yGround * cellSize + cellSize / 2));
                                        tris.Add(0 + changesCount);
                                        tris.Add(1 + changesCount);
                                        tris.Add(2 + changesCount);
                                        tris.Add(0 + changesCount);
                                        tris.Add(2 + changesCount);
                                        tris.Add(3 + changesCount);

                                        // The integer Random.Range(0, 2) gives 0 or 1, so each
                                        // quad randomly uses the first or the second texture tile.
                                        float randomUVMaterial = UnityEngine.Random.Range(0, 2) * shiftUVTextureCellSize;

                                        uvs.Add(new Vector2(randomUVMaterial, 0));
                                        uvs.Add(new Vector2(shiftUVTextureCellSize + randomUVMaterial, 0));
                                        uvs.Add(new Vector2(shiftUVTextureCellSize + randomUVMaterial, 1));
                                        uvs.Add(new Vector2(randomUVMaterial, 1));

                                        changesCount += 4;
                                    }
                                }
                            }
                        }

                        generatedMesh.SetVertices(verts);
                        generatedMesh.SetTriangles(tris, 0);
                        generatedMesh.SetUVs(0, uvs);
                        // Reversing the index list flips every quad's winding, which decides which
                        // side is rendered and which side the collider faces.
                        generatedMesh.triangles = generatedMesh.triangles.Reverse().ToArray();

                        // Bounds and normals are rebuilt after the final index order is set,
                        // because the mesh was filled by hand.
                        generatedMesh.RecalculateBounds();
                        generatedMesh.RecalculateNormals();

                        // The same mesh feeds both rendering and the collider, so the ground can
                        // be walked on and is also drawn.
                        floor.GetComponent<MeshFilter>().mesh = generatedMesh;
                        floor.GetComponent<MeshCollider>().sharedMesh = generatedMesh;

                        // Reading materials gives this renderer its own material copies, so each
                        // chunk's random tint from csm.colors does not touch the shared material.
                        floor.GetComponent<Renderer>().materials[0].SetColor("_Color", csm.colors[UnityEngine.Random.Range(0, csm.colors.Length - 1)]);
                    }
                }
            }
        }

        public void GenerateGroundMesh(GameObject groundPrefab, Transform groundTransform, List<List<MapCell>> cellMap, int cellCount, float cellSize, float cellSizeGap, float cellHeight, bool flip = false)
        {
        }
    }
}
