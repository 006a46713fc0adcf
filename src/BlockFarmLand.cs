/*
 * Farmland that asks for random updates and on each tick looks for water in a 7 by 7 square of
 * columns at its own height. Metadata 0 becomes 1 when water is found, and 1 becomes 0 when none
 * is. With metadata 0 and no water it reverts to dirt unless wheat or sugarbeet is on top. The
 * chunk is marked for update only when the tick ends with flag set and data 0.
 */
using UnityEngine;

public class BlockFarmLand : Block {

    public BlockFarmLand (BlockType type) : base(type) {

    }

    public BlockFarmLand (BlockType type, DiggingType material) : base (type, material) {

    }

    public override int GetDropItem (int metaData) {
        return 1;
    }

    public override bool NeedRandomUpdate () {
        return true;
    }

    public override void UpdateTick (World world, Chunk chunk, int x, int y, int z) {
        //获取实际坐标
        int blockWorldX = chunk.chunkX * 16 + x;
        int blockWorldY = y;
        int blockWorldZ = chunk.chunkZ * 16 + z;

        // Read once; the branches below test this value, not metadata written during the scan.
        int data = chunk.GetBlockMetaData (x, y, z);

        bool flag = false;

        //周围坐标范围内是否有水
        for (int i = (-3); i <= 3; i++) {
            for (int j = (-3); j <= 3; j++) {
                // i and j span -3 to 3, covering 49 columns including the block's own.
                int worldX = blockWorldX + i;
                int worldZ = blockWorldZ + j;
                //如果区块已经存在且这个位置是水
                if (world.cytarenVib_Map.IsBlockExist (worldX, y, worldZ) &&
                    world.cytarenVib_Map.GetBlock (worldX, blockWorldY, worldZ).IsWater ()) {
                    // Both metadata values search; only metadata 0 is rewritten to 1.
                    if (data == 0) {
                        // Written through the map with world coordinates, while the other branches
                        // write through the chunk with local ones.
                        world.cytarenVib_Map.SetBlockMetaData (blockWorldX, blockWorldY, blockWorldZ, 1);
                    }
                    flag = true;
                    // break leaves only the inner loop; the flag check below ends the outer one.
                    break;
                }
            }
            if (flag) {
                break;
            }
        }

        //如果没有水，就变成泥土
        if (!flag && data == 1) {
            // With data 1 and no water, metadata drops to 0 and the dirt check is skipped this
            // tick.
            flag = true;
            data = 0;
            chunk.SetBlockMetaData (x, y, z, data);
        } else if (!flag && data == 0 && y < 127) {
            // y < 127 keeps y + 1 in range for the lookup of the block above.
            BlockType topBlock = chunk.GetBlockType (x, y + 1, z);
            //泥土无法被植物覆盖
            if (topBlock != BlockType.Wheat && topBlock != BlockType.Sugarbeet) {
                flag = true;
                chunk.SetBlockType (x, y, z, BlockType.Dirt);
            }
        }

        // Example: data 1 with water sets flag but leaves data 1, so nothing is marked; data 0
        // with water marks the chunk, since the local data stays 0.
        if (flag && data == 0) {
            chunk.markedUpdate = true;
        }
    }

}
