using UnityEngine;

/// <summary>
/// The oven: placed, it registers a timed converter at its position; a hit opens that converter's
/// window; dug, the converter is unregistered (and cleared).
/// </summary>
public class BlockOven : Block
{
	public BlockOven(BlockType type, DiggingType material) : base(type, material)
	{
	}

	public override void OnBlockAdd(World world, int worldX, int worldY, int worldZ)
	{
		MonoInstance<World>.instance.itemConverterCtrl.Register(new Vector3i(worldX, worldY, worldZ));
	}

	public override void OnBlockDestroy(World world, int worldX, int worldY, int worldZ)
	{
		world.itemConverterCtrl.Unregister(new Vector3i(worldX, worldY, worldZ));
	}

	public override bool OnHit(AABB hitAABB)
	{
		ItemTimedConverter converter = MonoInstance<World>.instance.itemConverterCtrl.GetItemConverterByAABB(hitAABB);
		if (converter == null)
		{
			return false;
		}
		MonoInstance<AudioManager>.instance.PlayBlockInterface();
		MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
		MonoInstance<GameSceneController>.instance.uiConverter.Show(converter);
		return true;
	}
}
