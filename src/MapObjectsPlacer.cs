/*
 * Turns the grid built by the MapGenerator on the same GameObject into scene objects. Start has
 * the generator build its map and copies its size. It places one surface prefab per land cell,
 * chosen by cellType, then runs a gatherable spawn pass and a non-interactive spawn pass. Last, it
 * builds a wall mesh along every land edge that faces water or the grid border. Cell (i, j) lands
 * at world x = i * cellGap, z = j * cellGap, and each prefab keeps its own y. Both spawn passes
 * read the generator's cellMap and the mapSize set in Start, so they only work after Start has
 * filled them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapObjectsPlacer : MonoBehaviour
{
    /// <summary>
    ///     Генератор карты.
    /// </summary>
    private MapGenerator generator;

    /// <summary>
    ///     Префаб бордюра для поверхностей (например, чтобы игрок не упал с моста).
    /// </summary>
    public GameObject borderMeshObject;

    /// <summary>
    ///     Добавляемые поверхности.
    /// </summary>
    public List<GameObject> surfaces;
    /// <summary>
    ///     Интерактивные объекты (вроде деревя).
    /// </summary>
    public List<CGatherableObject> gatherableObjects;
    /// <summary>
    ///     Неинтерактивные объекты (вроде камней)
    /// </summary>
    public List<CSpawnableObject> nonInteractiveObjects;
    /// <summary>
    ///     Расстояние между префабами по x и z.
    /// </summary>
    public float cellGap = 10f;

    /// <summary>
    ///     Размер карты (нормирован).
    /// </summary>
    private int mapSize = 1;
    /// <summary>
    ///     In use for building map of objects from MapGenerator
    /// </summary>
    private void Start()
    {
        // The MapGenerator must sit on the same GameObject, and GenerateMap fills its cellMap
        // before that grid is read below.
        generator = GetComponent<MapGenerator>();
        generator.GenerateMap();
        var cellMap = generator.cellMap;
        // The float size is truncated to the row and column count used by every loop in this
        // class, including the border mesh pass.
        mapSize = (int)generator.mapSize;
        for (var i = 0; i < mapSize; i++)
        {
            for (var j = 0; j < mapSize; j++)
            {
                // if cell is not water
                if (cellMap[i][j].cellType != 0)
                {
                    // 0.25f - sand
                    if (cellMap[i][j].cellType == 0.25)
                    {
                        // surfaces needs at least four prefabs, with indices 0 to 3 matching types
                        // 0.25, 0.5, 0.75 and 1. A cellType with any other value gets no surface.
                        // The exact float compares work because MapGenerator makes biome values as
                        // 0.25 times a whole number, which a float holds exactly.
                        var surface = Instantiate(surfaces[0]);
                        // Only x and z come from the grid; the y of the instantiated prefab is
                        // kept as authored.
                        surface.transform.position = new Vector3(i * cellGap, surface.transform.position.y, j * cellGap);
                    }
                    // 0.5f - grass
                    else if (cellMap[i][j].cellType == 0.5)
                    {
                        var surface = Instantiate(surfaces[1]);
                        surface.transform.position = new Vector3(i * cellGap, surface.transform.position.y, j * cellGap);
                    }
                    // 0.75f - poison
                    else if (cellMap[i][j].cellType == 0.75)
                    {
                        var surface = Instantiate(surfaces[2]);
                        surface.transform.position = new Vector3(i * cellGap, surface.transform.position.y, j * cellGap);
                    }
                    // 1f - rocks
                    else if (cellMap[i][j].cellType == 1)
                    {
                        var surface = Instantiate(surfaces[3]);
                        surface.transform.position = new Vector3(i * cellGap, surface.transform.position.y, j * cellGap);
                    }
                }
            }
        }
        // First, spawn interactable objects (that have "CGatherableObject" script attached) - trees for example.
        SpawnGatherableObjects();
        // Second, spawn objects like rocks, that should appear where no trees were spawned.
        SpawnNonInteractiveObjects();
        // The finished mesh goes into both the MeshFilter and the MeshCollider of the assigned
        // object, so that object needs both components.
        if (borderMeshObject != null)
        {
            // Arguments: 2 world units per cell, 0.6 trimmed from a wall end that has a diagonal
            // land neighbour, and walls 5 units high. This cell size is separate from the cellGap
            // used to place surfaces.
            var borderObjectMesh = GenerateBorderMesh(cellMap, mapSize, 2f, 0.6f, 5f);
            borderMeshObject.GetComponent<MeshFilter>().mesh = borderObjectMesh;
            // The collider gets the same mesh instance, so collision matches the visible border
            // exactly.
            borderMeshObject.GetComponent<MeshCollider>().sharedMesh = borderObjectMesh;
        }
    }
    /// <summary>
    ///     Объекты, за которые можно зайти.
    /// </summary>
    void SpawnGatherableObjects()
    {
        var cellMap = generator.cellMap;

        for (var i = 0; i < mapSize; i++)
        {
            for (var j = 0; j < mapSize; j++)
            {
                // asd records that this cell already got an object, so each cell holds at most one
                // gatherable. Entries earlier in the list roll first and so take priority.
                bool asd = false;
                foreach (var obj in gatherableObjects)
                {
                    // An entry is considered only on cells of its cellSpawnType, and only when
                    // Random.Range(0, spawnChance) rolls zero. With integer bounds the maximum is
                    // exclusive, so a spawnChance of 4 gives 1 in 4 and a spawnChance of 1 always
                    // spawns.
                    if (!asd && cellMap[i][j].cellType == obj.cellSpawnType && Random.Range(0, obj.spawnChance) == 0)
                    {
                        var spawnObject = Instantiate(obj.gameObject);
                        spawnObject.transform.position = new Vector3(i * cellGap, spawnObject.transform.position.y,
                            j * cellGap);
                        // One random offset in 0 to 0.3 is added to all three axes, so the growth
                        // is uniform. For example, a (1,1,1) prefab with an offset of 0.2 becomes
                        // (1.2,1.2,1.2).
                        var randomSizeOffset = Random.Range(0f, 0.3f);
                        spawnObject.transform.localScale +=
                            new Vector3(randomSizeOffset, randomSizeOffset, randomSizeOffset);
                        asd = true;
                    }

                }
            }
        }

    }
    /// <summary>
    ///     Объекты, в которые нельзя зайти.
    /// </summary>
    void SpawnNonInteractiveObjects()
    {
        var cellMap = generator.cellMap;

        for (var i = 0; i < mapSize; i++)
        {
            for (var j = 0; j < mapSize; j++)
            {
                // This pass uses the same one-per-cell flag as the gatherable pass. It does not
                // look at what that pass placed, so a cell can get one object from each list.
                bool asd = false;
                foreach (var obj in nonInteractiveObjects)
                {
                    if (!asd && cellMap[i][j].cellType == obj.cellSpawnType && Random.Range(0, obj.spawnChance) == 0)
                    {
                        var spawnObject = Instantiate(obj.gameObject);
                        spawnObject.transform.position = new Vector3(i * cellGap, spawnObject.transform.position.y,
                            j * cellGap);
                        var randomSizeOffset = Random.Range(0f, 0.3f);
                        spawnObject.transform.localScale +=
                            new Vector3(randomSizeOffset, randomSizeOffset, randomSizeOffset);
                        asd = true;
                    }

                }
            }
        }
    }
    /// <summary>
    ///     Возвращает перфаб бордюра поверхностей.
    /// </summary>
    /// <param name="cellMap"></param>
    /// <param name="cellCount"></param>
    /// <param name="cellSize"></param>
    /// <param name="cellSizeGap"></param>
    /// <param name="cellHeight"></param>
    /// <returns></returns>
    public Mesh GenerateBorderMesh(List<List<MapCell>> cellMap, int cellCount, float cellSize, float cellSizeGap,
        float cellHeight)
    {
        var mesh = new Mesh();

        var vertices = new List<Vector3>();

        var triangles = new List<int>();

        // mod is the index of the first vertex of the wall being emitted. After each wall it
        // advances by exactly the vertices added: 4, plus 2 for each diagonal extension. So it
        // always equals vertices.Count when the next wall starts.
        int mod = 0;
        // Each land cell is checked on four sides in the order -x, -z, +x, +z. A side gets a
        // vertical wall when the neighbour there is water (type 0) or lies outside the grid.
        for (int i = 0; i < cellCount; i++)
        {
            for (int j = 0; j < cellCount; j++)
            {
                // gap1 and gap2 trim the two ends of the current wall by cellSizeGap when the
                // diagonal cell at that end is land. This keeps the wall from cutting across a
                // corner where two land cells touch only diagonally.
                float gap1 = 0;

                float gap2 = 0;
                if (i - 1 >= 0 && j - 1 >= 0 && cellMap[i - 1][j - 1].cellType != 0)
                {
                    gap1 = cellSizeGap;
                }

                if (i - 1 >= 0 && j + 1 < cellCount && cellMap[i - 1][j + 1].cellType != 0)
                {
                    gap2 = cellSizeGap;
                }

                // This is the -x side, a wall at x = i*cellSize - cellSize/2 running in z from the
                // cell start + gap1 to the cell end - gap2. Example with cellSize 2, gap 0.6, cell
                // (3,4) and both diagonals land: x = 5, and z runs from 7.6 to 8.4.
                if ((i - 1 >= 0 && cellMap[i - 1][j].cellType == 0 && cellMap[i][j].cellType != 0) ||
                    (i - 1 < 0 && cellMap[i][j].cellType != 0))
                {
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2,
                        0,
                        j * cellSize - cellSize / 2 + gap1
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2,
                        0,
                        j * cellSize + cellSize / 2 - gap2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2,
                        cellHeight,
                        j * cellSize + cellSize / 2 - gap2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2,
                        cellHeight,
                        j * cellSize - cellSize / 2 + gap1
                    ));

                    // Two triangles cover vertices 0-1-2-3 of this wall. The index order here, and
                    // on each other side, decides which face counts as the front for rendering and
                    // for the collider.
                    triangles.Add(3 + mod);
                    triangles.Add(1 + mod);
                    triangles.Add(0 + mod);

                    triangles.Add(3 + mod);
                    triangles.Add(2 + mod);
                    triangles.Add(1 + mod);

                    int extraLength = 0;

                    // When the +z end is trimmed, two more vertices step out to (x - gap2, cell
                    // end). The extra quad joins the trimmed edge 1-2 to them, which bends the
                    // wall toward the diagonal land cell.
                    if (gap2 != 0)
                    {
                        vertices.Add(new Vector3(
                            i * cellSize - cellSize / 2 - gap2,
                            0,
                            j * cellSize + cellSize / 2
                        ));
                        vertices.Add(new Vector3(
                            i * cellSize - cellSize / 2 - gap2,
                            cellHeight,
                            j * cellSize + cellSize / 2
                        ));

                        triangles.Add(5 + mod);
                        triangles.Add(4 + mod);
                        triangles.Add(1 + mod);

                        triangles.Add(5 + mod);
                        triangles.Add(1 + mod);
                        triangles.Add(2 + mod);
                        // extraLength shifts the indices of a following gap1 extension past the
                        // two vertices just added.
                        extraLength += 2;
                    }

                    if (gap1 != 0)
                    {
                        vertices.Add(new Vector3(
                            i * cellSize - cellSize / 2 - gap1,
                            0,
                            j * cellSize - cellSize / 2
                        ));
                        vertices.Add(new Vector3(
                            i * cellSize - cellSize / 2 - gap1,
                            cellHeight,
                            j * cellSize - cellSize / 2
                        ));


                        // Indices 4 and 5 belong to this extension only when no gap2 pair came
                        // first; otherwise extraLength moves them to 6 and 7.
                        triangles.Add(4 + mod + extraLength);
                        triangles.Add(5 + mod + extraLength);
                        triangles.Add(3 + mod);
                        triangles.Add(4 + mod + extraLength);
                        triangles.Add(3 + mod);
                        triangles.Add(0 + mod);
                        // Accounts for this extension's two vertices, on top of the 4 +
                        // extraLength added below.
                        mod += 2;
                    }

                    mod += 4 + extraLength;
                }

                // This is the -z side. Its start corner shares the (i-1, j-1) diagonal with the -x
                // side, so gap1 is kept. Its far end checks (i+1, j-1).
                gap2 = 0;

                if (i + 1 < cellCount && j - 1 >= 0 && cellMap[i + 1][j - 1].cellType != 0)
                {
                    gap2 = cellSizeGap;
                }

                // This side emits only the plain 4-vertex wall, with no diagonal extensions.
                if ((j - 1 >= 0 && cellMap[i][j - 1].cellType == 0 && cellMap[i][j].cellType != 0) ||
                    (j - 1 < 0 && cellMap[i][j].cellType != 0))
                {
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2 + gap1,
                        0,
                        j * cellSize - cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2 - gap2,
                        0,
                        j * cellSize - cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2 - gap2,
                        cellHeight,
                        j * cellSize - cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2 + gap1,
                        cellHeight,
                        j * cellSize - cellSize / 2
                    ));

                    triangles.Add(0 + mod);
                    triangles.Add(1 + mod);
                    triangles.Add(3 + mod);
                    triangles.Add(1 + mod);
                    triangles.Add(2 + mod);
                    triangles.Add(3 + mod);

                    mod += 4;
                }

                // This is the +x side. gap1 now comes from (i+1, j+1) and gap from (i+1, j-1). It
                // mirrors the -x side, with extensions stepping outward in +x.
                gap1 = 0;
                if (i + 1 < cellCount && j + 1 < cellCount && cellMap[i + 1][j + 1].cellType != 0)
                {
                    gap1 = cellSizeGap;
                }

                float gap = 0;

                if (i + 1 < cellCount && j - 1 >= 0 && cellMap[i + 1][j - 1].cellType != 0)
                {
                    gap = cellSizeGap;
                }

                if ((i + 1 < cellCount && cellMap[i + 1][j].cellType == 0 && cellMap[i][j].cellType != 0) ||
                    (i + 1 >= cellCount && cellMap[i][j].cellType != 0))
                {
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2,
                        0,
                        j * cellSize - cellSize / 2 + gap
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2,
                        0,
                        j * cellSize + cellSize / 2 - gap1
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2,
                        cellHeight,
                        j * cellSize + cellSize / 2 - gap1
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2,
                        cellHeight,
                        j * cellSize - cellSize / 2 + gap
                    ));

                    triangles.Add(0 + mod);
                    triangles.Add(1 + mod);
                    triangles.Add(3 + mod);

                    triangles.Add(1 + mod);
                    triangles.Add(2 + mod);
                    triangles.Add(3 + mod);
                    int extraLength = 0;

                    if (gap != 0)
                    {
                        vertices.Add(new Vector3(
                            i * cellSize + cellSize / 2 + gap,
                            0,
                            j * cellSize - cellSize / 2
                        ));
                        vertices.Add(new Vector3(
                            i * cellSize + cellSize / 2 + gap,
                            cellHeight,
                            j * cellSize - cellSize / 2
                        ));

                        triangles.Add(5 + mod);
                        triangles.Add(4 + mod);
                        triangles.Add(0 + mod);

                        triangles.Add(5 + mod);
                        triangles.Add(0 + mod);
                        triangles.Add(3 + mod);
                        extraLength += 2;
                    }

                    if (gap1 != 0)
                    {
                        vertices.Add(new Vector3(
                            i * cellSize + cellSize / 2 + gap1,
                            0,
                            j * cellSize + cellSize / 2
                        ));
                        vertices.Add(new Vector3(
                            i * cellSize + cellSize / 2 + gap1,
                            cellHeight,
                            j * cellSize + cellSize / 2
                        ));
                        triangles.Add(4 + mod + extraLength);
                        triangles.Add(5 + mod + extraLength);
                        triangles.Add(2 + mod);
                        triangles.Add(4 + mod + extraLength);
                        triangles.Add(2 + mod);
                        triangles.Add(1 + mod);
                        mod += 2;
                    }

                    mod += 4 + extraLength;
                }

                // This is the +z side. Its ends use (i-1, j+1) and the (i+1, j+1) value still held
                // in gap1, and it emits only a plain wall.
                gap2 = 0;

                if (i - 1 >= 0 && j + 1 < cellCount && cellMap[i - 1][j + 1].cellType != 0)
                {
                    gap2 = cellSizeGap;
                }

                if ((j + 1 < cellCount && cellMap[i][j + 1].cellType == 0 && cellMap[i][j].cellType != 0) ||
                    (j + 1 >= cellCount && cellMap[i][j].cellType != 0))
                {
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2 + gap2,
                        0,
                        j * cellSize + cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2 - gap1,
                        0,
                        j * cellSize + cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize + cellSize / 2 - gap1,
                        cellHeight,
                        j * cellSize + cellSize / 2
                    ));
                    vertices.Add(new Vector3(
                        i * cellSize - cellSize / 2 + gap2,
                        cellHeight,
                        j * cellSize + cellSize / 2
                    ));

                    triangles.Add(3 + mod);
                    triangles.Add(1 + mod);
                    triangles.Add(0 + mod);
                    triangles.Add(3 + mod);
                    triangles.Add(2 + mod);
                    triangles.Add(1 + mod);

                    mod += 4;
                }
            }
        }

        // All triangles go into submesh 0. This method computes no normals or UVs.
        mesh.SetVertices(vertices);
        mesh.SetTriangles(triangles, 0);

        return mesh;
    }

}
