using System;
using System.Collections.Generic;

/// <summary>
/// Builds the chunk meshes from their blocks; each block kind adds its own shape.
/// </summary>
public class MeshGenerator : IMeshGenerator
{
    public MeshGenerator(BatchProcessor<Chunk> batchProcessor, Map map) { throw new NotImplementedException(); }

    public void GenerateMeshes(List<Chunk> chunks) { throw new NotImplementedException(); }

    public void GenMesh(Chunk chunk) { throw new NotImplementedException(); }

    public void AddGlass(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, BlockType type) { throw new NotImplementedException(); }

    public void AddPlane(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, BlockType type, float offset, bool upFace, byte blockLight) { throw new NotImplementedException(); }

    public void AddLiquid(Chunk chunk, BlockType type, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddCrossFace(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, int metaData) { throw new NotImplementedException(); }

    public void AddBed(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddDoor(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddVine(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddLadder(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddPhoto(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddTorch(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddChair(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddWaterFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }

    public void AddLavaFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight) { throw new NotImplementedException(); }
}
