using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para> Генератор мешей уровня из карты ячеек. </para>
/// </summary>
public class CLevelMeshGenerator : MonoBehaviour
{
    public GameObject prefabGround; // Объект отдельного куба, который является ячейкой генератора.
    public int cellCount = 10; // Размер карты (квадратное число).
    public float cellSize; // Размер отдельной ячейки карты.
    public float cellSizeGap; // Размер ячейки - пространство между углами участков пола и стен.
    public float cellHeight; // Высота стен.

    void Start()
    {
        // A fixed seed makes Random return the same sequence on every run, so the generated map is
        // identical each time.
        Random.seed = 1;
        List<List<MapCell>> cellMap = new List<List<MapCell>>(); // Создание карты ячеек.
        // Генерация карты ячеек.
        for (int x = 0; x < cellCount; x++)
        {
            List<MapCell> tempCellList = new List<MapCell>();
            for (int z = 0; z < cellCount; z++)
            {
                // The int overload of Random.Range excludes its upper bound, so cellType is always
                // 0 (empty) or 1 (filled).
                MapCell cell = new MapCell(Random.Range(0, 2));
                tempCellList.Add(cell);
            }
            cellMap.Add(tempCellList);
        }

        // Генерация видимой карты уровня на основе карты ячеек.
        for (int x = 0; x < cellCount; x++)
        {
            for (int z = 0; z < cellCount; z++)
            {
                // Only filled cells get a floor block. Empty cells stay as gaps, and the border
                // mesh treats them as "no neighbour".
                if (cellMap[x][z].cellType != 0) // Если ячейка карты непуста.
                {
                    GameObject tempObj;
                    tempObj = Instantiate(prefabGround);
                    // Blocks sit at the centres of their cells. For example, x = 3, z = 1 and
                    // cellSize = 2 give the position (6, 0, 2).
                    tempObj.transform.position = new Vector3(x * cellSize, 0, z * cellSize);
                }                
            }
        }

        // Установка мешу границ карты нового меша уровня.
        Mesh renderBorderMesh = GenerateBorderMesh(cellMap); // Генерация мешей уровня, на основе ячеек уровня.
        // This needs both a MeshFilter and a MeshCollider on the same object. Without them
        // GetComponent returns null and the assignment throws.
        GetComponent<MeshFilter>().mesh = renderBorderMesh; // Установка мешу границ карты рендерному меш фильтру.
        // The collider uses the same mesh instance as the renderer, so walls collide exactly where
        // they are drawn.
        GetComponent<MeshCollider>().sharedMesh = renderBorderMesh; // Установка мешу границ карты коллайдеру.
    }

    /// <summary>
    /// <para> Генерация видимых границ карты. </para>
    /// </summary>
    /// <param name="cellMap"> Карта ячеек, по клеткам которых, создаётся карта.</param>
    /// <returns>Меш видимых границ карты.</returns>
    public Mesh GenerateBorderMesh(List<List<MapCell>> cellMap)
    {
        // Each wall side adds 4 vertices, and each optional corner strip adds 2 more.
        Mesh myMesh = new Mesh();
        List<Vector3> renderBorderPosList = new List<Vector3>(); // Лист позиций объектов меша.
        List<int> renderBorderIndeces = new List<int>(); // Лист треугольников на основе позиций объектов меша.
        // This must equal renderBorderPosList.Count before each wall is added, because triangle
        // indices are absolute offsets into that list.
        int index = 0; // Переменная для нумерации треугольников.

        // Для каждой ячейки генератор делает проверки на наличие соседей.
        for (int x = 0; x < cellCount; x++)
        {
            for (int z = 0; z < cellCount; z++)
            {
                // h and hR shorten a wall by cellSizeGap at one end when a diagonal neighbour is
                // filled. The extra corner strips below then close that end.
                float h = 0;
                float hR = 0;

                // Если это не первая ячейка миссива, и есть сосед слева: вертикальная стена для дороги и пола (левый дальний).
                if (x - 1 >= 0 && z - 1 >= 0 && cellMap[x - 1][z - 1].cellType != 0)
                    h = cellSizeGap;
                // Если есть сосед правее нынешней ячейки: вертикальная стена для дороги и пола (правый ближний).
                if (x - 1 >= 0 && z + 1 < cellCount && cellMap[x - 1][z + 1].cellType != 0)
                    hR = cellSizeGap;

                // Если это не первая ячейка и слева нет ячейки, или это первая ячейка (на краю карты).
                if (x - 1 >= 0 && cellMap[x - 1][z].cellType == 0 && cellMap[x][z].cellType != 0 || x - 1 < 0 && cellMap[x][z].cellType != 0)
                {
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2, 0, z * cellSize - cellSize / 2 + h)); // Левый дальний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2, 0, z * cellSize + cellSize / 2 - hR)); // Левый ближний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2, cellHeight, z * cellSize + cellSize / 2 - hR)); // Левый ближний верх стены.
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2, cellHeight, z * cellSize - cellSize / 2 + h)); // Левый дальний верх стены.

