/*
 * Places a stepped snow hut on some chunks while the world is decorated. Decorate rolls a
 * per-thousand chance and checks that the footprint is low and nearly flat. It then levels the
 * footprint with grass over dirt and stacks shrinking square snow rings on top. All reads and
 * writes go through the world's shared map, so the footprint can reach into neighbouring chunks.
 */
using UnityEngine;
using System;

public class SnowHouseGenerator : DecorationGenerator {
    /// <summary>
    /// Chance out of 1000; rand.Next(1000) yields 0 to 999, so 50 gives a 5% roll.
    /// </summary>
    private int probabilityPermillage;

    // semisize 4 will mean a 9x9 base for the house.
    private int size;

    public SnowHouseGenerator(int size, int probability) {

        this.size = size;
        this.probabilityPermillage = probability;
    }

    public override void Decorate(Chunk chunk, System.Random rand) {
        if (rand.Next(1000) < this.probabilityPermillage) {

            // chunkX * 16 + 15 is the chunk's last column, so with size 4 the footprint runs 4
            // columns into the next chunk.
            int worldCenterX = chunk.chunkX * 16 + 16 - 1;
            int worldCenterZ = chunk.chunkZ * 16 + 16 - 1;

            // Small check so that the structure is found after some sort of terrain flattening
            int minH = 128;
            int maxH = -1;
            // Scans the (2*size+1)-square footprint and gives up as soon as any column is above
            // 100 or the heights seen so far spread over more than 2; for example, heights 60, 61,
            // 63 stop at 63.
            for (int x = worldCenterX - size; x <= worldCenterX + size; x++) {
                for (int z = worldCenterZ - size; z <= worldCenterZ + size; z++) {
                    int precipH = World.instance.cytarenVib_Map.GetPrecipitationHeight(x, z);
                    if (precipH < minH) {
                        minH = precipH;
                    }
                    if (precipH > maxH) {
                        maxH = precipH;
                    }

                    if (precipH > 100) {
                        return;
                    }

                    if ((maxH - minH) > 2) {
                        return;
                    }
                }
            }

            // Replace the block under the structure with grassland
            for (int x = worldCenterX - size; x <= worldCenterX + size; x++) {
                for (int z = worldCenterZ - size; z <= worldCenterZ + size; z++) {
                    // Raises each column to maxH - 1, and each pass turns the previous grass into
                    // dirt; a column at 60 with maxH 62 ends with dirt at 59-60 and grass at 61,
                    // and columns already at maxH are untouched.
                    for (int y = World.instance.cytarenVib_Map.GetPrecipitationHeight(x, z); y < maxH; y++) {
                        World.instance.cytarenVib_Map.SetBlockType(x, y, z, BlockType.GrassLand);
                        World.instance.cytarenVib_Map.SetBlockType(x, y - 1, z, BlockType.Dirt);
                    }
                }
            }

            // ======================= STRUCTURE START
            int currentSize = size;
            int currentHeight = maxH;
            // The invariant here is that the beginning of the structure in terms of height is the top of the block where this decoration will spawn
            for (; currentSize > 0; currentSize--) {
                // Rings wider than 4 are 3 blocks high, the rest 2.
                int structHeight = (currentSize > 4) ? 3 : 2;
                for (int h = 0; h < structHeight; h++) {
                    for (int s = -currentSize; s <= currentSize; s++) {
                        World.instance.cytarenVib_Map.SetBlockType(worldCenterX + s, currentHeight + h, worldCenterZ + currentSize, BlockType.SolidSnow);
                        World.instance.cytarenVib_Map.SetBlockType(worldCenterX + s, currentHeight + h, worldCenterZ - currentSize, BlockType.SolidSnow);
                    }
                    for (int s = -currentSize; s <= currentSize; s++) {
                        World.instance.cytarenVib_Map.SetBlockType(worldCenterX + currentSize, currentHeight + h, worldCenterZ + s, BlockType.SolidSnow);
                        World.instance.cytarenVib_Map.SetBlockType(worldCenterX - currentSize, currentHeight + h, worldCenterZ + s, BlockType.SolidSnow);
                    }
                }
                // Each ring starts on the top layer of the one below; with size 4 the rings 4, 3,
                // 2 and 1 start at maxH, maxH+1, maxH+2 and maxH+3.
                currentHeight += structHeight - 1;
            }

            // ======================= STRUCTURE END
        }
    }
}
