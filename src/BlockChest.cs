using UnityEngine;

/// <summary>
/// The chest: a hit opens the chest window on the contents kept at its position.
/// </summary>
public class BlockChest : Block
{
	public BlockChest(BlockType type, DiggingType material) : base(type, material)
	{
	}

	public override bool OnHit(AABB hitAABB)
	{
		MonoInstance<AudioManager>.instance.PlayBlockInterface();
		MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
		MonoInstance<GameSceneController>.instance.uiChest.Show((Vector3i)hitAABB.getPos() + MonoInstance<World>.instance.centerAxis);
		return true;
	}
}
