using System;

/// <summary>
/// Removes a dug block: drops, light, neighbours.
/// </summary>
public class BlockRemover
{
    public BlockRemover(World world, Map map) { throw new NotImplementedException(); }

    public void RemoveBlockAt(int x, int y, int z, bool dropItem) { throw new NotImplementedException(); }
}
