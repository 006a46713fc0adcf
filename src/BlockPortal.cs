/*
 * Portal block whose metadata decides its part in a portal. At 0 it gives no extra drop and
 * nothing happens on destruction; above 0 it drops amethyst ore and hands its position and type to
 * portalController.Destroy.
 */
using UnityEngine;

public class BlockPortal : Block
{
    public BlockPortal(BlockType type) : base (type)
	{
	}

	public BlockPortal(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override int GetExtraDropItem(int metaData)
	{
		if(metaData == 0)
        {
			return -1;
        }
		return Item.amethystOre.id;
	}

	public override void OnBlockDestroy(World world, int worldX, int worldY, int worldZ)
	{
		if(world.cytarenVib_Map.GetBlockMetaData(worldX, worldY, worldZ) > 0)
        {
			world.portalController.Destroy(new Vector3i(worldX, worldY, worldZ), this.type);
		}
	}
}
