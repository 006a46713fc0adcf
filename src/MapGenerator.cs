using CoherentNoise;
using CoherentNoise.Generation.Voronoi;
using CoherentNoise.Texturing;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds cellMap, a mapSize × mapSize grid of cell types, by sampling Voronoi noise whose per-cell
/// values come from the biomes table. 0 means water; 0.25, 0.5, 0.75 and 1 are the land types that
/// MapObjectsPlacer turns into surfaces.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    ///     Градиент для текстуры карты.
    /// </summary>
    public Texture2D Ramp;
    [HideInInspector]
    public int randomCount;
    /// <summary>
    ///     Размер сетки карты.
    /// </summary>
    public float mapSize;
    /// <summary>
    ///     Остров ли это?
    /// </summary>
    public bool isIsland;
    /// <summary>
    ///     Не используется, можно удалить.
    /// </summary>
    public int id;
    /// <summary>
    ///     Размер острова (уменьшает область, в которой могут быть ячейки).
    /// </summary>
    public int islandBorder = 1;
    /// <summary>
    ///     Задает, насколько уменьшится область ячеек в формуле.
    /// </summary>
    public int islandFrequency = 25;
    #endregion
    #region Hidden Variables
    public int seedGlobal = 123;
    private int counter;
    public int biomesMax = 5;
    /// <summary>
    ///     Текущий генератор шума.
    /// </summary>
    private CoherentNoise.Generator currentGen;
    private List<List<float>> biomes;
    #endregion
    #region Public Data Structures
    /// <summary>
    ///     Сетка карта с назначанием каждой клетки определенного цвета.
    /// </summary>
    public List<List<MapCell>> cellMap;
    /// <summary>
    ///     Доступные цвета для левого верхнего угла карты.
    /// </summary>
    public List<float> colorsAllowedAtLT;
    /// <summary>
    ///     Доступные цвета для правого верхнего угла карты.
    /// </summary>
    public List<float> colorsAllowedAtRT;
    /// <summary>
    ///     Доступные цвета для левого нижнего угла карты.
    /// </summary>
    public List<float> colorsAllowedAtLB;
    /// <summary>
    ///     Доступные цвета для правого нижнего угла карты.
    /// </summary>
    public List<float> colorsAllowedAtRB;
    #endregion

    
    // --------------------------------------------------------------------
    // --------------------------- ПРИВАТНЫЕ МЕТОДЫ -----------------------
    // --------------------------------------------------------------------
    #region Private Methods
    /// <summary>
    /// Определяет, должна ли ячейка c данной координатой быть пустой, либо может в ней быть земля.
    /// 
    /// А также сама уже собирает биомы из заранее созданных цветов.
    /// </summary>
    /// <param name="a">Координата X.</param>
    /// <param name="b">Координата Y.</param>
    /// <returns></returns>
    float Pseudo(int a, int b)
    {
        try
        {
            // In island mode, cells outside islandBorder to islandFrequency - islandBorder - 1
            // become water. With the defaults 1 and 25, only cell indices 1 to 23 can hold land.
            if (isIsland && (a < islandBorder || a > islandFrequency- islandBorder-1 || b < islandBorder || b > islandFrequency- islandBorder-1)) return 0f;
            
            // The +1 offset lets the 25 × 25 table cover indices -1 to 23. The noise reads this
            // field at sampling time, so replacing biomes changes what the same generator returns.
            return biomes[a + 1][b + 1];
        }
        catch (System.ArgumentOutOfRangeException)
        {
            // Any index past the table yields 1, the rock type.
            return 1f;
        }

    }
    /// <summary>
    ///     Вспомогательный метод для получения биомов из цветов.
    /// </summary>
    /// <param name="numInt"></param>
    void BiomesCreation(int numInt)
    {
        // Fills a numInt × numInt table with multiples of 0.25. Random.Range with ints excludes
        // its maximum, so biomesMax 5 gives 0.25 to 1, and biomesMax 8 gives 0.25 to 1.75.
        biomes = new List<List<float>>();
        for (int i = 0; i < numInt; i++)
        {
            List<float> biom = new List<float>();
            for (int j = 0; j < numInt; j++)
            {
                float q = 0.25f * UnityEngine.Random.Range(1, biomesMax);
                // A 0.75 draw is redrawn once, which makes that type rarer without ruling it out.
                // With biomesMax 5, 0.75 comes out with chance 1/4 × 1/4 = 1/16, and each other
                // value with 5/16.
                if (q == 0.75f)
                {
                    q = 0.25f * UnityEngine.Random.Range(1, biomesMax);
                }
                biom.Add(q);
            }
            biomes.Add(biom);
        }

        return;
    }

    /// <summary>
    ///     Создает сетку клеток с заранее заданными биомами.
    /// </summary>
    void MapGeneration()
    {
        // Rebuilds cellMap from scratch, so any water carved earlier is discarded.
        cellMap = new List<List<MapCell>>();
        for (int i = 0; i < mapSize; i++)
        {
            List<MapCell> cellLine = new List<MapCell>();

            for (int j = 0; j < mapSize; j++)
            {
                // mapSize is a float, so i / mapSize is a fraction in [0, 1) rather than an
                // integer 0. The Voronoi frequency spreads that range over the biome cells.
                float biomeType = GetColorOfCoords(i / mapSize, j / mapSize);

                MapCell cell = new MapCell(biomeType);

                cellLine.Add(cell);
            }

            cellMap.Add(cellLine);
        }

        return;
    }
    /// <summary>
    ///     Создаем сетку, но игнорируем воду (мы уже ее приделали).
    /// </summary>
    void MapGenerationExceptWater()
    {
        // Resamples every cell with the current biomes table but keeps cells that are already
        // water (0).
        for (int i = 0; i < mapSize; i++)
        {
            for (int j = 0; j < mapSize; j++)
            {
                float biomeType = GetColorOfCoords(i / mapSize, j / mapSize);

                if (cellMap[i][j].cellType != 0)
                    cellMap[i][j].cellType = biomeType;
            }
        }

        return;
    }
    #endregion
    
    // --------------------------------------------------------------------
    // --------------------------- ПУБЛИЧНЫЕ МЕТОДЫ -----------------------
    // --------------------------------------------------------------------
    #region Public Methods
    /// <summary>
    ///     Получает цвет по координатам.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public float GetColorOfCoords(float x, float y)
    {
        // Expects coordinates in [0, 1). The result is the Voronoi cell value supplied by Pseudo.
        return currentGen.GetValue(new Vector3(x, y, 0));
    }
    /// <summary>
    ///     Генерация карты с помощью функции Вороного.
    /// </summary>
    public void GenerateMap()
    {
        // The order matters. The first pass uses a wider biome range and carves water by flood
        // fill. The second pass restores biomesMax, draws a new table and resamples land only.
        counter = 0;
        //voronoi
        VoronoiCells2D voronoi = new VoronoiCells2D(seedGlobal, Pseudo);
        voronoi.Period = 0;
        voronoi.Frequency = islandFrequency;

        int MaxBiomesMapGen = biomesMax;
        // Temporarily raises biomesMax (5 becomes 8) so that neighbouring cells share a value less
        // often in the first pass. It is restored below.
        biomesMax = Mathf.RoundToInt(biomesMax * 1.5f);
        BiomesCreation(25);
        // The zero translation only wraps voronoi.
        currentGen = NoiseEx.Translate(voronoi, 0, 0, 0);

        MapGeneration();

        // water grass map stuff
        int step = Mathf.RoundToInt(mapSize / 5);
        int s = Mathf.RoundToInt(mapSize);
        s--;
        // Any exception in the flood fill is swallowed, and the water already carved stays.
        try
        {
            recolorCounter = 0;
            recolorCounter = 0;
            recolorCounter = 0;
            recolorCounter = 0;
            // If the seed cell is already water, RecolorAt returns at once.
            RecolorAt(s - step, step, cellMap[s - step][step].cellType, 0f);
            recolorCounter = 0;
            RecolorAt(s - step, s - step, cellMap[s - step][s - step].cellType, 0f);
        }
        catch (Exception)
        {
        }

        biomesMax = MaxBiomesMapGen;
        // voronoi reads the new table through Pseudo, so the samples that follow differ from the
        // first pass.
        BiomesCreation(25);

        currentGen = NoiseEx.Translate(voronoi, 0, 0, 0);

        MapGenerationExceptWater();

        try
        {
        
        }
        catch (Exception)
        {
        }

        // The texture is sampled from the noise, not from cellMap, so the carved water doesn't
        // appear in it.
        GetComponent<Renderer>().material.SetTexture(0, TextureMaker.RampTexture(800, 800, currentGen, Ramp)); // use texture + TextureMaker

    }
    /// <summary>
    ///     Перерисовывает закрашенные области по типу клеток.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="oldCellType"></param>
    /// <param name="newCellType"></param>
    public void RecolorAt(int x,int y,float oldCellType,float newCellType)
    {
        // Recursive four-way flood fill that replaces the region of oldCellType connected to (x,
        // y). recolorCounter counts cells recolored since the caller last reset it; past 100000
        // the fill stops, which also bounds the recursion depth. Equal types leave nothing to
        // change.
        if (oldCellType == newCellType)
            return;
        if (recolorCounter > 100000)
            return;
        if(cellMap[x][y].cellType==oldCellType && cellMap[x][y].cellType!=newCellType)
        {
            recolorCounter++;
            cellMap[x][y].cellType = newCellType;
            if (x + 1 < mapSize && cellMap[x + 1][y].cellType == oldCellType)
            {
                RecolorAt(x+1, y, oldCellType, newCellType);
            }
            if (x - 1 > 0 && cellMap[x-1][y].cellType == oldCellType)
            {
                RecolorAt(x-1, y, oldCellType, newCellType);
            }
            if (y + 1 < mapSize && cellMap[x][y+1].cellType == oldCellType)
            {
                RecolorAt(x, y + 1, oldCellType, newCellType);
            }
            if (y - 1 > 0 && cellMap[x][y-1].cellType == oldCellType)
            {
                RecolorAt(x, y - 1, oldCellType, newCellType);
            }
            
        }
    }
    /// <summary>
    ///     Делает пустой первую строку клеток по Y.
    /// </summary>
    public void MakeIsland()
    {
        // Cells [i][0] become water for every i.
        for (int i = 0; i < mapSize; i++)
            if (cellMap[i][0].cellType != 0)
                cellMap[i][0].cellType = 0;
    }
    /// <summary>
    ///     Делает проходы по Y.
    /// </summary>
    /// <param name="y"></param>
    public void MakeBridgesAtY(int y)
    {
        // Scans along i at index y. After a land cell, the first water cell checks once whether
        // land appears again further on; if so, the whole water run takes the last land type,
        // three cells wide (y - 1, y, y + 1). y must be between 1 and mapSize - 2, or the widening
        // indexes out of range.
        float oldCell = 0;
        bool bridge = false;
        bool canCheck = false;
        for (int i = 0; i < mapSize; i++)
        {
            if (cellMap[i][y].cellType != 0)
            {
                oldCell = cellMap[i][y].cellType;
                canCheck = false;
                bridge = false;

            }
            else if (cellMap[i][y].cellType == 0 && oldCell != 0)
            {
                if (!canCheck)
                {
                    bridge = CheckIfCanBridgeY(i, y);
                    canCheck = true;

                }
                if (bridge)
                {
                    cellMap[i][y].cellType = oldCell;
                    cellMap[i][y + 1].cellType = oldCell;
                    cellMap[i][y - 1].cellType = oldCell;
                }
            }
        }
        return;
    }
    /// <summary>
    ///     Проверяет, можно ли добавить проходы по Y.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool CheckIfCanBridgeY(int x, int y)
    {
        // True if any cell from x to the end of the line is land.
        for (int i = x; i < mapSize; i++)
        {
            if (cellMap[i][y].cellType != 0)
                return true;
        }
        return false;
    }
    /// <summary>
    ///     Задает случайный размер карты.
    /// </summary>
    void Start()
    {
        // System.Random's upper bound is exclusive, so mapSize is 150 to 200. GenerateMap uses
        // whatever mapSize holds at the moment it is called.
        randomCount = RandomCount();
        mapSize = 100 + randomCount;
        Debug.Log("MapSize===========" + mapSize);
    }
    #endregion

    /// <summary>
    ///     Счетчик для рекурсии в методе перекраски.
    /// </summary>
    int recolorCounter;
    /// <summary>
    ///     Перекрашивает клетки, к которым не прилегают их угловые цвета.
    /// </summary>
    void RecolorByCorner()
    {
        // Samples every 15th cell from 0 to 135 in both directions, so cellMap must be at least
        // 136 × 136. Each sampled land cell whose type isn't allowed there is flood filled with an
        // allowed type. recolorCounter isn't reset here, so the 100000 limit is shared by all
        // these fills.
        for (int i = 0; i < 150; i += 15)
        {
            for (int j = 0; j < 150; j += 15)
            {
                float allowedColorLT = GetAllowedColor(cellMap[i][j].cellType, colorsAllowedAtLT);
                if (cellMap[i][j].cellType != allowedColorLT && allowedColorLT != 0 &&
                    cellMap[i][j].cellType != 0)
                {
                    RecolorAt(i, j, cellMap[i][j].cellType, allowedColorLT);
                }
            }
        }
        for (int i = 300; i < mapSize; i += 15)
        {
            for (int j = 0; j < 150; j += 15)
            {
                float allowedColorRT = GetAllowedColor(cellMap[i][j].cellType, colorsAllowedAtRT);
                if (cellMap[i][j].cellType != allowedColorRT && allowedColorRT != 0 && cellMap[i][j].cellType != 0)
                {
                    RecolorAt(i, j, cellMap[i][j].cellType, allowedColorRT);
                }
            }
        }
    }
    /// <summary>
    ///     Подбирает нужный для перекрашивания цвет.
    /// </summary>
    /// <param name="colorAlready"></param>
    /// <param name="colorsList"></param>
    /// <returns></returns>
    float GetAllowedColor(float colorAlready, List<float> colorsList)
    {
        // Keeps colorAlready if it is listed; otherwise picks from the list, which must be
        // non-empty.
        bool exist = false;
        foreach (var VARIABLE in colorsList)
        {
            if (VARIABLE == colorAlready) exist = true;
        }

        if (!exist) return colorsList[UnityEngine.Random.Range(0, colorsList.Count - 1)];
        return colorAlready;
    }
    /// <summary>
    ///     Возвращает случаный размер карты.
    /// </summary>
    /// <returns></returns>
    int RandomCount()
    {
        // Seeded from the clock on each call and independent of UnityEngine.Random.
        System.Random rnd = new System.Random();
        return rnd.Next(50, 101);
    }
}
