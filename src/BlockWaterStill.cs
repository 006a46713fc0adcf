using System;

public class BlockWaterStill : Block
{
    public int maxDecay;

    public BlockWaterStill(BlockType type) : base(type)
    {
    }

    public BlockWaterStill(BlockType type, DiggingType material) : base(type, material)
    {
    }

    public OccupyType IsBlockWaterCanOccupy(Map map, Vector3i pos, int decay) { throw new NotImplementedException(); }
}
