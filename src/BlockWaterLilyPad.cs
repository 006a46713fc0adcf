/// <summary>
/// A lily pad that can be placed only with a Water block below it, turns to air on digging from the
/// Down direction, and draws as a flat plane.
/// </summary>
public class BlockWaterLilyPad : Block {
	public BlockWaterLilyPad(BlockType type) : base(type) {}

	public BlockWaterLilyPad(BlockType type, DiggingType material) : base(type, material) {}

	/// <summary>
	/// Both conditions must hold, so any other direction or attach block rejects placement.
	/// </summary>
	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction) {
		return direction == BlockFromDirection.Down && attachBlock.type == BlockType.Water;
	}

	// １回削られる毎に呼ばれます
	public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData) {
		if (direction == BlockFromDirection.Down)
			return DiggingConvertType.Air;
		return DiggingConvertType.None;
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) {
		meshGenerator.AddPlane(chunk, blockX, blockY, blockZ, x, y, z, type, -0.1f, true, blockLight);
	}
}