                    // The quad is built from two triangles, (3,1,0) and (3,2,1). Their winding
                    // decides which side faces outward, so reordering these indices flips the
                    // visible side.
                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(0 + index);
                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(2 + index);
                    renderBorderIndeces.Add(1 + index);
                    
                    // This counts the vertices added by the first corner strip, so the second
                    // strip's indices point past them.
                    int tempIndex = 0; // Счётчик добавленных треугольников.

                    // The corner strip reuses the quad's near vertices 1 and 2 and adds the new
                    // vertices 4 and 5.
                    if (hR != 0) // Если создается дополнительный треугольник определяющий левую стену под дорогу.
                    {
                        renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 - hR, 0, z * cellSize + cellSize / 2)); // Левый угол пола
                        renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 - hR, cellHeight, z * cellSize + cellSize / 2)); // Левый ближний верх стены.
                        renderBorderIndeces.Add(5 + index);
                        renderBorderIndeces.Add(4 + index);
                        renderBorderIndeces.Add(1 + index);
                        renderBorderIndeces.Add(5 + index);
                        renderBorderIndeces.Add(1 + index);
                        renderBorderIndeces.Add(2 + index);
                        tempIndex += 2;
                    }
                    if (h != 0) // Если создается дополнительный треугольник определяющий левую стену под дорогу.
                    {
                        renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 - h, 0, z * cellSize - cellSize / 2)); // Левый угол пола
                        renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 - h, cellHeight, z * cellSize - cellSize / 2)); // Левый дальний верх стены.
                        renderBorderIndeces.Add(4 + index + tempIndex);
                        renderBorderIndeces.Add(5 + index + tempIndex);
                        // index + 3 is the upper far vertex of the quad, and index + 0 is its
                        // lower far vertex.
                        renderBorderIndeces.Add(0 + index + 3);
                        renderBorderIndeces.Add(4 + index + tempIndex);
                        renderBorderIndeces.Add(0 + index + 3);
                        renderBorderIndeces.Add(0 + index);
                        index += 2;
                    }
                    // With both strips present, index grows by 2 here plus 4 + 2 = 8 in total,
                    // matching the 8 vertices just added.
                    index += 4 + tempIndex;
                }

                // Only hR is cleared. h keeps the diagonal check at (x-1, z-1), which also
                // shortens the start of the next wall.
                hR = 0; // Перезагрузка переменные для отступ для левой дороги.

                // Если это не первая ячейка, есть сосед справа и сзади: вертикальная стена для дороги и пола (правый дальний).
                if (x + 1 < cellCount && z - 1 >= 0 && cellMap[x + 1][z - 1].cellType != 0)
                    hR = cellSizeGap;

                // Если это не первая ячейка и справа нет ячейки или это первая ячейка.
                if (z - 1 >= 0 && cellMap[x][z - 1].cellType == 0 && cellMap[x][z].cellType != 0 || z - 1 < 0 && cellMap[x][z].cellType != 0)
                {
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 + h, 0, z * cellSize - cellSize / 2)); // Левый дальний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 - hR, 0, z * cellSize - cellSize / 2)); // Правый дальний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 - hR, cellHeight, z * cellSize - cellSize / 2)); // Правый дальний верх стены.
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 + h, cellHeight, z * cellSize - cellSize / 2)); // Левый дальний верх стены.

                    renderBorderIndeces.Add(0 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(2 + index);
                    renderBorderIndeces.Add(3 + index);
                    // Keeps index in step with the 4 vertices just added.
                    index += 4;
                }

                // Both offsets are recomputed for the +x wall from the diagonals on the +x side.
                hR = 0; // Перезагрузка переменные для отступокв дорог и пола.
                h = 0; // Перезагрузка переменные для отступ для правого дальнего угла пола.

                // Если это не первая ячейка карты, есть сосед сзади и справа: вертикальная стена для пола.
                if (x + 1 < cellCount && z + 1 < cellCount && cellMap[x + 1][z + 1].cellType != 0)
                    hR = cellSizeGap;

                // Если есть сосед сзади: вертикальная стена для дороги и пола.
                if (x + 1 < cellCount && z - 1 >= 0 && cellMap[x + 1][z - 1].cellType != 0)
                    h = cellSizeGap;

                // Если это не первая ячейка, и сзади нет ячейки, или это первая ячейка карты.
                if (x + 1 < cellCount && cellMap[x + 1][z].cellType == 0 && cellMap[x][z].cellType != 0 || x + 1 >= cellCount && cellMap[x][z].cellType != 0)
                {
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2, 0, z * cellSize - cellSize / 2 + h)); // Правый дальний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2, 0, z * cellSize + cellSize / 2 - hR)); // Правый ближний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2, cellHeight, z * cellSize + cellSize / 2 - hR)); // Правый ближний верх стены.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2, cellHeight, z * cellSize - cellSize / 2 + h));// Правый дальний верх стены.

                    renderBorderIndeces.Add(0 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(2 + index);
                    renderBorderIndeces.Add(3 + index);

                    int tempIndex = 0; // Счётчик созданных дополнительных треугольников.
                    // The strip on the -z end of the +x wall uses the quad's vertices 0 and 3.
                    if (h != 0) // Если создается дополнительный треугольник определяющий левую стену под дорогу.
                    {
                        renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 + h, 0, z * cellSize - cellSize / 2)); // Правый угол пола.
                        renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 + h, cellHeight, z * cellSize - cellSize / 2)); // Правый дальний верх стены.
                        renderBorderIndeces.Add(5 + index);
                        renderBorderIndeces.Add(4 + index);
                        renderBorderIndeces.Add(0 + index);
                        renderBorderIndeces.Add(5 + index);
                        renderBorderIndeces.Add(0 + index);
                        renderBorderIndeces.Add(3 + index);
                        tempIndex += 2;
                    }
                    if (hR != 0) // Если создается дополнительный треугольник определяющий левую стену под дорогу.
                    {
                        renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 + hR, 0, z * cellSize + cellSize / 2)); // Правый угол пола.
                        renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 + hR, cellHeight, z * cellSize + cellSize / 2)); // Правый ближний верх стены.
                        // If the first strip was added, tempIndex shifts these indices past its 2
                        // vertices. The quad's own vertices 1 and 2 are not shifted.
                        renderBorderIndeces.Add(4 + index + tempIndex);
                        renderBorderIndeces.Add(5 + index + tempIndex);
                        renderBorderIndeces.Add(2 + index);
                        renderBorderIndeces.Add(4 + index + tempIndex);
                        renderBorderIndeces.Add(2 + index);
                        renderBorderIndeces.Add(1 + index);
                        index += 2;
                    }
                    // Same bookkeeping as for the -x wall: at most 8 vertices per wall.
                    index += 4 + tempIndex;
                }

                // hR is kept from the +x wall's check at (x+1, z+1), which is also the +x end of
                // this +z wall.
                h = 0; // Перезагрузка переменные для отступ для правой ближней дороги.

                // Если это не первая ячейка, есть сосед слева и справа: вертикальная стена для дороги и пола.
                if (x - 1 >= 0 && z + 1 < cellCount && cellMap[x - 1][z + 1].cellType != 0)
                    h = cellSizeGap;

                // Если это не последняя дорога, сзади сосед, нынешняя ячейка не пустая.
                if (z + 1 < cellCount && cellMap[x][z + 1].cellType == 0 && cellMap[x][z].cellType != 0 || z + 1 >= cellCount && cellMap[x][z].cellType != 0)
                {
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 + h, 0, z * cellSize + cellSize / 2)); // Левый ближний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 - hR, 0, z * cellSize + cellSize / 2)); // Правый ближний угол пола.
                    renderBorderPosList.Add(new Vector3(x * cellSize + cellSize / 2 - hR, cellHeight, z * cellSize + cellSize / 2)); // Правый ближний верх стены.
                    renderBorderPosList.Add(new Vector3(x * cellSize - cellSize / 2 + h, cellHeight, z * cellSize + cellSize / 2)); // Левый ближний верх стены.

                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(1 + index);
                    renderBorderIndeces.Add(0 + index);
                    renderBorderIndeces.Add(3 + index);
                    renderBorderIndeces.Add(2 + index);
                    renderBorderIndeces.Add(1 + index);
                    index += 4;
                }
            }
        }

        // Vertices must be set before the triangles, because SetTriangles checks each index
        // against the current vertex count.
        myMesh.SetVertices(renderBorderPosList); // Установка позиций объектов меша.
        // Submesh 0 holds every wall. With the default 16-bit index format, the vertex count must
        // stay at 65535 or below.
        myMesh.SetTriangles(renderBorderIndeces, 0); // Установка индексации для 3D объектов меша.
        return myMesh;
    }
}
