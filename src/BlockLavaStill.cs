using System;

public class BlockLavaStill : Block
{
    public int maxDecay;

    public BlockLavaStill(BlockType type) : base(type)
    {
    }

    public BlockLavaStill(BlockType type, DiggingType material) : base(type, material)
    {
    }

    public OccupyType IsBlockLavaCanOccupy(Map map, Vector3i pos, int decay) { throw new NotImplementedException(); }
}
