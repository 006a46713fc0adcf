/*
 * Scatters light patches over corroded dirt: for each placement attempt in a chunk, Reshape grows
 * a random blob in a reused 8 by 8 mask, and Decorate stamps that mask at a random spot, turning
 * the top corroded dirt block of each masked column into CorrodedDirtLight. Every Reshape call
 * clears the shared mask and queue first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
 
public class LightCorrodedDirtGenerator : DecorationGenerator
{
    private int countPerChunk;
    private float k;
    private const float MAX_PROBABILITY = 44f;
    private const float MIN_PROBABILITY = 10f;
    private Boolean[] noiseShape;
    private int probabilityPercentage;
    private const int SHAPE_SIZE = 8;
    private Queue<int> shapeQueue;
    
    public LightCorrodedDirtGenerator(int count, int probability)
    {
        countPerChunk = count;
        probabilityPercentage = probability;
        noiseShape = new bool[SHAPE_SIZE * SHAPE_SIZE];
        shapeQueue = new Queue<int>();
        // With these constants k is (10 - 44) / 8 = -4.25, the growth chance lost per unit of
        // distance.
        k = (MIN_PROBABILITY - MAX_PROBABILITY) / SHAPE_SIZE;
    }
 
    public override void Decorate(Chunk chunk, Random rand)
    {
        int i, j, k, l, x, z;
        // A start of local 1 plus an offset of up to 7, with a mask 8 wide, keeps the patch within
        // local columns 1 to 15 of this chunk.
        int leftX = chunk.chunkX * 16 + 1;
        int leftZ = chunk.chunkZ * 16 + 1;
        for (i = 0; i < countPerChunk; i++)
        {
            if (probabilityPercentage >= 100 || rand.Next(100) < probabilityPercentage)
            {
                Reshape(rand);
                x = leftX + rand.Next(8);
                z = leftZ + rand.Next(8);
                for (j = 0; j < 8; j++)
                {
                    for (k = 0; k < 8; k++)
                    {
                        if (noiseShape[j + k * 8])
                        {
                            int xx = x + j;
                            int zz = z + k;
                            // Only the block just below this height changes, and only if it is one
                            // of the two corroded dirt types.
                            l = MonoInstance<World>.instance.cytarenVib_Map.GetPrecipitationHeight(xx, zz) - 1;
                            switch (MonoInstance<World>.instance.cytarenVib_Map.GetBlockType(xx, l, zz))
                            {
                                case BlockType.CorrodedDirtSurface:
                                case BlockType.CorrodedDirt:
                                    MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(xx, l, zz, BlockType.CorrodedDirtLight);
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
    
    private float GetGrowthProbability(int lx, int lz)
    {
        // Cell (4,4) gives 0.5 / 8 / 2 = 0.03125 and a chance near 43.87; corner (0,0) gives 3.5 /
        // 16 and near 43.07, so rand.Next(100) passes on 0 to 43 either way.
        float distance = Mathf.Max(Mathf.Abs(lx - (SHAPE_SIZE / 2) + 0.5f), Mathf.Abs(lz - (SHAPE_SIZE / 2) + 0.5f)) / SHAPE_SIZE / 2f;
        return MAX_PROBABILITY + k * distance;
    }
    
    private void Reshape(Random rand)
    {
        Array.Clear(noiseShape, 0, noiseShape.Length);
        shapeQueue.Clear();
        // The seed is 32 + 4 = 36, cell (4,4); cells are indexed x + z * 8, the layout Decorate
        // reads.
        int n = (noiseShape.Length / 2) + (SHAPE_SIZE / 2);
        shapeQueue.Enqueue(n);
        noiseShape[n] = true;
        while (shapeQueue.Count > 0)
        {
            int pos = shapeQueue.Dequeue();
            int lx = pos % SHAPE_SIZE;
            int lz = pos / SHAPE_SIZE;
            float prob = GetGrowthProbability(lx, lz);
            for (int i = 0; i < Vector2i.Directions.Length; i++)
            {
                if (rand.Next(100) < prob)
                {
                    int xx = lx + Vector2i.Directions[i].x;
                    int zz = lz + Vector2i.Directions[i].z;
                    if (xx >= 0 && xx < SHAPE_SIZE && zz >= 0 && zz < SHAPE_SIZE)
                    {
                        int offset = xx + zz * SHAPE_SIZE;
                        if (!noiseShape[offset])
                        {
                            shapeQueue.Enqueue(offset);
                            // Marking a cell before queuing it stops it being queued twice, so the
                            // loop ends after at most 64 cells.
                            noiseShape[offset] = true;
                        }
                    }
                }
            }
        }
    }
}
