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

	/// <summary>
	/// A hit on the boss stage's portal opens its window (PortalController.OpenPortal shows the
	/// boss-stage list there), as BlockPortalBase's does outside.
	/// </summary>
	public override bool OnHit(AABB hitAABB)
	{
		MonoInstance<AudioManager>.instance.PlayBlockInterface();
		MonoInstance<World>.instance.portalController.OpenPortal((Vector3i)hitAABB.getPos() + MonoInstance<World>.instance.centerAxis);
		return true;
	}
}
