using System;
using UnityEngine;

/// <summary>
/// A block kind: one shared instance per BlockType in blocks[], with the behaviour the map, the
/// mesher, the digger and the placer ask of it.
/// </summary>
public class Block
{
    public static Block[] blocks = new Block[256];

    public static Vector3i[] directions = new Vector3i[]
    {
        new Vector3i(0, 1, 0), new Vector3i(0, -1, 0), new Vector3i(-1, 0, 0),
        new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), new Vector3i(0, 0, -1),
    };

    public static Block stone;
    public static Block woodPlank;

    public BlockType type;
    public byte blockID;
    public DiggingType material;
    public BlockProperty blockProperty;

    public Block(BlockType type) : this(type, DiggingType.None)
    {
    }

    public Block(BlockType type, DiggingType material)
    {
        this.type = type;
        this.blockID = (byte)type;
        this.material = material;
        this.blockProperty = new BlockProperty();
    }

    public static void InitializeAllBlocks() { throw new NotImplementedException(); }

    public static void InitBlockPropertys() { throw new NotImplementedException(); }

    public virtual Color ColorMultiplier(Biome biome, BlockType type) { throw new NotImplementedException(); }

    [Obsolete]
    public virtual Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ) { throw new NotImplementedException(); }

    public virtual bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction) { throw new NotImplementedException(); }

    public virtual DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData) { throw new NotImplementedException(); }

    public virtual void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public virtual float[] GetAABBOffset(int metaData) { throw new NotImplementedException(); }

    public virtual int GetDropItem(int metaData) { throw new NotImplementedException(); }

    public virtual int GetExtraDropItem(int metaData) { throw new NotImplementedException(); }

    public virtual bool OnHit(AABB hitAABB) { throw new NotImplementedException(); }

    public virtual void OnBlockAdd(World world, int worldX, int worldY, int worldZ) { throw new NotImplementedException(); }

    public virtual void OnBlockDestroy(World world, int worldX, int worldY, int worldZ) { throw new NotImplementedException(); }

    public virtual bool NeedUpdate() { throw new NotImplementedException(); }

    public virtual bool NeedRandomUpdate() { throw new NotImplementedException(); }

    public virtual void UpdateTick(World world, Chunk chunk, int x, int y, int z) { throw new NotImplementedException(); }

    public virtual bool IsDirectional() { throw new NotImplementedException(); }

    public bool IsSolid22() { throw new NotImplementedException(); }

    public bool CanDigging() { throw new NotImplementedException(); }

    public bool IsReplaceable() { throw new NotImplementedException(); }

    public bool HasFrontFace() { throw new NotImplementedException(); }

    public bool RenderAsNormalBlock() { throw new NotImplementedException(); }

    public bool IsWater() { throw new NotImplementedException(); }
}
