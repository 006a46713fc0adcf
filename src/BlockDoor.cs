/*
 * Two halves of a door share one collision table and one toggle table, with the bottom at y and
 * the top at y + 1. The bottom half can only be placed from below onto a solid block, and either
 * half becomes air when digging reports from the Down direction. Hitting either half plays the
 * door sound, maps its metadata through indexTransform and writes the result to both halves so
 * they stay in step, then sets markedUpdate and isBlockDirty on the chunk. Metadata 1 to 4 pick a
 * collision row directly, while 5 to 8 reuse rows 1 to 4.
 */
using UnityEngine;

public class BlockDoorBottom : Block {

    /// <summary>
    /// Collision boxes indexed by metadata: row 0 is the full cube, and rows 1 to 4 each narrow one
    /// axis to a 0.1-wide band at one side.
    /// </summary>
    static private float[][] doorAABBOffset = new float [][] {
        new float[] { 0, 0, 0, 1, 1, 1 },
        new float[] { 0, 0, 0.9f, 1, 1, 1 },
        new float[] { 0, 0, 0, 1, 1, 0.1f },
        new float[] { 0.9F, 0, 0, 1, 1, 1 },
        new float[] { 0, 0, 0, 0.1f, 1, 1 }
    };

    /// <summary>
    /// Toggle map: 0 stays 0 and the pairs 1 and 7, 2 and 8, 3 and 6, 4 and 5 swap, so two hits
    /// restore the starting value.
    /// </summary>
    public static int[] indexTransform = new int[] { 0, 7, 8, 6, 5, 4, 3, 1, 2 };

    public BlockDoorBottom (BlockType type) : base(type) {

    }

    public BlockDoorBottom (BlockType type, DiggingType material) : base (type, material) {

    }

    /// <summary>
    /// Can only be placed from the Down direction, onto a block whose IsSolid is true.
    /// </summary>
    public override bool CanPlaceBlockAt (Block attachBlock, BlockFromDirection direction) {
        return direction == BlockFromDirection.Down && attachBlock.IsSolid ();
    }

    public override DiggingConvertType ConvertAfterDiggingAround (BlockFromDirection direction, int metaData) {
        return direction switch {
            BlockFromDirection.Down => DiggingConvertType.Air,
            _ => DiggingConvertType.None,
        };
    }

    public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
        meshGenerator.AddDoor (chunk, type, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    public override float[] GetAABBOffset (int metaData) {
        //不是最上层，是dowm的反向操作
        if (metaData > 4) {
            metaData -= 4;
        }

        // After the shift, metadata 7 reads row 3; so a door at 1, whose row narrows z, switches
        // on a hit to a row that narrows x.
        if (metaData >= 0 && metaData <= doorAABBOffset.Length) {
            return doorAABBOffset [metaData];
        } else {
            return null;
        }
    }

    public override bool OnHit (AABB hitAABB) {
        MonoInstance<AudioManager>.instance.PlayDoor ();

        //计算实际坐标,（本身坐标是相对坐标）
        Vector3i pos = (Vector3i)hitAABB.getPos ();
        pos += MonoInstance<World>.instance.centerAxis;

        // The arithmetic shift rounds toward negative infinity, so x = -1 lands in chunk -1 at
        // local x 15 rather than in chunk 0.
        var chunkX = pos.x >> 4;
        var chunkZ = pos.z >> 4;

        //&15相当于%16
        var x = pos.x & 15;
        var y = pos.y;
        var z = pos.z & 15;

        Chunk chunk = MonoInstance<World>.instance.cytarenVib_Map.GetChunk (chunkX, chunkZ);
        // The clicked half's own metadata drives the toggle, and indexTransform only has entries
        // for 0 to 8.
        int metaData = chunk.GetBlockMetaData(x, y, z);
        
        chunk.SetBlockMetaData(x, y, z, indexTransform[metaData]);
        // The top half at y + 1 gets the same new value, keeping both halves aligned.
        chunk.SetBlockMetaData(x, y + 1, z, indexTransform[metaData]);

        chunk.markedUpdate = true;
        // Unlike the dirt and farmland ticks, the door sets isBlockDirty as well as markedUpdate.
        chunk.isBlockDirty = true;

        return true;
    }

}

/// <summary>
/// Upper half: it has no placement rule of its own, drops nothing, and on a hit toggles itself and
/// the block at y - 1.
/// </summary>
public class BlockDoorTop : Block {

    static private float[][] doorAABBOffset = new float [][] {
        new float[] { 0, 0, 0, 1, 1, 1 },
        new float[] { 0, 0, 0.9f, 1, 1, 1 },
        new float[] { 0, 0, 0, 1, 1, 0.1f },
        new float[] { 0.9F, 0, 0, 1, 1, 1 },
        new float[] { 0, 0, 0, 0.1f, 1, 1 }
    };

    public static int[] indexTransform = new int[] { 0, 7, 8, 6, 5, 4, 3, 1, 2 };

    public BlockDoorTop (BlockType type) : base(type) {

    }

    public BlockDoorTop (BlockType type, DiggingType material) : base (type, material) {

    }

    public override DiggingConvertType ConvertAfterDiggingAround (BlockFromDirection direction, int metaData) {
        return direction switch {
            BlockFromDirection.Down => DiggingConvertType.Air,
            _ => DiggingConvertType.None,
        };
    }

    public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
        meshGenerator.AddDoor (chunk, type, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    public override float[] GetAABBOffset (int metaData) {
        //不是最上层，是dowm的反向操作
        if (metaData > 4) {
            metaData -= 4;
        }

        if (metaData >= 0 && metaData <= doorAABBOffset.Length) {
            return doorAABBOffset [metaData];
        } else {
            return null;
        }
    }

    public override int GetDropItem (int metaData) {
        return -1;
    }

    public override bool OnHit (AABB hitAABB) {
        MonoInstance<AudioManager>.instance.PlayDoor ();

        //计算实际坐标,（本身坐标是相对坐标）
        Vector3i pos = (Vector3i)hitAABB.getPos ();
        pos += MonoInstance<World>.instance.centerAxis;

        var chunkX = pos.x >> 4;
        var chunkZ = pos.z >> 4;

        //&15相当于%16
        var x = pos.x & 15;
        var y = pos.y;
        var z = pos.z & 15;

        Chunk chunk = MonoInstance<World>.instance.cytarenVib_Map.GetChunk (chunkX, chunkZ);
        int metaData = chunk.GetBlockMetaData (x, y, z);
        chunk.SetBlockMetaData (x, y, z, indexTransform [metaData]);
        // Mirrors the bottom half, writing to y - 1 instead of y + 1.
        chunk.SetBlockMetaData (x, y - 1, z, indexTransform [metaData]);
        chunk.markedUpdate = true;
        chunk.isBlockDirty = true;

        return true;
    }

}
