/*
 * Space inside a portal that drops nothing and adds no mesh. When mesh generation reaches a cell
 * with metadata 1, it spawns a PortalLight particle there instead.
 */
using UnityEngine;

public class BlockPortalSpace : Block
{
    public BlockPortalSpace(BlockType type) : base (type)
	{
	}

	public BlockPortalSpace(BlockType type, DiggingType material) : base (type, material)
	{
	}

	public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
        int metaData = map.GetBlockMetaData(blockX, blockY, blockZ);
        Vector3i posWorld = new Vector3i(blockX, blockY, blockZ);
        // The offset is taken from centerAxis, and the particle sits mid-cell in x and z, one unit
        // up: local (2, 5, 3) gives (2.5, 6, 3.5).
        Vector3i posLocal = posWorld - MonoInstance<World>.instance.centerAxis;
        if (metaData == 1)
		{
			MonoInstance<ParticleController>.instance.Create(ParticleType.PortalLight, posWorld, new Vector3(posLocal.x + 0.5f, posLocal.y + 1, posLocal.z + 0.5f));
		}
	}

	public override int GetDropItem(int metaData)
	{
		return -1;
	}
}
