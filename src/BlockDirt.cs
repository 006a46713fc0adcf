/*
 * Dirt block that asks for random updates and, on a tick, turns into grassland when air is above
 * it and a neighbor is grassland.
 */
using UnityEngine;
using LitJson;

public class BlockDirt : Block {

    public BlockDirt (BlockType type) : base(type) {

    }

    public BlockDirt (BlockType type, DiggingType material) : base (type, material) {

    }

    public override bool NeedRandomUpdate () {
        return true;
    }

    public override void UpdateTick (World world, Chunk chunk, int x, int y, int z) {
        //获取实际坐标
        var blockWorldX = chunk.chunkX * 16 + x;
        var blockWorldY = y;
        var blockWorldZ = chunk.chunkZ * 16 + z;

        // The y < 127 check keeps y + 1 in range before the block above is tested for air.
        if (y < 127 && (BlockType)chunk.GetBlockType (x, y + 1, z) == BlockType.Air) {
            var blockWorldPos = new Vector3i (blockWorldX, blockWorldY, blockWorldZ);
            //更新周围的草地
            for (int i = 0; i < Block.directions.Length; ++i) {
                //获取相邻坐标
                var pos = blockWorldPos + Block.directions [i];
                //如果区块已经存在且这个位置是草地
                if (world.cytarenVib_Map.IsBlockExist (pos.x, pos.y, pos.z)
                    && world.cytarenVib_Map.GetBlockType (pos.x, pos.y, pos.z) == BlockType.GrassLand) {
                    // Only the first grassy neighbor in an existing chunk counts; the change is
                    // written with local coordinates and the chunk is marked for update.
                    chunk.SetBlockType (x, y, z, BlockType.GrassLand);
                    chunk.markedUpdate = true;
                    break;
                }
            }
        }
    }
}
