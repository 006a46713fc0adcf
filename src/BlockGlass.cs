/// <summary>
/// Glass block that may be placed against any block whose CanDigging is true, whatever the
/// direction. Its mesh comes from MeshGenerator.AddGlass, which is passed this block's type.
/// </summary>
public class BlockGlass : Block
{
	public BlockGlass(BlockType type) : base (type)
	{
	}

	public BlockGlass(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		return attachBlock.CanDigging();
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
		meshGenerator.AddGlass(chunk, blockX, blockY, blockZ, x, y, z, blockLight, this.type);
	}
}
