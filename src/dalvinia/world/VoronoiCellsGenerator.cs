/*
 * Fills a square grid of MapCell values by sampling a CoherentNoise Voronoi generator. The value
 * of each Voronoi cell comes from Pseudo, which reads a random table rolled by BiomesCreation.
 * GenerateMap works in two passes over the same generator. The first pass fills cellMap using a
 * table rolled with biomesMax scaled by 1.5. The second rolls a new table with the original
 * biomesMax and overwrites every cell whose cellType is not 0, so cells at 0 (water) keep that
 * value. In island mode Pseudo returns 0 near the edges of the islandFrequency-wide cell grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoherentNoise;
using CoherentNoise.Generation.Voronoi;
using CoherentNoise.Generation.Displacement;

namespace dalvinia.world
{
    /// <summary>
    /// Примитивнейший генератор карты.
    /// </summary>
    [Serializable]
    public class VoronoiCellsGenerator
    {
        public int           seedGlobal = 123;
        public Texture2D     Ramp;
        public float         mapSize = 100f;
        public int           biomesMax = 3;
        public int           islandBorder = 1;
        public int           islandFrequency = 25;
		public int 			 id;
		public bool          isIsland;

        Generator currentGen;
		List<List<float>> biomes;

        public List<List<MapCell>> cellMap;

        //Значение из матрицы псевдо-биомов.
        private float Pseudo(int x, int y)
        {
            // The table index is offset by one, so neighbour cell -1 at the low edge reads row 0.
            // A cell past the end of the table makes the list indexer throw
            // ArgumentOutOfRangeException, and that cell reads as 1.
            try
            {
                // With islandFrequency 25 and islandBorder 1, any cell whose x or y is 0 or below,
                // or 24 or above, returns 0.
                if (isIsland)
                {
                    if (x < islandBorder)
                    {
                        return 0f;
                    };
                    if (x > islandFrequency - islandBorder - 1)
                    {
                        return 0f;
                    };
                    if (y < islandBorder)
                    {
                        return 0f;
                    };
                    if (y > islandFrequency - islandBorder - 1)
                    {
                        return 0f;
                    };
                };
                
                
                return biomes[x + 1][y + 1];
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                return 1f;
            }
        }

        //Создает псевдо-биомы.
        private void BiomesCreation (int x)
		{
            biomes = new List<List<float>>();
			for (int i = 0; i<x; i++)
			{
				List<float> Biom = new List<float>();
				for (int j = 0; j<x; j++)
				{
					// Random.Range with ints excludes its maximum, so biomesMax 4 rolls 1 to 3 and
					// gives 0.25, 0.5 or 0.75. A 0.75 is rerolled once, so 0.75 can still remain.
					float a = 0.25f*UnityEngine.Random.Range(1, biomesMax);
					if (a == 0.75f)
					{
						a = 0.25f*UnityEngine.Random.Range(1, biomesMax);
                    };
                    Biom.Add(a);
				}
				biomes.Add(Biom);
        	}
        }

        //Создание карты с вороного диаграммы.
        private void MapGeneration()
        {
			// Samples the generator at x/mapSize and div/mapSize, which covers 0 up to 1 on each
			// axis. mapSize 100 gives 100 by 100 cells, and a fractional size rounds the count up,
			// so 100.5 gives 101.
			cellMap = new List<List<MapCell>>();
			for (int x = 0; x < mapSize; x++)
			{
				List<MapCell> line = new List<MapCell>();
				for (int div = 0; div < mapSize; div++)
				{
					float value = GetColorOfCoords((float)x/mapSize, (float)div/mapSize);
					var a = new MapCell(value);
					line.Add(a);
				};
				cellMap.Add(line);
			}
        }

        //Создание карты без воды для наложения цветового шума. Цвета считаются от координат клетки.
        private void MapGenerationExceptWater()
        {
            // Needs the cellMap built by MapGeneration, indexed [x][y] in the same layout.
            for (int x = 0; x < mapSize; x++)
            {
                for (int y = 0; y < mapSize; y++)
                {
                    float value = GetColorOfCoords((float)x / mapSize, (float)y / mapSize);
                    if (cellMap[x][y].cellType != 0f)
                    {
                        cellMap[x][y].cellType = value;
                    }
                }
            }
        }

        //Получить цвет от координат
        public float GetColorOfCoords(float x, float y)
        {
            // currentGen is null until GenerateMap has set it, so this only works after that.
            return currentGen.GetValue(new Vector3(x, y, 0));
        }

        //Метод создания острова. Полоса воды по краю карты
        public void MakeIsland()
        {
            // Sets cellType 0 on cellMap[y][0], the first cell of each row, so cellMap must
            // already be built.
            for (int y = 0; y < mapSize; y++)
            {
                cellMap[y][0].cellType = 0f;
            }
        }

        //Генерация карты шумом без псевдо-биомов
        public void GenerateMap()
        {
            //Создание двумерного шума Вороного
            var voronoi2d = new VoronoiCells2D(seedGlobal, new Func<int, int, float>(Pseudo));
            voronoi2d.Period = 0;
            // Frequency scales the 0 to 1 sample coordinates, so islandFrequency 25 spans about 25
            // cells per axis, matching the 25-wide table and the island bounds in Pseudo.
            voronoi2d.Frequency = (float)islandFrequency;
            //Делаем множество маленьких биомов, чтобы карта получилась красивая
            int k = biomesMax;
            // Mathf.RoundToInt rounds .5 to the even integer, so biomesMax 3 gives
            // RoundToInt(4.5), which is 4.
            biomesMax = Mathf.RoundToInt(biomesMax*1.5f);
            BiomesCreation(25);
            // Pseudo reads the biomes field each time a value is sampled, so the newly rolled
            // table takes effect without rebuilding the Voronoi object.
            currentGen = voronoi2d.Translate(0, 0, 0);

            //Создание карты вороного диаграммой
            MapGeneration(); 

			//Создание псевдо-биомов 
            biomesMax = k;
			BiomesCreation(25);
			currentGen = voronoi2d.Translate(0, 0, 0);

            //Создание карты цветового шума
            MapGenerationExceptWater();
        }
	};
}
