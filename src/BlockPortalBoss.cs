using UnityEngine;

public class BlockPortalBoss : Block
{
    public BlockPortalBoss(BlockType type) : base (type)
	{
	}

	public BlockPortalBoss(BlockType type, DiggingType material) : base (type, material)
	{
	}

	/// <summary>
	/// Boss portal blocks never give an extra drop, whatever their metadata.
	/// </summary>
	public override int GetExtraDropItem(int metaData)
	{
		return -1;
	}
}
