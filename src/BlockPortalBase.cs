/*
 * Base block of a portal, kept in step with the world's portal controller. Adding it registers its
 * position, and destroying it calls Destroy and then UnRegister for that same position. Outside
 * the boss stage, hitting it plays the interface sound and opens the portal at the hit position.
 * Metadata 0 gives no extra drop; any other value drops amethyst ore.
 */
using UnityEngine;

public class BlockPortalBase : Block
{
    public BlockPortalBase(BlockType type) : base (type)
	{
	}

	public BlockPortalBase(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override int GetExtraDropItem(int metaData)
	{
        if (metaData == 0)
        {
            return -1;
        }
        return Item.amethystOre.id;
	}

	public override void OnBlockAdd(World world, int worldX, int worldY, int worldZ)
	{
		Vector3i world_pos = new Vector3i(worldX, worldY, worldZ);
		MonoInstance<World>.instance.portalController.Register(world_pos);
	}

	public override void OnBlockDestroy(World world, int worldX, int worldY, int worldZ)
	{
		world.portalController.Destroy(new Vector3i(worldX, worldY, worldZ), this.type);
		world.portalController.UnRegister(new Vector3i(worldX, worldY, worldZ));
	}

	public override bool OnHit(AABB hitAABB)
	{
		if(!MonoInstance<World>.instance.isInBossStage)
        {
			MonoInstance<AudioManager>.instance.PlayBlockInterface();
			//OnHit返回的是玩家OffsetAABB的极值，+玩家坐标才是相对地图的位置
			Vector3i localWorldPos = (Vector3i)hitAABB.getPos() + MonoInstance<World>.instance.centerAxis;//玩家坐标加占位偏移量
			MonoInstance<World>.instance.portalController.OpenPortal(localWorldPos);
        }
		// True is returned even in the boss stage, where the hit does nothing else.
		return true;
    }
}
