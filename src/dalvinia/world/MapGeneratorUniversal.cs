/*
 * Builds a square map of cell values by laying two Voronoi cell maps over each other. GenerateMap
 * first makes a surface biome layer and an island-style sub-biome layer of the same size, then
 * looks up each cell's pair of values in the recolor table to get its final value. The exp1 and
 * exp2 switches return one raw layer in place of the merged result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dalvinia.world
{
    /// <summary>
    /// Maps one surface biome value to the final values for each sub-biome value found inside it.
    /// </summary>
    [Serializable]
    public class BiomeToSubBiome
    {
        public float biomeColor;
        public List<SubBiomeColorToRealColor> subBiomeColors;
        public string description = string.Empty;
    }
    public class MapGeneratorUniversal : MonoBehaviour
    {
        /// <summary>
        /// Hidden in the inspector, so it is set from code or left at its default of 100.
        /// </summary>
        [HideInInspector]
        public float mapSize = 100;
        public VoronoiCellsGenerator cellGeneratorSurfaceBiomes;
        public VoronoiCellsGenerator cellGeneratorSubBiomes;

        public int biomesCount = 3;
        public int subBiomesCount = 5;

        /// <summary>
        /// Passed to the generators as islandFrequency; the sub-biome layer uses its own, larger
        /// default.
        /// </summary>
        public int surfaceBiomesFrequency = 11;
        public int subBiomesFrequency = 22;

        [TextArea(6, 8), Tooltip("Doesn't do anything. Just comments shown in inspector")]
        public string Description = string.Empty;

        /// <summary>
        /// Looked up by exact float equality on both biome and sub-biome values.
        /// </summary>
        public List<BiomeToSubBiome> biomesRecolorTable;
        /// <summary>
        /// Indexed [x][y], with mapSize lists of mapSize cells once GenerateMap has run.
        /// </summary>
        public List<List<MapCell>> cellMap;

        //For deV //
        public bool exp1 = false;
        public bool exp2 = false;
        public bool exp3 = false;
        //======//

        public void GenerateMap()
        {
            // Both layers must share the same mapSize, since the merge below reads them cell by
            // cell at the same x and y.
            cellGeneratorSurfaceBiomes.mapSize = mapSize;
            cellGeneratorSurfaceBiomes.biomesMax = biomesCount;
            cellGeneratorSurfaceBiomes.isIsland = false;
            cellGeneratorSurfaceBiomes.islandBorder = 2;
            cellGeneratorSurfaceBiomes.islandFrequency = surfaceBiomesFrequency;
            cellGeneratorSurfaceBiomes.GenerateMap();

            cellGeneratorSubBiomes.mapSize = mapSize;
            cellGeneratorSubBiomes.biomesMax = subBiomesCount;
            cellGeneratorSubBiomes.isIsland = true;
            cellGeneratorSubBiomes.islandBorder = 2;
            cellGeneratorSubBiomes.islandFrequency = subBiomesFrequency;
            cellGeneratorSubBiomes.GenerateMap();

            // These switches assign the generator's own list, so later changes to cellMap also
            // change that generator's data.
            if (exp1)
            {
                cellMap = cellGeneratorSurfaceBiomes.cellMap;
                return;
            }
            if (exp2)
            {
                cellMap = cellGeneratorSubBiomes.cellMap;
                return;
            }

            cellMap = new List<List<MapCell>>();
            // The loops run while x < mapSize, so a fractional size such as 100.5 gives 101 rows,
            // and both generators must produce at least that many.
            for (int x = 0; x < mapSize; x++)
            {
                var iHorList = new List<MapCell>();
                for (int y = 0; y < mapSize; y++)
                {
                    var cell = new MapCell(0);
                    iHorList.Add(cell);
                }
                cellMap.Add(iHorList);
            }

            for(int x = 0; x < mapSize; x++)
            {
                for(int y = 0; y < mapSize; y++)
                {
                    // Each cell's final value depends only on the two layer values at that
                    // position.
                    cellMap[x][y].cellType = GetRealColorForSurface(cellGeneratorSurfaceBiomes.cellMap[x][y].cellType, cellGeneratorSubBiomes.cellMap[x][y].cellType);
                }
            }
        }

        /// <summary>
        /// Returns the final value for a pair, or 0 when no entry matches. With an entry for biome
        /// 1 that maps sub-biome 2 to 7, the pair (1, 2) gives 7 and (1, 3) gives 0.
        /// </summary>
        float GetRealColorForSurface(float biomeColor, float subBiomeColor)
        {
            int iMax = biomesRecolorTable.Count;
            for(int i = 0; i < iMax; i++)
            {
                // If several entries share a biome value, they are searched in order until one
                // contains the sub-biome.
                if(biomesRecolorTable[i].biomeColor == biomeColor)
                {
                    foreach(SubBiomeColorToRealColor b in biomesRecolorTable[i].subBiomeColors)
                    {
                        if(b.subBiomeColor == subBiomeColor)
                        {
                            return b.realColor;
                        }
                    }
                }
            }

            // 0 is returned for unmatched pairs, so a real value of 0 in the table cannot be told
            // apart from a missing entry.
            return 0;
        }
    }

    /// <summary>
    /// One sub-biome value and the final value it turns into.
    /// </summary>
    [Serializable]
    public class SubBiomeColorToRealColor
    {
        public float subBiomeColor;
        public float realColor;
    }
}
